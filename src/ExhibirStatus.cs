/*
 * Drives the car selection screen: it shows the best score, the coin count, a lock icon per car,
 * the selected car's price and attribute bars, and it slides the play, buy and unlock buttons in
 * and out. UpdateStatus (run from Start) resets the screen so that only the play button tweens in.
 * UpdateView(selIdx) then moves the viewport and the selection marker, switches the buttons to
 * match the car's unlock state and sets each attribute panel's clip range. playShowing records
 * which button set is on screen, so tweens start only when that set must change. Each time the
 * object is enabled, the free-coin object is shown or hidden from the game manager's offer-wall
 * flag.
 */
using UnityEngine;
using System;

[Serializable]
public class ExhibirStatus : MonoBehaviour
{
	public UILabel unlockCoinObj;
	public TweenPosition unlockTweenObj;
	public TweenPosition playTweenObj;
	public TweenPosition buyTweenObj;
	public UILabel scorePointObj;
	public UILabel selfCoinObj;
	public GameObject exhibirCarViewPort;
	public GameObject exhibirSelSprit;
	//關鎖用Sprit
	public UISprite[] carLockSprit;
	//車子屬性
	public UIPanel[] carAttributes;
	//免費金幣
	public GameObject freeCoinObj;

	/// <summary>
	/// Marker x position per car index, with 1 added when used, so selIdx 2 puts the marker at 129;
	/// there are four entries, so selIdx must be 0 to 3.
	/// </summary>
	private int[] offsetX = new int[] {-131, -1, 128, 258};
	/// <summary>
	/// Off-screen x positions for the three buttons; each tweens between its hide position and x =
	/// 0.
	/// </summary>
	private int unlockHidePosX = -220;
	private int playHidePosX = -200;
	private int buyHidePosX = 340;
	/// <summary>
	/// True while the play button sits at x = 0 and buy and unlock are hidden; it starts true to
	/// match the layout UpdateStatus sets.
	/// </summary>
	private bool playShowing = true;
	private float animTime = 0.3f;

	void Start ()
	{
		UpdateStatus ();
	}

	void Update ()
	{
	}
	
	void OnEnable ()
	{
		CheckFreeCoinUI(GameManager.GetSingleton().IsOfferWallEnable());
	}

	/// <summary>
	/// The lock loop runs over the unlock list's length, so carLockSprit must have at least that
	/// many entries; a car whose entry is 0 gets its lock icon shown.
	/// </summary>
	public void UpdateStatus ()
	{
		if (unlockCoinObj)
			unlockCoinObj.text = "0";
		if (scorePointObj)
			scorePointObj.text = "" + RecordData.BestScorePoint();
		UpdateCoinView();
		int[] lockStatus = RecordData.GetUnlockList();
		for(int i=0;i<lockStatus.Length;i++)
		{
			if(carLockSprit[i])
				carLockSprit[i].enabled = lockStatus[i]==0;
		}
		// Buttons are placed at their hidden positions directly, with no animation, before only
		// the play button is tweened back in.
		Vector3 hidePos = Vector3.zero;
		hidePos.x = playHidePosX;
		playTweenObj.gameObject.transform.localPosition = hidePos;
		hidePos.x = buyHidePosX;
		buyTweenObj.gameObject.transform.localPosition = hidePos;
		// Resetting and disabling the buy and unlock tweens keeps a tween left over from an
		// earlier selection from pulling them back on screen.
		buyTweenObj.Reset ();
		buyTweenObj.enabled = false;
		hidePos.x = unlockHidePosX;
		unlockTweenObj.gameObject.transform.localPosition = hidePos;
		unlockTweenObj.Reset ();
		unlockTweenObj.enabled = false;
		TweenPosition.Begin (playTweenObj.gameObject, 0.4f, new Vector3 (0, 0, 0));
		playShowing = true;
	}
	
	public void UpdateCoinView()
	{
		if (selfCoinObj)
			selfCoinObj.text = "" + RecordData.GoldCount().ToString();
	}
	
	public void UpdateView (int selIdx)
	{
		UpdateCarViewPos (selIdx);
		UpdateLockView (selIdx);
		UpdateCarAttribute(selIdx);
	}

	/// <summary>
	/// An unlocked car brings in play and hides buy and unlock; a locked car does the reverse, and
	/// this path leaves its lock icon untouched. Because playShowing is checked, moving between two
	/// locked cars (or two unlocked ones) starts no new tweens.
	/// </summary>
	public void UpdateLockView (int selIdx)
	{
		if (selfCoinObj)
			selfCoinObj.text = "" + RecordData.GoldCount().ToString();
		if (unlockCoinObj)
			unlockCoinObj.text = "" + AllCarStatus.ALL_STATUS [selIdx].Price;
		if (RecordData.IsCarUnlock (selIdx)) {
			if(!playShowing)
			{
				TweenPosition.Begin (playTweenObj.gameObject, animTime, new Vector3 (0, 0, 0));
				TweenPosition.Begin (buyTweenObj.gameObject, animTime, new Vector3 (buyHidePosX, 0, 0));
				TweenPosition.Begin (unlockTweenObj.gameObject, animTime, new Vector3 (unlockHidePosX, 0, 0));
				playShowing = true;
			}
			EnableLock (selIdx, false);
		} else {
			//車子沒有解開
			if(playShowing)
			{
				TweenPosition.Begin (playTweenObj.gameObject, animTime, new Vector3 (playHidePosX, 0, 0));
				TweenPosition.Begin (buyTweenObj.gameObject, animTime, new Vector3 (0, 0, 0));
				TweenPosition.Begin (unlockTweenObj.gameObject, animTime, new Vector3 (0, 0, 0));
				playShowing = false;
			}
		}
	}
	
	/// <summary>
	/// The viewport moves only for selIdx 1 (to x -1, when x is not 0) or 2 (to x 129, when x is 0
	/// or less); any other index leaves it in place, while the marker always moves.
	/// </summary>
	void UpdateCarViewPos (int selIdx)
	{
		Vector3 exhPos = Vector3.zero; 
		if (selIdx == 1) {
			if(exhibirCarViewPort.transform.localPosition.x != 0)
			{
				exhPos = exhibirCarViewPort.transform.localPosition;
				exhPos.x = -1;
				exhibirCarViewPort.transform.localPosition = exhPos;
			}
		} else if (selIdx == 2) {
			if(exhibirCarViewPort.transform.localPosition.x <= 0)
			{
				exhPos = exhibirCarViewPort.transform.localPosition;
				exhPos.x = 129;
				exhibirCarViewPort.transform.localPosition = exhPos;
			}
		}
		exhPos = exhibirSelSprit.transform.localPosition;
		exhPos.x = offsetX [selIdx]+1;
		exhibirSelSprit.transform.localPosition = exhPos;
	}

	/// <summary>
	/// Each bar is cut by moving its panel's clip x left by 19 units per point below 5, or 20.5 for
	/// life; for example, an acceleration of 3 gives -19 × 2 = -38 and a value of 5 gives 0. Panels
	/// 0 to 3 hold acceleration, top speed, handling and life.
	/// </summary>
	void UpdateCarAttribute(int selIdx)
	{
		CarStatus stu = AllCarStatus.ALL_STATUS [selIdx];
		UIPanel pnl;
		Vector4 clrRg;

		pnl = carAttributes [0];
		float attr = -19 * (5 - stu.Attr_Acce);
		clrRg = pnl.clipRange;
		clrRg.x = attr;
		pnl.clipRange = clrRg;
		pnl = carAttributes [1];
		attr = -19 * (5 - stu.Attr_TopSpeed);
		clrRg = pnl.clipRange;
		clrRg.x = attr;
		pnl.clipRange = clrRg;
		pnl = carAttributes [2];
		attr = -19 * (5 - stu.Attr_Handling);
		clrRg = pnl.clipRange;
		clrRg.x = attr;
		pnl.clipRange = clrRg;
		pnl = carAttributes [3];
		attr = -20.5f * (5 - stu.CarLife);
		clrRg = pnl.clipRange;
		clrRg.x = attr;
		pnl.clipRange = clrRg;
	}

	public void EnableLock (int lockIdx, bool enable)
	{
		if (carLockSprit [lockIdx]) {
			carLockSprit [lockIdx].enabled = enable;
		}
	}

	/// <summary>
	/// The active state is changed only when it differs from the wanted one.
	/// </summary>
	public void CheckFreeCoinUI(bool enable)
	{
		if(enable)
		{
			if(!freeCoinObj.active)
				freeCoinObj.SetActiveRecursively(true);
		}
		else
		{
			if(freeCoinObj.active)
				freeCoinObj.SetActiveRecursively(false);
		}
	}
}
