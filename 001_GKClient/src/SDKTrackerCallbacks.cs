using System.Collections;
using UnityEngine;

/// <summary>
/// The game's side of the platform SDK: starts the platform login, hands the player's data to the
/// platform once the game server has sent it (again when the alliance is known), and takes down
/// the account windows' wait indicator after a while, whether or not the SDK ever answers.
/// </summary>
public class SDKTrackerCallbacks : MonoBehaviour
{
	/// <summary>
	/// Seconds the account bind and switch windows wait on the SDK before their indicator goes.
	/// </summary>
	public const float HIDE_INDICATOR_DELAY = 10f;

	private static SDKTrackerCallbacks _instance;

	public static SDKTrackerCallbacks Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SDKTrackerCallbacks");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SDKTrackerCallbacks>();
			}
			return _instance;
		}
	}

	public void Login()
	{
		GKPlatform.Instance.Login();
	}

	public void UploadUserData()
	{
		GKPlatform.Instance.UploadUserData();
	}

	/// <summary>
	/// The player's data goes up again once the alliance is loaded, so the platform has it too.
	/// </summary>
	public void UploadUserAllianceData()
	{
		GKPlatform.Instance.UploadUserData();
	}

	public void delayHIdeDialogIndicator(SettingsAccountBindView view)
	{
		StartCoroutine(DelayHide(() => {
			if (view == null)
			{
				NetIndicatorManager.Instance.HIdeCustomIndicator("ACCOUNTBIND_INDICATOR", null);
			}
			else
			{
				view.HIdeDialogIndicator();
			}
		}));
	}

	public void delayHIdeDialogIndicator(SettingsAccountSwitchView view)
	{
		StartCoroutine(DelayHide(() => {
			if (view == null)
			{
				NetIndicatorManager.Instance.HIdeCustomIndicator("ACCOUNTSWITCH_INDICATOR", null);
			}
			else
			{
				view.HIdeDialogIndicator();
			}
		}));
	}

	private IEnumerator DelayHide(System.Action hide)
	{
		yield return new WaitForSeconds(HIDE_INDICATOR_DELAY);
		hide();
	}
}
