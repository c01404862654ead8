/*
 * Main menu controller that hides home ads on Start and, each time it is enabled, refreshes the
 * sound icon and shows or hides both free-coin objects from the offer-wall flag.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuStatus : MonoBehaviour
{
	public AudioSetting ui_audioSetting;
	//免費金幣
	public GameObject freeCoinAmin;
	public GameObject freeCoinBG;

	void Start ()
	{
		GameManager.GetSingleton().HideHomeAds();
	}
	
	void Update ()
	{
	}
	
	void OnEnable ()
	{
		ui_audioSetting.UpdateSoundIcon(RecordData.EnableSound());
		CheckFreeCoinUI(GameManager.GetSingleton().IsOfferWallEnable());
	}
	
	/// <summary>
	/// Each object's active state is changed only when it differs.
	/// </summary>
	public void CheckFreeCoinUI(bool enable)
	{
		if(enable)
		{
			if(!freeCoinAmin.active)
				freeCoinAmin.SetActiveRecursively(true);
			if(!freeCoinBG.active)
				freeCoinBG.SetActiveRecursively(true);
		}
		else
		{
			if(freeCoinAmin.active)
				freeCoinAmin.SetActiveRecursively(false);
			if(freeCoinBG.active)
				freeCoinBG.SetActiveRecursively(false);
		}
	}
}
