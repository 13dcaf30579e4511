/*
 * Shows a news message as list rows, with handlers for opening a link, collecting a reward and
 * receiving a translation. Show runs SetBody for each content item. Each SetBody replaces the list
 * with that one item and reloads, so after Show only the last item remains. Items report their
 * height through OnHeightChange, which sets one height shared by all rows.
 */
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using UnityEngine;
using System;

public class NewsTemplate : BaseMessageContentTemplate
{
	public GKListView listView;

	public NewsListItem newsItemTemplate;
	List<MessageContentVO> contents;

	/// <summary>
	/// Shared height for every row. GetHeight adds 150 to it, so the starting value gives 650.
	/// </summary>
	int itemHeight = 500;

	public void Awake()
	{

		listView.itemForRowAtIndexPath = GetItem;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

	}
	
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);

		contents = message.contentList;
		// An empty list skips the loop, leaving contents empty and the view not reloaded.
		foreach (MessageContentVO vo in contents) 
		{
			SetBody (vo as NewsContent);
		}
	}

	IListItem GetItem(GKListView listView, int index)
	{
		NewsListItem itemCtrl = listView.DequeueReusableItem(NewsListItem.TypeName) as NewsListItem;
		if (itemCtrl == null)
		{
			itemCtrl = listView.CreateNewItem(newsItemTemplate) as NewsListItem;
			// Handlers are attached only when a row is created, so a reused row is never
			// subscribed twice.
			itemCtrl.OnHeightChange += OnHeightChange;
			itemCtrl.OnCollectHandler += OnCollectHandler;
			itemCtrl.OnClickHandler += OnClickHandler;
		}
        itemCtrl.SetData(contents[index] as NewsContent);

        return itemCtrl;
	}

	void OnClickHandler (string url)
	{
		Application.OpenURL (url);
	}

	private void OnCollectHandler(NewsContent content)
	{
		MessageProxy.Instance.CollectReward(content, () => {
			// Both callbacks passed to CollectReward record the current server time as the reward
			// status.
			UpdateStatus(content, Settings.ServerTime);
		},() => {
			UpdateStatus(content, Settings.ServerTime);
		});
	}
	
	void UpdateStatus(NewsContent content, int status)
	{
		MessageProxy.Instance.UpdateMessageRewardStatus(content.id, status);
		
		// The proxy is updated even when the list view is gone; only the held item and the reload
		// depend on the view.
		if (listView != null)
		{
			// After Show, contents holds at most one item, so index 0 is the news item on screen.
			contents[0].reward_time = status;
            listView.ReloadData();
		}
	}

	void OnHeightChange(int height)
	{
		// One value serves every row, so the last reported height applies to all of them.
		itemHeight = height;

        listView.ReloadData();
	}
	
	int GetTotal(GKListView listView)
	{
		return contents.Count;
	}

	float GetHeight(GKListView listView, int index)
	{
		return itemHeight + 150;
	}


	void SetBody(NewsContent content)
	{
		contents = new List<MessageContentVO>();
		contents.Add (content);

		listView.ReloadData();
	}

    public void OnNewsTranslation(string[] data)
    {
        // data[0] and data[1] go into the translation request along with the current language. The
        // reply's tag is read back as the news id.
        NetProxy.Instance.OnTranslation(data[0], LanguageManager.currentLanguage.ToString(), string.Empty, data[1], 1, (receive) =>
        {
            // UnityEngine.Object overloads this comparison, so it is false once the component has
            // been destroyed before the reply arrives.
            if (null != this)
            {
                long resultid = System.Convert.ToInt64(receive.tag);
                // The translated text goes onto the held item whose id matches. The view reloads
                // whether or not a match was found.
                MessageContentVO newsContent = contents.Find(f => f.id == resultid);
                if (newsContent != null)
                {
                    (newsContent as NewsContent).translation_msg = receive.msg;
                }
                listView.ReloadData();
            }
        });
    }

}
