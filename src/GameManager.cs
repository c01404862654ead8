/*
 * Runs the game as one scene-wide controller. Awake builds the road, car and score helpers and
 * publishes the instance through a static field, and Start loads saved records, shows the menu and
 * selects the saved car. The integer in mGameState drives everything: buttons and the back key
 * call the To...Scene methods, which set the state, Time.timeScale and the visible UI group
 * through ShowView. LateUpdate waits in state 1 for the car to be ready, advances the race only in
 * state 5, and performs a requested replay in state 11. The helpers at the end call methods by
 * name on the host Android activity to show ads, prompts and leaderboards.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so GetSingleton returns null until this component has woken; if several
	/// instances wake, the last one wins.
	/// </summary>
	[NonSerialized]
	private static GameManager singleton_;

	private RoadPieceManager roadPieceMgr_;

	private ResourceManager resourceMgr_;

	private CarManager carMgr_;

	private HighScoresRecord scoreRcd_;

	private Level CurrentLevel;

	private int LevelCount;

	/// <summary>
	/// Camera travel distance at which the next difficulty level starts; UpdateLevel sets it back
	/// to 800 on each restart.
	/// </summary>
	private int nextLevelRange_;

	private CamSmoothFollow_ cameraFollow_;

	public GameObject ui_menus;

	public GameObject ui_loading;

	public GameObject ui_exhibir;

	public GameObject ui_ingame;

	public UIScoreStatus ui_score;

	private InGameStatus inGameStatus_;

	/// <summary>
	/// Cleared the first time EnsureModelsCreated runs, so the loading view is shown at most once
	/// per instance.
	/// </summary>
	private bool needCreatModels;

	/// <summary>
	/// Game state code. Values used here: 1 restarting and waiting for the car, 2 paused, 3
	/// initial, 5 racing, 6 crashed, 7 main menu, 8 car shop, 9 more games, 10 scores, 11 replay
	/// requested.
	/// </summary>
	private int mGameState;

	/// <summary>
	/// Guards Initial so the managers are initialized and CurrentLevel is created only once,
	/// however many restarts follow.
	/// </summary>
	private bool initialized_;

	public AudioSource menubg_sound;

	/// <summary>
	/// Static so other scripts can read it; true while racing with a finger on screen, or in any
	/// state while testTouch is set.
	/// </summary>
	[NonSerialized]
	public static bool InGameTouch;

	public bool testTouch;

	public Rect dumy;

	public GameManager()
	{
		nextLevelRange_ = 800;
		needCreatModels = true;
		mGameState = 3;
		dumy = new Rect(10f, 10f, 450f, 20f);
	}

	public virtual void Awake()
	{
		// The managers are created here rather than in the constructor, so they exist before Start
		// selects a car or Restart uses them.
		singleton_ = this;
		resourceMgr_ = GetComponent("ResourceManager") as ResourceManager;
		// Cached for the camera helpers below; Restart and ToExhibirCarScene fetch the same
		// component again themselves.
		cameraFollow_ = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
		initialized_ = false;
		roadPieceMgr_ = new RoadPieceManager();
		carMgr_ = new CarManager();
		scoreRcd_ = new HighScoresRecord();
		scoreRcd_.Initial();
	}

	public static GameManager GetSingleton()
	{
		return singleton_;
	}

	public virtual void Start()
	{
		// Records are loaded before the car selection and the score sync below read them.
		RecordData.LoadRecord();
		if (ui_menus && !ui_menus.active)
		{
			ui_menus.SetActiveRecursively(true);
		}
		PlayBGSound(true);
		// inGameStatus_ is set only here, so the many methods that use it expect Start to have
		// run.
		inGameStatus_ = ui_ingame.GetComponent("InGameStatus") as InGameStatus;
		carMgr_.SelectCar(RecordData.SelectCarIdx(null));
		SyncLocalScores();
		SetAdsVisible(true);
	}

	public virtual void OnDestroy()
	{
		if (RecordData.DataChanged)
		{
			RecordData.SaveRecord();
		}
	}

	public virtual void Update()
	{
		// The back key acts by state: the initial or menu state quits if the activity allows it,
		// racing pauses and mutes car and coin sounds, pause resumes, and shop, more games, scores
		// or crash return to the menu. Other states ignore it.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
		{
			if (mGameState == 3 || mGameState == 7)
			{
				if (CanQuitRightNow())
				{
					QuitGame();
				}
			}
			else if (mGameState == 5)
			{
				ToPauseScene();
				carMgr_.GetCarContrl().EnableCarSounds(false);
				inGameStatus_.EnableCoinSounds(false);
			}
			else if (mGameState == 2)
			{
				ToInGameScene();
			}
			else if (mGameState == 8 || mGameState == 9 || mGameState == 10 || mGameState == 6)
			{
				// The current state is passed so ToMenuScene knows which scene to tear down.
				ToMenuScene(mGameState);
			}
		}
		if (testTouch || (mGameState == 5 && Input.touchCount > 0))
		{
			InGameTouch = true;
		}
		else
		{
			InGameTouch = false;
		}
	}

	public virtual void QuitGame()
	{
		Release();
		Application.Quit();
	}

	public virtual void LateUpdate()
	{
		// State 1, set by Restart, holds until the car controller reports ready; only then does
		// the in-game view appear and racing begin.
		if (mGameState == 1 && carMgr_.GetCarContrl().IsReady)
		{
			ShowGameUI();
			mGameState = 5;
		}
		if (mGameState == 5)
		{
			// Each racing frame feeds the camera's travel offset to road streaming and level
			// progression before the road cars are updated.
			OnCameraUpdate(GetCameraMoveOffset());
			carMgr_.UpdateRoadCars();
		}
		if (mGameState == 11)
		{
			// Replay only sets state 11; the restart itself happens here, outside the button
			// handler that asked for it.
			Do_Replay();
		}
	}

	private void Initial()
	{
		if (!initialized_)
		{
			roadPieceMgr_.Initial();
			carMgr_.Initial();
			CurrentLevel = new Level();
			initialized_ = true;
		}
	}

	/// <summary>
	/// Serves the first race, replays and starts from the shop. Order matters: the managers exist
	/// and time runs again before the scene is reset, and the camera is restarted at the car before
	/// the car's Z is placed relative to it. Example: camera z 10, follow distance 5 and offset 0
	/// put the car at 15. The level is reset last, then state 1 waits for the car.
	/// </summary>
	public virtual void Restart(float offsetZ)
	{
		Initial();
		Time.timeScale = 1f;
		EnsureModelsCreated();
		SetCameraTraction(0);
		roadPieceMgr_.Restart();
		carMgr_.Restart();
		CamSmoothFollow_ camFollow = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
		camFollow.Restart(carMgr_.GetRacingCarMassCenter());
		carMgr_.UpdateCarPosZ(camFollow.gameObject.transform.position.z + camFollow.GetConstDistance() + offsetZ);
		UpdateLevel(true);
		mGameState = 1;
	}

	public virtual ResourceManager GetResourceMng()
	{
		return resourceMgr_;
	}

	public virtual RoadPieceManager GetRoadPieceMng()
	{
		return roadPieceMgr_;
	}

	public virtual CarManager GetCarMng()
	{
		return carMgr_;
	}

	private void Release()
	{
		// Shared by quitting, leaving a race for the menu and replay: resets the in-game view,
		// frees road and car content and saves the records.
		inGameStatus_.Reset();
		roadPieceMgr_.Release();
		carMgr_.Release();
		RecordData.SaveRecord();
	}

	public virtual Camera GetMainCamera()
	{
		return Camera.main;
	}

	public virtual float GetCameraMoveOffset()
	{
		return cameraFollow_.GetMoveOffset();
	}

	public virtual void AddSurpassGold()
	{
		// A bonus of 20 goes both to this run's coin count on screen and to the saved gold total,
		// which is read and written back plus 20.
		inGameStatus_.AddCoin(20);
		RecordData.GoldCount(RecordData.GoldCount(null) + 20);
	}

	public virtual void UpdateMoveDist(float dist)
	{
		// The distance score is weighted by the current car's score factor.
		inGameStatus_.UpdateDistPoint(dist, carMgr_.GetCarScoreFactor());
	}

	public virtual void UpdateCarLife(int life)
	{
		inGameStatus_.SetLifeCount(life);
	}

	public virtual void UpdateCarScoreFactor(int factor)
	{
		inGameStatus_.UpdateScoreFactor(factor);
		inGameStatus_.PlayScoreFactorAnim();
	}

	public virtual void UpdateCarSpeedView(int speed)
	{
		inGameStatus_.UpdateSpeedLabel(speed);
	}

	public virtual InGameStatus GetInGameWnd()
	{
		return inGameStatus_;
	}

	/// <summary>
	/// Advances at most one level per call, however far moveRange has passed the threshold.
	/// Thresholds grow by 800 until they reach 4800, then by 500: 800, 1600, 2400, 3200, 4000,
	/// 4800, 5300, 5800.
	/// </summary>
	public virtual void OnCameraUpdate(float moveRange)
	{
		roadPieceMgr_.OnCameraMove(moveRange);
		if (moveRange > nextLevelRange_)
		{
			LevelCount++;
			UpdateLevel(false);
			if (nextLevelRange_ >= 4800)
			{
				nextLevelRange_ += 500;
			}
			else
			{
				nextLevelRange_ += 800;
			}
		}
	}

	/// <summary>
	/// A restart resets the count and the threshold and copies the first level. Otherwise a count
	/// inside ALL_LEVELS copies that level, and a count beyond it but below 15 gives one random
	/// type one more car. Each such step then adds 0.1 to turnProbability, so level 1 copied from
	/// L4 ends at 0.3. From a count of 15 on it returns early and the car manager keeps its level.
	/// </summary>
	public virtual void UpdateLevel(bool isRestart)
	{
		if (!isRestart)
		{
			if (LevelCount < Levels.ALL_LEVELS.Length)
			{
				CurrentLevel.CopyFrom(Levels.ALL_LEVELS[LevelCount]);
			}
			else
			{
				if (LevelCount >= 15)
				{
					return;
				}
				// Range with int arguments excludes the upper bound, so only the counts at indices
				// 0 to 2 grow; index 3 stays as copied.
				int carType = UnityEngine.Random.Range(0, 3);
				CurrentLevel.carCount[carType]++;
			}
			CurrentLevel.turnProbability += 0.1f;
		}
		else
		{
			LevelCount = 0;
			nextLevelRange_ = 800;
			CurrentLevel.CopyFrom(Levels.ALL_LEVELS[LevelCount]);
		}
		carMgr_.UpdateLevel(CurrentLevel);
	}

	public virtual void SetCameraTraction(int tractionType)
	{
		cameraFollow_.SetTractionMode(tractionType);
	}

	public virtual int GetCameraTraction()
	{
		return cameraFollow_.GetTractionMode();
	}

	public virtual int GetConstFollowDist()
	{
		return cameraFollow_.GetConstDistance();
	}

	public virtual void UpdateCameraRoadCarCountDown()
	{
		cameraFollow_.RoadCarCountDown = 4;
	}

	public virtual int getGameState()
	{
		return mGameState;
	}

	public virtual void setGameState(int paramGameState)
	{
		mGameState = paramGameState;
	}

	public virtual void ShowLoadingUI()
	{
		ShowView(UI_VIEW_TYPE.LOADING);
	}

	public virtual void ShowMenusUI()
	{
		NotifyMenuUIVisible();
		ShowView(UI_VIEW_TYPE.MAIN_MENUS);
	}

	public virtual void ShowGameUI()
	{
		SetAdsVisible(false);
		ShowView(UI_VIEW_TYPE.IN_GAME);
	}

	public virtual void ShowExhibirUI()
	{
		SetAdsVisible(false);
		ExhibirStatus exhibirStatus = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
		exhibirStatus.UpdateStatus();
		ShowView(UI_VIEW_TYPE.CAR_SHOP);
		carMgr_.ShowExhibiarBackGround(true);
	}

	public virtual void UpdateExhibirUISelection(int selIdx)
	{
		ExhibirStatus exhibirStatus = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
		exhibirStatus.UpdateView(selIdx);
	}

	public virtual ExhibirStatus GetExhibirView()
	{
		return ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
	}

	private void ShowMoreUI()
	{
		SetAdsVisible(false);
		ShowView(UI_VIEW_TYPE.MORE_GAMES);
	}

	public virtual void ShowScoreUI()
	{
		SetAdsVisible(false);
		scoreRcd_.queryScore(0, 0, 20);
		ShowView(UI_VIEW_TYPE.SCORE);
	}

	public virtual void ShowGameOverUI()
	{
		SetAdsVisible(true);
		ShowView(UI_VIEW_TYPE.GAME_OVER);
	}

	public virtual void ShowGamePauseUI()
	{
		SetAdsVisible(true);
		ShowView(UI_VIEW_TYPE.GAME_PAUSE);
	}

	/// <summary>
	/// Each UI group is shown for its own view and hidden otherwise, and a missing group is
	/// skipped. Music starts when the menus or the shop become visible and stops when the in-game
	/// or score view does, in each case only if that group was hidden. Game over and pause keep the
	/// in-game group active and open a panel over it along with the slide ad.
	/// </summary>
	private void ShowView(UI_VIEW_TYPE uitype)
	{
		if (ui_menus)
		{
			if (uitype == UI_VIEW_TYPE.MAIN_MENUS)
			{
				if (!ui_menus.active)
				{
					ui_menus.SetActiveRecursively(true);
					PlayBGSound(true);
				}
				// Records are saved every time the menu view is requested, even when the menu was
				// already visible.
				RecordData.SaveRecord();
			}
			else
			{
				if (ui_menus.active)
				{
					ui_menus.SetActiveRecursively(false);
				}
				// Any view other than the menu hides the home ads, as long as the menu group
				// exists.
				HideHomeAds();
			}
		}
		if (ui_loading)
		{
			if (uitype == UI_VIEW_TYPE.LOADING)
			{
				if (!ui_loading.active)
				{
					ui_loading.SetActiveRecursively(true);
				}
			}
			else if (ui_loading.active)
			{
				ui_loading.SetActiveRecursively(false);
			}
		}
		if (ui_exhibir)
		{
			if (uitype == UI_VIEW_TYPE.CAR_SHOP)
			{
				if (!ui_exhibir.active)
				{
					ui_exhibir.SetActiveRecursively(true);
					PlayBGSound(true);
				}
			}
			else if (ui_exhibir.active)
			{
				ui_exhibir.SetActiveRecursively(false);
			}
		}
		if (ui_ingame)
		{
			if (uitype == UI_VIEW_TYPE.IN_GAME)
			{
				if (!ui_ingame.active)
				{
					ui_ingame.SetActiveRecursively(true);
					PlayBGSound(false);
				}
				inGameStatus_.HideGameOverPause();
				ShowSildeAd(false);
			}
			else if (uitype == UI_VIEW_TYPE.GAME_OVER)
			{
				inGameStatus_.ShowGameOverPanel(true);
				ShowSildeAd(true);
			}
			else if (uitype == UI_VIEW_TYPE.GAME_PAUSE)
			{
				inGameStatus_.ShowGamePausePanel(true);
				ShowSildeAd(true);
			}
			else
			{
				if (ui_ingame.active)
				{
					ui_ingame.SetActiveRecursively(false);
				}
				ShowSildeAd(false);
			}
		}
		// Nothing follows the score group, so returning when it is missing skips only that group.
		if (!ui_score)
		{
			return;
		}
		if (uitype == UI_VIEW_TYPE.SCORE)
		{
			if (!ui_score.gameObject.active)
			{
				ui_score.gameObject.SetActiveRecursively(true);
				PlayBGSound(false);
			}
		}
		else if (ui_score.gameObject.active)
		{
			ui_score.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void EnsureModelsCreated()
	{
		if (needCreatModels)
		{
			// Only the first restart shows the loading view; later restarts skip it.
			ShowLoadingUI();
			needCreatModels = false;
		}
	}

	public virtual void UpdateScoreText(string text)
	{
		// Called by HighScoresRecord after a query; the text is dropped while the score component
		// is disabled.
		if (ui_score.enabled)
		{
			ui_score.SetScoreText(text);
		}
	}

	/// <summary>
	/// Leaving the shop (8) only hides the display cars; leaving from racing, pause or crash (5, 2,
	/// 6) also hides the race and runs Release. Other sources, such as more games or scores, only
	/// switch views. Time scale is set back to 1 in case the game was paused.
	/// </summary>
	public virtual void ToMenuScene(int fromState)
	{
		if (fromState == 8)
		{
			carMgr_.HideAllExhibirCar();
		}
		else if (fromState == 5 || fromState == 2 || fromState == 6)
		{
			carMgr_.HideRacingScene();
			Release();
		}
		inGameStatus_.UpdateScorePoint();
		Time.timeScale = 1f;
		ShowMenusUI();
		mGameState = 7;
	}

	public virtual void ToExhibirCarScene()
	{
		carMgr_.ExhibirThisCar(0);
		CamSmoothFollow_ camFollow = GetMainCamera().GetComponent("CamSmoothFollow_") as CamSmoothFollow_;
		camFollow.ChangeCameraMode(1);
		inGameStatus_.UpdateScorePoint();
		ShowExhibirUI();
		mGameState = 8;
	}

	public virtual void ToPauseScene()
	{
		mGameState = 2;
		carMgr_.PauseCarEffect();
		// A time scale of 0 stops time-driven motion, but Update still polls input, so the back
		// key can still resume.
		Time.timeScale = 0f;
		ShowGamePauseUI();
	}

	public virtual void ToInGameScene()
	{
		mGameState = 5;
		carMgr_.ResumeCarEffect();
		Time.timeScale = 1f;
		ShowGameUI();
		carMgr_.GetCarContrl().EnableCarSounds(true);
		inGameStatus_.EnableCoinSounds(true);
	}

	public virtual void ToMoreGameScene()
	{
		ShowMoreUI();
		mGameState = 9;
	}

	public virtual void ToScoreScene()
	{
		ShowScoreUI();
		mGameState = 10;
	}

	/// <summary>
	/// Switches to the game-over panel through ShowView directly, so the ad toggle in
	/// ShowGameOverUI does not run, and enters state 6, where the back key returns to the menu.
	/// </summary>
	public virtual void CarCrashEnd()
	{
		inGameStatus_.ResetSpeedProgress();
		inGameStatus_.ResetScoreFactor();
		ShowView(UI_VIEW_TYPE.GAME_OVER);
		mGameState = 6;
		ShowAdAndPrompt();
	}

	public virtual bool CanRefleshUpdate()
	{
		// True while racing and after a crash.
		return mGameState == 5 || mGameState == 6;
	}

	public virtual void PlayBGSound(bool enable)
	{
		if (enable)
		{
			if (!menubg_sound.isPlaying)
			{
				menubg_sound.Play();
			}
		}
		else if (menubg_sound.isPlaying)
		{
			menubg_sound.Stop();
		}
	}

	public virtual void Replay()
	{
		mGameState = 11;
	}

	/// <summary>
	/// A car whose engine stopped restarts at offset 0; otherwise the camera's current distance
	/// offset carries into the new run's car placement. Restart sets state 1, which ends state 11.
	/// </summary>
	private void Do_Replay()
	{
		float distanceOffset = cameraFollow_.GetDistanceOffset();
		if (carMgr_.GetCarContrl().isEngineStoped())
		{
			distanceOffset = 0;
		}
		inGameStatus_.Reset();
		RecordData.SaveRecord();
		Release();
		Restart(distanceOffset);
	}

	public virtual void SetAdsVisible(bool visible)
	{
		using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (visible)
		{
			activity.Call("EnableAds");
		}
		else
		{
			activity.Call("DisableAds");
		}
	}

	public virtual void HideHomeAds()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("HideHomeAds");
	}

	public virtual void ShowAdAndPrompt()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("ShowAdAndPrompt");
	}

	public virtual void ShowSildeAd(bool visible)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		if (visible)
		{
			activity.Call("ShowSildeAd");
		}
		else
		{
			activity.Call("HideSildeAd");
		}
	}

	public virtual void NotifyMenuUIVisible()
	{
		using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		using AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OnMainMenuVisible");
	}

	public virtual void LogToAndorid(string msg)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("LogOutput", msg);
	}

	public virtual bool IsOfferWallEnable()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The activity answers 1 for yes; any other integer counts as no.
		int result = activity.Call<int>("IsOfferWallEnable");
		return result == 1;
	}

	/// <summary>
	/// Ignored outside the shop and the main menu, which startup shows too.
	/// </summary>
	public virtual void UpdateFreeCoinView(bool enable)
	{
		if (mGameState == 8)
		{
			ExhibirStatus exhibirStatus = ui_exhibir.GetComponent("ExhibirStatus") as ExhibirStatus;
			exhibirStatus.CheckFreeCoinUI(enable);
		}
		else if (mGameState == 7 || mGameState == 3)
		{
			MenuStatus menuStatus = ui_menus.GetComponent("MenuStatus") as MenuStatus;
			menuStatus.CheckFreeCoinUI(enable);
		}
	}

	public virtual void SyncLocalScores()
	{
		// Runs once: the flag is set afterwards even when the list was empty and nothing was sent.
		// The scores go to the activity joined by single spaces.
		if (!RecordData.SyncLocalScoreDone(null))
		{
			UnityScript.Lang.Array scoreList = RecordData.GetScoreList();
			if (scoreList.length > 0)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call("SyncLocalScores", scoreList.Join(" "));
			}
			RecordData.SyncLocalScoreDone(true);
		}
	}

	public virtual bool CanQuitRightNow()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// 1 means the activity allows quitting at once; any other value keeps the game running.
		int result = activity.Call<int>("QuitImmediately");
		return result == 1;
	}
}
