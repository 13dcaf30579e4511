using System;
using UnityEngine;

/// <summary>
/// The chrome's scene corner: the button that switches between city and world map
/// (SwitchSceneHandler, with the scene to go to), the world list and coordinate search buttons of
/// the map, and the city's helper and small game buttons. The helper button shows once the castle
/// reaches the helper's opening level, with a glow when it has just opened; the small game button
/// carries a mark while a free attack or a reward waits. On the map, tip marks the way back to
/// the city while a builder stands idle there.
/// </summary>
public class GKSwitch : MonoBehaviour
{
	public event Action<SceneState> SwitchSceneHandler;

	public UIButton btnCity;
	public UIButton btnMap;
	public UIButton btnWorldList;
	public UIButton btnGpsList;
	public UIButton btnHelper;
	public UIButton btnSmallGame;
	public UILabel lblWorldList;
	public UILabel lblGpsList;
	public UISprite tip;
	public GameObject helperEffect;
	public GameObject smallGameFlag;

	private bool helperEffectOn;

	/// <summary>
	/// The city and map buttons: go to the other scene.
	/// </summary>
	public void OnSwitch()
	{
		Raise(MainGame.state == SceneState.CITY ? SceneState.MAP : SceneState.CITY);
	}

	public void OnWorldList()
	{
		Raise(SceneState.WORLD);
	}

	public void OnGpsList()
	{
		SendMessageUpwards("OnSearch", SendMessageOptions.DontRequireReceiver);
	}

	public void OnHelper()
	{
		ShowHideHelperEffect(false);
		GKFrameManager.Instance.Show("helper_dialog", "help_content", null, "popbigwindow");
	}

	public void OnSmallGame()
	{
		GKFrameManager.Instance.Show("small_game_board_dialog", "small_game_board_content", null, "popbigwindow");
	}

	private void Raise(SceneState state)
	{
		if (SwitchSceneHandler != null)
			SwitchSceneHandler(state);
	}

	public void CheckHelper()
	{
		bool open = MainGame.state == SceneState.CITY
			&& CityProxy.Instance.City.getCastleBuilding().level >= HelperProxy.GetOpenLevel();
		btnHelper.gameObject.SetActive(open);
		if (helperEffect != null)
			helperEffect.SetActive(open && helperEffectOn);
	}

	public void ShowHideHelperEffect(bool show)
	{
		helperEffectOn = show;
		if (helperEffect != null)
			helperEffect.SetActive(show && btnHelper.gameObject.activeSelf);
	}

	public void ShowHelper()
	{
		CheckHelper();
	}

	public void HideHelper()
	{
		if (helperEffect != null)
			helperEffect.SetActive(false);
	}

	public void CheckSmallGame()
	{
		if (smallGameFlag != null)
			smallGameFlag.SetActive(SmallGameProxy.Instance.isFree() || SmallGameProxy.Instance.isCanClaim());
	}

	public void CheckTipState()
	{
		tip.gameObject.SetActive(CityProxy.Instance.GetWorkers(WorkerType.BUILDING).Exists(w => !w.isBusy));
	}
}
