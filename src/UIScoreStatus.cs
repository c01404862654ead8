using UnityEngine;
using System;

/// <summary>
/// Score view: one UIScoreElem row per score of the text it is handed, best first; rows with no score are
/// hidden.
/// </summary>
[Serializable]
public class UIScoreStatus : MonoBehaviour
{
	public UIScoreElem[] ui_scoreElems;
	private string scoreText = String.Empty;

	void OnEnable ()
	{
		ShowScores ();
	}

	public void SetScoreText (string text)
	{
		scoreText = text;
		ShowScores ();
	}

	/// <summary>
	/// The text has one score per line, as the leaderboard answers.
	/// </summary>
	private void ShowScores ()
	{
		string[] scores = scoreText.Split (new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < ui_scoreElems.Length; i++) {
			bool shown = i < scores.Length;
			if (ui_scoreElems [i].gameObject.active != shown)
				ui_scoreElems [i].gameObject.SetActiveRecursively (shown);
			if (shown)
				ui_scoreElems [i].SetElemContent (i + 1, UnityScript.Lang.UnityBuiltins.parseInt (scores [i]));
		}
	}
}
