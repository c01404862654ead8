/*
 * Receives UI button callbacks and forwards each one to the GameManager singleton, its car
 * manager, or a named method on the host Android activity. It keeps no state of its own, and every
 * game action goes through GetSingleton, so GameManager must have woken first.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuItemHandler : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Clears the shop's display cars before starting a race at offset 0.
	/// </summary>
	public virtual void onClickPlay(GameObject button)
	{
		GameManager.GetSingleton().GetCarMng().DestroyAllExhibirCar();
		GameManager.GetSingleton().Restart(0);
	}

	public virtual void OnClickSelectCar(GameObject button)
	{
		GameManager.GetSingleton().ToExhibirCarScene();
	}

	public virtual void OnClickScore(GameObject button)
	{
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject current = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // A result of 0 falls back to the in-game score view; any other value leaves the
        // leaderboard to the activity.
        int result = current.Call<int>("ShowLeaderboard");
        if (result == 0)
        {
            GameManager.GetSingleton().ToScoreScene();
        }
	}

	public virtual void onClickTutorial(GameObject button)
	{
		Debug.Log(" onClickTutorial ");
	}

	public virtual void OnClickMore(GameObject button)
	{
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("ShowMoreGames");
	}

	public virtual void OnClickFreeCoin(GameObject button)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("ShowOfferWall");
	}

	/// <summary>
	/// Uses raw JNI instead of AndroidJavaClass: attaches the thread, finds the player's current
	/// activity and calls ShowMoreGames only when that activity is an instance of the expected
	/// class, so under any other activity it does nothing.
	/// </summary>
	public virtual void ShowSelfMoreGame()
	{
		AndroidJNI.AttachCurrentThread();
		IntPtr playerClass = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
		IntPtr activityField = AndroidJNI.GetStaticFieldID(playerClass, "currentActivity", "Landroid/app/Activity;");
		IntPtr activity = AndroidJNI.GetStaticObjectField(playerClass, activityField);
		IntPtr activityClass = AndroidJNI.FindClass("com/garvovex/hotspeed/GameSceneActivity");
		IntPtr moreGamesMethod = AndroidJNI.GetMethodID(activityClass, "ShowMoreGames", "()V");
		if (AndroidJNI.IsInstanceOf(activity, activityClass))
		{
			AndroidJNI.CallVoidMethod(activity, moreGamesMethod, new jvalue[0]);
		}
	}

	public virtual void OnExhibirPreCar()
	{
		GameManager.GetSingleton().GetCarMng().ExhibirPreCar();
	}

	public virtual void OnExhibirNextCar()
	{
		GameManager.GetSingleton().GetCarMng().ExhibirNextCar();
	}

	public virtual void OnExhibirStart()
	{
		CarManager carManager = GameManager.GetSingleton().GetCarMng();
		// A locked car cannot start a race, so the tap is ignored.
		if (!carManager.IsSelectUnlockCar())
		{
			return;
		}
		carManager.DestroyAllExhibirCar();
		carManager.SelectExhibirCar();
		GameManager.GetSingleton().Restart(0);
	}

	public virtual void OnExhibirBack()
	{
		// Passing 8 makes ToMenuScene hide the display cars.
		GameManager.GetSingleton().ToMenuScene(8);
	}

	public virtual void OnSelectExhibirCar(GameObject gameObj)
	{
		// The tapped object's name must be an integer car index, since int.Parse throws on
		// anything else.
		GameManager.GetSingleton().GetCarMng().ExhibirThisCar(int.Parse(gameObj.name));
	}

	public virtual void OnBuyExhibirCar(GameObject gameObj)
	{
		GameManager.GetSingleton().GetCarMng().BuySelectCar();
	}

	public virtual void OnClickReplay()
	{
		GameManager.GetSingleton().Replay();
	}

	public virtual void OnClickResume()
	{
		GameManager.GetSingleton().ToInGameScene();
	}

	/// <summary>
	/// Passing 2 makes ToMenuScene tear down the race as it does when leaving a pause.
	/// </summary>
	public virtual void OnClickMainMenu()
	{
		GameManager.GetSingleton().ToMenuScene(2);
	}

	public virtual void OnClickRate()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("LoadSelfMarket");
	}

	public virtual void OnClickShare()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("ShowShareFromCover");
	}

	public virtual void OnClickShareScore()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The current run's score is sent to the activity as a string.
		int currentScore = GameManager.GetSingleton().GetInGameWnd().GetCurScorePoint();
		activity.Call("ShowShareFromScore", currentScore.ToString());
	}

	public virtual void OnClickSound(GameObject button)
	{
		// Sound toggling works only in the initial, racing and menu states; taps in any other
		// state are ignored.
		switch (GameManager.GetSingleton().getGameState())
		{
		case 3:
		case 5:
		case 7:
		{
			AudioSetting audioSetting = (AudioSetting)button.GetComponent("AudioSetting");
			audioSetting.DoOneClick();
			return;
		}
		}
	}

	public virtual void OnClickLocalScore()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("ShowLocalScore");
	}
}
