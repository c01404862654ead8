using UnityEngine;
using System;

/// <summary>
/// One coin pop-up; InGameStatus reads enabled as "in use".
/// </summary>
[Serializable]
public class CoinElement : MonoBehaviour
{
	public UISprite ui_coin;
	public UILabel ui_coinText;

	public void SetElements (bool visible)
	{
		ui_coin.enabled = visible;
		ui_coinText.enabled = visible;
		enabled = visible;
		if (visible)
			gameObject.audio.Play ();
	}
}
