/*
 * Caches the player's bookmarks and sends bookmark changes through NetProxy. GetBookMarkList
 * fetches from the server the first time and afterwards only when allRequest is set. SeedBookmark
 * merges server records into the cache by id. Save creates or updates a bookmark depending on
 * whether its id is zero.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using GKServer;
using UnityEngine;

public class BookmarkProxy : Proxy
{
	public static BookmarkProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as BookmarkProxy; } }

	public const string NAME = "BookmarkProxy";
	private bool init = false;
	private List<BookMarkVO> _bookmarkList;

	public BookmarkProxy() : base(NAME) { }

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public void Delete(List<BookMarkVO> list) {
		NetProxy.Instance.DeleteBookMarkInfo(list);
	}

	public void GetBookMarkList(System.Action callback, bool allRequest) {
		// After a completed fetch the callback runs at once, unless allRequest forces another
		// fetch.
		if (!allRequest && init) {
			callback ();
			return;
		}
		NetProxy.Instance.GetBookMarkInfoList(() => {
			// The callback runs before init is set, so the callback still sees init as false on
			// the first load.
			callback ();
			init = true;
		});
	}

	public List<BookMarkVO> BookMarkList {
		get { 
			if (_bookmarkList == null) {
				_bookmarkList = new List<BookMarkVO> ();
			}
			return _bookmarkList;
		}
	}

	public void SeedBookmark(ApiReceiveBookMarkVO vo) {
		// Updates the entry with the same id in place, or adds a new one.
		var bookMarkVO = BookMarkList.Find ((b) => {
			return b.id == vo.id;
		});
		if (bookMarkVO == null) {
			bookMarkVO = new BookMarkVO ();
			BookMarkList.Add (bookMarkVO);
		}
		bookMarkVO.Seed (vo);
	}

	public void Save(BookMarkVO vo) {
		// An id of 0 marks a bookmark the server has not stored yet, so it is created rather than
		// updated.
		if (vo.id == 0) {
			NetProxy.Instance.SaveBookMarkInfo (vo);
		} else {
			NetProxy.Instance.UpdateBookMarkInfo (vo);
		}
	}

	public BookMarkVO GetBookMarkByXY(int kid,int localX,int localY ){
		// Returns the first bookmark matching the kingdom and local coordinates, or null if none
		// matches.
		return BookMarkList.Find ((b) => {
			return b.kingdomId == kid && b.x == localX && b.y == localY;
		});
	}

	public void ResetDeleteFlag(){
		foreach (var bookMarkVO in BookMarkList) {
			bookMarkVO.showDelete = false;
		}
	}

}
