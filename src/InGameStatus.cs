/*
 * Runs the in-race HUD: timer, distance and score, life bar, speed gauge, a staged speed progress
 * bar, pooled coin pop-ups, an explosion countdown with a callback, and the game-over and pause
 * panels. Update does the race work only in game state 5 and runs the game-over count-up in state
 * 6, while LateUpdate moves the active coin clones upward. Reset saves the score through
 * UpdateScorePoint before it zeroes the counters, the progress bar, the coins and the countdown.
 * The countdown reads the race clock, so it stops whenever the timer stops.
 */
using UnityEngine;
using System;

[Serializable]
public partial class InGameStatus : MonoBehaviour
{
	//Inst materials
	public GameObject coinModel;
	/// <summary>
	/// Rise speed of a coin clone in local units per second; a clone is disabled once its y reaches
	/// moveOffsetY.
	/// </summary>
	public float moveSpeedY = 60f;
	public float moveOffsetY = 5f;

	//own variables
	private UnityScript.Lang.Array coinClones = new UnityScript.Lang.Array();
	/// <summary>
	/// Parent of all coin clones, created in Start under the coin model's parent; AddCoin needs it,
	/// so Start must have run first.
	/// </summary>
	private GameObject cloneRootObj;
	private Vector3 dumyPosition = Vector3.zero;
	//Distance Pts
	public UILabel ui_distance;
	public UILabel ui_score;
	private int moveDistance = 0;
	private int curScorePoint = 0;
	//UI Life Panel
	public UIPanel ui_lifePanel;
	/// <summary>
	/// SetLifeCount shifts the life panel's clip x by this width for each lost life, starting from
	/// defaultX.
	/// </summary>
	private float lifeWidth = 20.5f;
	private float defaultX = 50.0f;
	private int maxLifeCount = 5;
	//Time Counter
	public UILabel ui_time;
	/// <summary>
	/// millsecs_part counts hundredths of a second, and 100 of them make one second of time_secs.
	/// </summary>
	private int secs_factor = 100;
	private int time_secs = 0;
	private int secs_part = 0;
	private int mins_part = 0;
	private float millsecs_part = 0;
	//ui_SP
	public UISprite[] ui_spSprite;
	public UIPanel[] ui_spPanel;
	public UILabel ui_speedLabel;
	public UISprite ui_speedColck;
	/// <summary>
	/// Gauge angle for any speed of 90 or less.
	/// </summary>
	private int ui_defaultDegree = 30;
	//magnification
	public Animation ui_pointFactorAmin;
	public UILabel ui_pointFactor;
	//progress status: 0-green,1-orange,2-blue,3-purple,4-red
	private int ui_spState = 0;
	private int ui_spStateCount = 5;
	/// <summary>
	/// Each progress panel's clip width runs from ui_spDefaultWidth up to ui_spMaxWidth.
	/// </summary>
	private int ui_spDefaultWidth = 150;
	private int ui_spMaxWidth = 471;
	/// <summary>
	/// The back panel grows; when it fills, the front panel takes its full width and colour, and
	/// the back restarts at the default width with the next stage's colour.
	/// </summary>
	private int ui_spbackIdx = 0;
	private int ui_spfrontIdx = 1;

	//WanringSide
	public UIPanel ui_bloodSidePanel;
	//GameOverPanel
	public UIPanel ui_gameOverPanel;
	//PausePanel
	public UIPanel ui_gamePausePanel;
	public UILabel ui_infoScore;
	public UILabel ui_infoCoins;
	public UILabel ui_infoDist;
	public UILabel ui_infoHighScore;
	public UILabel ui_infoTime;
	//取得金幣數
	private int gainCoins = 0;
	//CT
	public Animation ui_explosionAmin;
	public UILabel ui_explosionCounter;
	public UISprite ui_explosionBG;
	private bool ui_exploCTStarted = false;
	private int ui_exploCTSec = 0;
	/// <summary>
	/// Starts as a do-nothing action, and StopExplosionCT puts that back.
	/// </summary>
	private Action ui_exploCTCallback = new Action(() => {});
	private int ui_exploCTDefault = 3;
	private int ui_exploCT = 3;
	//other
	public AudioSetting ui_audioSetting;
	//ScoreAmin
	private int ui_lastScoreAminVal = 0;
	private int ui_lastCoinAminVal = 0;
	/// <summary>
	/// Count-up rates in units per second; ShowGameOverPanel sets them to 1.3 times the final
	/// values, so each count-up ends in about 0.77 seconds.
	/// </summary>
	private int ui_scoreAminFactor= 500;
	private int ui_CoinAminFactor = 200;

	void Start ()
	{
		if (cloneRootObj == null) {
			cloneRootObj = new GameObject ("Clones");
			cloneRootObj.transform.parent = coinModel.transform.parent;
			cloneRootObj.transform.localPosition = Vector3.zero;
			cloneRootObj.transform.localScale = Vector3.one;
		}
		ResetSpeedProgress();
	}
	
	void OnEnable ()
	{
		ui_audioSetting.UpdateSoundIcon(RecordData.EnableSound());
	}

	void Update ()
	{
		if(GameManager.GetSingleton().getGameState()==6)
		{
			DoGameOverScoreAnim();
		}
		if (GameManager.GetSingleton().getGameState () != 5)
			return;
		//Time
		millsecs_part += Time.smoothDeltaTime * secs_factor;
		// One second is carried per frame; if a frame takes longer than that, the remainder stays
		// at 100 or more and is carried on the next frame.
		if (millsecs_part >= secs_factor) {
			time_secs++;
			millsecs_part -= secs_factor;
			secs_part = time_secs % 60;
			mins_part = (time_secs / 60) % 60;
		}
		// Shows minutes, seconds and two-digit hundredths, such as 1'15"42 at 75 seconds plus 42
		// hundredths; minutes wrap after 60.
		ui_time.text = String.Format ("{0}'{1}\"{2:00}", mins_part,secs_part,Mathf.FloorToInt(millsecs_part));
		if (ui_exploCTStarted)
			UpdateExplosionCT ();
		// Holding a touch builds the progress bar; releasing it clears both the bar and the score
		// factor shown.
		if (GameManager.InGameTouch)
			UpdateSpeedProgress();
		else
		{
			ResetSpeedProgress();
			ResetScoreFactor();
		}
	}

	/// <summary>
	/// Clones start at y 0, so at 60 units per second one reaches the 5-unit limit in about 1/12
	/// second and is then disabled for reuse.
	/// </summary>
	void LateUpdate ()
	{
		if (!GameManager.GetSingleton().CanRefleshUpdate())
			return;
		for (int i=0; i<coinClones.Count; i++) {
			CoinElement coinClone = coinClones [i] as CoinElement;
			if(coinClone.enabled)
			{
				if (coinClone.gameObject.transform.localPosition.y < moveOffsetY) {
					dumyPosition = coinClone.gameObject.transform.localPosition;
					dumyPosition.y = dumyPosition.y + Time.smoothDeltaTime * moveSpeedY;
					coinClone.gameObject.transform.localPosition = dumyPosition;
				} else {
					coinClone.SetElements (false);
				}
			}
		}
	}

	/// <summary>
	/// The first disabled clone is reused; if the loop ends without a break, i equals the pool size
	/// and a new clone is made. The coin total shown on the game-over panel is updated only while
	/// that panel is active.
	/// </summary>
	public void AddCoin (int addedCoin)
	{
		int i = 0;
		CoinElement coinClone = null;
		for (; i<coinClones.Count; i++) {
			coinClone = coinClones [i] as CoinElement;
			if (!coinClone.enabled) {
				coinClone.SetElements (true);
				coinClone.gameObject.transform.localPosition = Vector3.zero;
				break;
			}
		}
		if (i >= coinClones.Count) {
			GameObject clone = (GameObject)UnityEngine.Object.Instantiate (coinModel);
			clone.transform.parent = cloneRootObj.transform;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localScale = Vector3.one;
			coinClone = clone.GetComponent ("CoinElement") as CoinElement;
			coinClone.SetElements (true);
			coinClones.Add (coinClone);
		}
		gainCoins += addedCoin;
		if (ui_gameOverPanel.gameObject.active) ui_infoCoins.text = gainCoins.ToString ();
	}

	/// <summary>
	/// Keeps the pool and just stops and disables the active clones, unlike RemoveAllClones, which
	/// destroys them.
	/// </summary>
	private void DisableAllCoins ()
	{
		for (int i=0; i<coinClones.Count; i++) {
			CoinElement coinClone = coinClones [i] as CoinElement;
			if (coinClone.enabled) {
				coinClone.gameObject.audio.Stop();
				coinClone.SetElements (false);
			}
		}
	}
	
	public void RemoveAllClones () 
	{
		for (int i=0; i<coinClones.Count; i++) {
			CoinElement coinClone = coinClones [i] as CoinElement;
			UnityEngine.Object.DestroyObject (coinClone.gameObject);
		}
		coinClones.Clear ();
	}

	/// <summary>
	/// UpdateScorePoint has to come first, while curScorePoint still holds the finished run.
	/// UpdateSpeedLabel(90) sets the gauge to its default angle.
	/// </summary>
	public void Reset ()
	{
		UpdateScorePoint ();
		//Reset Distance
		moveDistance = 0;
		curScorePoint = 0;
		//Reset Time
		time_secs = 0;
		millsecs_part = 0;
		secs_part = 0;
		mins_part = 0;
		
		ui_distance.text = moveDistance.ToString ();
		ui_score.text = curScorePoint.ToString();
		//Reset SP
		ResetSpeedProgress ();
		ResetScoreFactor();
		UpdateSpeedLabel(90);
		//Reset coins
		DisableAllCoins ();
		gainCoins = 0;
		//ResetGameOvverParams
		ResetGameOverAminParams();
		//Reset Explosion CT
		StopExplosionCT ();
	}

	/// <summary>
	/// Changes under one unit, or a smaller distance, are ignored. For example, with moveDistance
	/// 10, dist 12.7 and factor 3, dist floors to 12, the score gains 2 × 3 = 6 and moveDistance
	/// becomes 12.
	/// </summary>
	public void UpdateDistPoint (float dist,int factor)
	{
		if (dist - moveDistance < 1)
			return;
		dist = Mathf.FloorToInt (dist);
		curScorePoint += (int)((dist - moveDistance) * factor);
		moveDistance = (int)dist;
		ui_distance.text = moveDistance.ToString ();
		ui_score.text = curScorePoint.ToString();
	}

	public int GetCurScorePoint ()
	{
		return curScorePoint;
	}
	
	/// <summary>
	/// A new best is stored whenever it is exceeded, and a score the list accepts is also sent to
	/// the Android activity.
	/// </summary>
	public void UpdateScorePoint()
	{
		if (curScorePoint > RecordData.BestScorePoint ())
			RecordData.BestScorePoint (curScorePoint);
		if (RecordData.UpdateScoreList (curScorePoint))
			SubmitScoreLocal (curScorePoint);
	}

	/// <summary>
	/// Lost lives are 5 minus lifeNum, with negative lifeNum taken as 0. For example, lifeNum 3
	/// gives 50 - 20.5 × 2 = 9, and lifeNum 0 gives -52.5.
	/// </summary>
	public void SetLifeCount (int lifeNum)
	{
		float uiPos;
		uiPos = defaultX - lifeWidth * Mathf.Min (maxLifeCount - Mathf.Max (lifeNum, 0), maxLifeCount);
		Vector4 clrRg = ui_lifePanel.clipRange;
		clrRg.x = uiPos;
		ui_lifePanel.clipRange = clrRg;
	}

	public void ResetSpeedProgress ()
	{
		ui_spState = 0;
		for (int i=0; i<ui_spPanel.Length; i++) {
			int progW = ui_spDefaultWidth;
			Vector4 clrRg = ui_spPanel [i].clipRange;
			clrRg.z = progW;
			ui_spPanel [i].clipRange = clrRg;
			ui_spSprite[i].color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Growth per call uses fixedDeltaTime, so it is fixed per call rather than per second. At 0.02
	/// the rates of 100, 90, 80, 70 and 60 for stages 0 to 4 add 2 down to 1.2 units, and stage 0
	/// takes about 161 calls to go from 150 to 471. Stage 5 has no growth branch, so the bar holds
	/// until ResetSpeedProgress.
	/// </summary>
	private void UpdateSpeedProgress ()
	{
		if (ui_spState == 0) {
			//重置顏色
			if(!(ui_spPanel[ui_spbackIdx].clipRange.z>ui_spDefaultWidth))
				ui_spSprite[ui_spbackIdx].color = new Color (147.0f / 255.0f, 255.0f / 255.0f, 0.0f / 255.0f, 1.0f);
		}
		if (ui_spPanel[ui_spbackIdx].clipRange.z <= ui_spMaxWidth) {
			if (ui_spState == 0) {
				float progW = ui_spPanel[ui_spbackIdx].clipRange.z + 100 * Time.fixedDeltaTime;
				Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			} else if (ui_spState == 1) {
				float progW = ui_spPanel[ui_spbackIdx].clipRange.z + 90 * Time.fixedDeltaTime;
				Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			} else if (ui_spState == 2) {
				float progW = ui_spPanel[ui_spbackIdx].clipRange.z + 80 * Time.fixedDeltaTime;
				Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			} else if (ui_spState == 3) {
				float progW = ui_spPanel[ui_spbackIdx].clipRange.z + 70 * Time.fixedDeltaTime;
				Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			} else if (ui_spState == 4) {
				float progW = ui_spPanel[ui_spbackIdx].clipRange.z + 60 * Time.fixedDeltaTime;
				Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			}
		}
		// Colours are RGB values over 255; stage 5 sets no new colour, so the back keeps its stage
		// 4 colour.
		if (ui_spPanel[ui_spbackIdx].clipRange.z > ui_spMaxWidth) {
			int progW = ui_spMaxWidth;
			Vector4 clrRg = ui_spPanel[ui_spbackIdx].clipRange;
			clrRg.z = progW;
			ui_spPanel[ui_spbackIdx].clipRange = clrRg;
			if (ui_spState < ui_spStateCount) {
				ui_spState++;
				progW = (int)ui_spPanel[ui_spbackIdx].clipRange.z;
				clrRg = ui_spPanel[ui_spfrontIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spfrontIdx].clipRange = clrRg;
				ui_spSprite[ui_spfrontIdx].color = ui_spSprite[ui_spbackIdx].color;
				progW = ui_spDefaultWidth;
				clrRg = ui_spPanel[ui_spbackIdx].clipRange;
				clrRg.z = progW;
				ui_spPanel[ui_spbackIdx].clipRange = clrRg;
				if (ui_spState == 1)
					ui_spSprite[ui_spbackIdx].color = new Color (255.0f / 255.0f, 140.0f / 255.0f, 0.0f / 255.0f, 1.0f);
				else if (ui_spState == 2)
					ui_spSprite[ui_spbackIdx].color = new Color (0.0f / 255.0f, 194.0f / 255.0f, 248.0f / 255.0f, 1.0f);
				else if (ui_spState == 3)
					ui_spSprite[ui_spbackIdx].color = new Color (128.0f / 255.0f, 0.0f / 255.0f, 128.0f / 255.0f, 1.0f);
				else if (ui_spState == 4)
					ui_spSprite[ui_spbackIdx].color = new Color (220.0f / 255.0f, 20.0f / 255.0f, 60.0f / 255.0f, 1.0f);
			}
		}
	}

	public void PlayScoreFactorAnim ()
	{
		if (ui_pointFactorAmin)
			ActiveAnimation.Play (ui_pointFactorAmin, AnimationOrTween.Direction.Forward);
	}

	public void UpdateScoreFactor (int factor)
	{
		if (ui_pointFactor)
			ui_pointFactor.text = factor.ToString ();
	}

	public void ResetScoreFactor ()
	{
		if (ui_pointFactor)
			ui_pointFactor.text = "1";
	}

	/// <summary>
	/// Above 90 the needle turns one degree per unit, so 120 gives 0 degrees and 150 gives -30.
	/// </summary>
	public void UpdateSpeedLabel (int speed)
	{
		if (ui_speedLabel)
			ui_speedLabel.text = speed.ToString ();
		if (speed <= 90)
			UpdateSpeedClock(ui_defaultDegree);
		else
			UpdateSpeedClock(ui_defaultDegree-(speed-90));
	}
	
	public void UpdateSpeedClock (float degree)
	{
		if (ui_speedColck.gameObject.transform.rotation.z != degree)
			ui_speedColck.gameObject.transform.rotation = Quaternion.Euler(0,0,degree);
	}
	
	public void ResetSpeedClock ()
	{
		UpdateSpeedClock (ui_defaultDegree);
	}

	public void ShowWanringPanel (bool visible)
	{
		if(ui_bloodSidePanel.enabled!=visible)
			ui_bloodSidePanel.enabled = visible;
	}

	/// <summary>
	/// The high score is the larger of this run and the stored best, because Reset has not yet
	/// saved the run. Score and coins start at 0 and count up in DoGameOverScoreAnim. The pause
	/// panel is hidden so the two panels never show together.
	/// </summary>
	public void ShowGameOverPanel (bool visible)
	{
		if (visible) {
			ResetGameOverAminParams();
			ui_infoTime.text = ui_time.text;
			ui_infoDist.text = ui_distance.text;
			ui_infoHighScore.text = Mathf.Max (curScorePoint, RecordData.BestScorePoint ()).ToString ();
			ui_infoScore.text = "0";
			ui_infoCoins.text = "0";
			ui_scoreAminFactor = Mathf.FloorToInt(curScorePoint*1.3f);
			ui_CoinAminFactor = Mathf.FloorToInt(gainCoins*1.3f);
			if(ui_gamePausePanel.gameObject.active)
				ui_gamePausePanel.gameObject.SetActiveRecursively(false);
		}
		if (ui_gameOverPanel.gameObject.active != visible)
			ui_gameOverPanel.gameObject.SetActiveRecursively (visible);
	}

	public void ShowGamePausePanel (bool visible)
	{
		if (visible && ui_gameOverPanel.gameObject.active)
			ui_gameOverPanel.gameObject.SetActiveRecursively (false);
		if (ui_gamePausePanel.gameObject.active != visible)
			ui_gamePausePanel.gameObject.SetActiveRecursively (visible);
	}
	
	public void HideGameOverPause ()
	{
		ShowGameOverPanel (false);
		ShowGamePausePanel (false);
	}

	/// <summary>
	/// Disabling pauses any clip that is playing; enabling resumes only clips whose time is past 0,
	/// that is, ones paused partway.
	/// </summary>
	public void EnableCoinSounds (bool enable)
	{
		AudioSource dumyAudio = null; 
		for (int i=0; i<coinClones.Count; i++) {
			CoinElement coinClone = coinClones [i] as CoinElement;
			if (coinClone.enabled) {
				dumyAudio = coinClone.gameObject.audio;
				if (!enable && dumyAudio.isPlaying)
					dumyAudio.Pause ();
				if (enable && dumyAudio.time > 0)
					dumyAudio.Play ();
			}
		}
	}

	private void PlayExplosionAnim ()
	{
		if (ui_explosionAmin)
			ActiveAnimation.Play (ui_explosionAmin, AnimationOrTween.Direction.Forward);
	}

	private void UpdateExplosionCounter (int factor)
	{
		if (ui_explosionCounter) {
			ui_explosionCounter.text = factor.ToString ();
			ui_explosionCounter.enabled = true;
			EnableExplosionIcon(true);
		}
	}

	/// <summary>
	/// The start stamp is taken in hundredths from the race clock. callbackMethod must be an Action
	/// or null, since the cast throws on any other type.
	/// </summary>
	public void StartExplosionCT (object callbackMethod)
	{
		ui_exploCTSec = time_secs * secs_factor + (int)millsecs_part;
		ui_exploCT = ui_exploCTDefault;
		ui_exploCTStarted = true;
		UpdateExplosionCounter (ui_exploCT);
		PlayExplosionAnim ();
		ui_exploCTCallback = (Action)callbackMethod;
	}

	/// <summary>
	/// Each 100 hundredths of race time lowers the counter and replays the animation, so 3 becomes
	/// 2, 1 and 0 after one, two and three seconds; the callback runs on the next call after 0.
	/// </summary>
	public void UpdateExplosionCT ()
	{
		if (ui_exploCT <= 0) {
			ui_exploCTStarted = false;
			ui_explosionCounter.enabled = false;
			EnableExplosionIcon(false);
			if (ui_exploCTCallback != null)
				ui_exploCTCallback ();
		} else {
			int curSec = time_secs * secs_factor + (int)millsecs_part;
			if (curSec - ui_exploCTSec >= secs_factor) {
				ui_exploCTSec = curSec;
				ui_exploCT -= 1;
				UpdateExplosionCounter (ui_exploCT);
				PlayExplosionAnim ();
			}
		}
	}

	public void StopExplosionCT ()
	{
		ui_exploCTStarted = false;
		ui_exploCTCallback = new Action (() => {});
		ui_explosionCounter.enabled = false;
		EnableExplosionIcon(false);
	}

	public void EnableExplosionIcon (bool enable)
	{
		if (ui_explosionBG)
			ui_explosionBG.enabled = enable;
	}

	public bool IsExploCTStarted ()
	{
		return ui_exploCTStarted;
	}
	
	/// <summary>
	/// Only positive scores are sent, as a string, to SubmitLocalScore on the current Unity Android
	/// activity; the using declarations dispose the Java references.
	/// </summary>
	private void SubmitScoreLocal(long score)
	{
		if(score>0)
		{
			using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SubmitLocalScore",score.ToString());
		}
	}
	
	/// <summary>
	/// Each frame adds at least 1, or deltaTime × rate, capped at the target and truncated to an
	/// int. For example, at a rate of 1300 and a frame time of 0.016, the score rises 20 per frame.
	/// </summary>
	private void DoGameOverScoreAnim ()
	{
		if (!ui_gameOverPanel.gameObject.active)
			return;
		if (curScorePoint > 0 && ui_lastScoreAminVal < curScorePoint) 
		{
			ui_lastScoreAminVal = (int)Mathf.Min (ui_lastScoreAminVal + Mathf.Max (1, Time.deltaTime * ui_scoreAminFactor), curScorePoint);
			ui_infoScore.text = ui_lastScoreAminVal.ToString ();
		}
		if (gainCoins > 0 && ui_lastCoinAminVal < gainCoins) 
		{
			ui_lastCoinAminVal = (int)Mathf.Min (ui_lastCoinAminVal + Mathf.Max (1, Time.deltaTime * ui_CoinAminFactor), gainCoins);
			ui_infoCoins.text = ui_lastCoinAminVal.ToString ();
		}
	}

	/// <summary>
	/// These rates apply until ShowGameOverPanel replaces them with ones based on the final values.
	/// </summary>
	private void ResetGameOverAminParams()
	{
		ui_lastCoinAminVal = 0;
		ui_lastScoreAminVal = 0;
		ui_scoreAminFactor = 1000;
		ui_CoinAminFactor = 500;
	}
}
