/*
 * Shows avatar icons whose object names are their ids, highlights the chosen one and previews it
 * in a large texture. show calls initData, which builds the icon tables once and then selects the
 * stored avatar. A new selection fades the preview out, and endSetPlayerAvatar loads the new
 * texture and fades it back in. OK and Close reach ancestor objects through SendMessageUpwards.
 */
using UnityEngine;
using System.Collections.Generic;
using GKServer;

public class ChangePlayerAvatarListView : MonoBehaviour {
	public const int HERO_AVATAR_MAX = 8; //图标数量


	public UITexture avatarTexture;
	public GameObject icos;
	public GameObject okButton;
	//正在加载菊花
	public GameObject indictor;
	public int avatar{ get; set; }

	UITexture[] icoTextures;
	GameObject[] icoSelects; 
	/// <summary>
	/// Maps an icon id, parsed from its object name, to its index in icoTextures and icoSelects.
	/// </summary>
	Dictionary<int, int> icoIds;

	/// <summary>
	/// 0 means nothing is selected yet, so selectIco has no old highlight to clear.
	/// </summary>
	int currentId = 0; //当前图标id
	bool isInitUI = false;

	//设置数据
	public void initData() {
		initUI();
		setDatas();
	}

	void initUI() {
		if (isInitUI) {
			return;
		}
		isInitUI = true;
		icoTextures = icos.GetComponentsInChildren<UITexture>();
		int icoCount = icoTextures.Length;
		icoSelects = new GameObject[icoCount];
		icoIds = new Dictionary<int, int>(icoCount);
		for (int i = 0; i < icoCount; i++) {  //初始化
			// Each icon name must parse as an integer and be unique, or Convert.ToInt32 or
			// Dictionary.Add throws.
			int id = System.Convert.ToInt32(icoTextures[i].gameObject.name);
			icoTextures[i].mainTexture = PlayerProxy.Instance.loadIcoTexture(id);
			icoSelects[i] = icoTextures[i].transform.Find("select").gameObject;
			icoSelects[i].SetActive(false);
			icoIds.Add(id, i);
		}
	}

	//设置初始数据
	void setDatas(){
		avatar = PlayerProxy.Instance.Avatar;
		selectIco(PlayerProxy.Instance.Avatar);
	}

	public void show() {
		gameObject.SetActive(true);
		initData();
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	public bool isShow() {
		return gameObject.activeSelf;
	}


	//确定修改图标
	public void onClickOK() { 
		if (currentId != PlayerProxy.Instance.Avatar) {
			SendMessageUpwards("clickChangePlayerAvatar", currentId);
		}
	}
	
	//关闭
	public void onClickClose(){
		SendMessageUpwards("clickChangePlayerAvatarClose");
	}
	
	//选择图标
	public void onClickIco(GameObject go)
	{
		int id = System.Convert.ToInt32(go.name);
		selectIco(id);
	}

	//选择图标
	void selectIco(int id)
	{
		// id must be a key of icoIds. The fade starts only on a real change: going from 3 to 5
		// clears icon 3, starts the fade and lights icon 5. Reopening on the same id only relights
		// it.
		if (currentId != 0) {
			icoSelects[icoIds[currentId]].SetActive(false);
		}
		if (currentId != id) {
			currentId = id;
			setPlayerAvatar();
		}
		icoSelects[icoIds[currentId]].SetActive(true);
	}
	
	//设置图标
	public void setPlayerAvatar(){
		TweenAlpha alpha = avatarTexture.GetComponent<TweenAlpha>();
		alpha.PlayForward();
	}
	
	//播放结束
	public void endSetPlayerAvatar(){
		avatarTexture.mainTexture = null;
		avatar = currentId;

		PlayerProxy.Instance.loadHeroAvatar(currentId, this, indictor, avatarTexture, delegate() {
			TweenAlpha alpha = avatarTexture.GetComponent<TweenAlpha>();
			alpha.PlayReverse();
		}, "ChangePlayerAvatar", true);

		// OK is shown only while the preview differs from the saved avatar.
		okButton.SetActive(currentId != PlayerProxy.Instance.Avatar);
	}
}
