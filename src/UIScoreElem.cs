/*
 * One row of a score list: it shows the rank and score, and even ranks get a white background
 * while odd ranks get grey, both at alpha 93.
 */
using UnityEngine;
using System;

[Serializable]
public class UIScoreElem : MonoBehaviour
{
	public UILabel ui_order;
	public UILabel ui_name;
	public UILabel ui_score;
	public UISlicedSprite ui_background;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	public void SetElemContent (int order, int score)
	{
		ui_order.text = order.ToString ();
		ui_score.text = score.ToString ();
		if(order%2==0)
			ui_background.color = new Color32(255,255,255,93);
		else
			ui_background.color = new Color32(192,192,192,93);
	}
}
