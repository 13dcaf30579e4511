using System;
using UnityEngine;

/// <summary>
/// The gold counter of the chrome; a tap raises onGoldHandler (the store).
/// </summary>
public class GKGold : MonoBehaviour
{
	public UISprite goldico;
	public UILabel lblGold;

	public event Action onGoldHandler;

	/// <summary>
	/// gold is the formatted amount; diff the change since the last update.
	/// </summary>
	public void SetGold(string gold, long diff)
	{
		lblGold.text = gold;
	}

	public void OnClick()
	{
		if (onGoldHandler != null)
			onGoldHandler();
	}
}
