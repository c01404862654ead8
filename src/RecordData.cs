/*
 * Keeps the player's saved progress in static fields and moves it to and from PlayerPrefs: best
 * score, gold, selected car, sound and sync flags, a descending top-ten score list and a car
 * unlock table. Each accessor returns the current value and, when given a non-null argument, first
 * stores it and sets DataChanged. LoadRecord reads every key and applies the sound flag to the
 * audio listener. SaveRecord writes everything only when DataChanged is set, then clears it. The
 * score list and the unlock table are stored as '|'-joined strings.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class RecordData {
	[System.NonSerialized] public static bool DataChanged;

	[System.NonSerialized] private static int _BestScorePoint;
	[System.NonSerialized] private static int _GoldCount;
	[System.NonSerialized] private static int _SelectCarIdx;
	[System.NonSerialized] public static int _EnableSound = 1;
	[System.NonSerialized] private static int _SyncLocalScoreDone;	
	
	/// <summary>
	/// Null means read only; any other value is cast to int. For example, BestScorePoint(500)
	/// stores 500, flags a change and returns 500.
	/// </summary>
	public static int BestScorePoint (object val = null) {		
		if(val!=null){
			DataChanged = true;
			_BestScorePoint = (int)(val);
		} 
		return _BestScorePoint;
	}
	
	public static int GoldCount (object val = null) {
		if(val!=null){
			DataChanged = true;
			_GoldCount = (int)(val);
		} 
		return _GoldCount;
	}

	/// <summary>
	/// Unlike the other accessors, this parameter has no default, so callers pass null to read.
	/// </summary>
	public static int SelectCarIdx (object val) {
		if(val!=null){
			DataChanged = true;
			_SelectCarIdx = (int)(val);		
		}
		return _SelectCarIdx;
	}

	public static bool EnableSound(object val = null) { 
		if(val!=null){
			DataChanged = true;
			// Stored as 1 or 0 so it can be saved with PlayerPrefs.SetInt.
			_EnableSound = Boo.Lang.Runtime.RuntimeServices.ToBool(val)?1:0;
		}
		return (_EnableSound==1);
	}

	[System.NonSerialized] private static Array _ScoreList = new Array();
	[System.NonSerialized] private static int _MaxScoreCount = 10;	
	
	public static Array GetScoreList(){
		return _ScoreList;
	}
	
	// call before submit or save
	public static bool UpdateScoreList(int newScore){
		// A score of zero or less is never added. While there are fewer than ten entries, any
		// positive score goes in. Once the list is full, the last entry is the lowest because the
		// list is sorted descending, and it is replaced only by a strictly higher score. For
		// example, a full list ending in 120 takes 150 but rejects 120.
		bool inList = false;
		if(newScore>0){
			if(_ScoreList.length<_MaxScoreCount){
				_ScoreList.Add(newScore);
				DeSort(_ScoreList);
				DataChanged = true;
				inList = true;
			}else{
				int minIdx = _ScoreList.length - 1;
				int miniScore = (int)_ScoreList[minIdx];
				if(newScore>miniScore){
					_ScoreList.RemoveAt(minIdx);		
					_ScoreList.Add(newScore);
					DeSort(_ScoreList);
					DataChanged = true;
					inList = true;
				}
			}
		}
		return inList;	
	}
	
	// call after load or before submit
	private static void LoadScoreList(){
		// Cleared first so that reloading does not duplicate entries.
		_ScoreList.Clear();
		if(PlayerPrefs.HasKey("ScoreList")){
			string scoreString = PlayerPrefs.GetString("ScoreList");
			// The saved string has no trailing separator.
			string[] scores = scoreString.Split('|');
			for(int i=0; i<scores.Length; i++)
				_ScoreList.Add(UnityScript.Lang.UnityBuiltins.parseInt(scores[i]));
			DeSort(_ScoreList);
		}
	}
	
	private static void DeSort(Array sl){
		// Sorting ascending and then reversing gives highest-first order, which UpdateScoreList
		// relies on to find the lowest entry at the end.
		sl.Sort();
		sl.Reverse();
	}
	
	// call before save and after submit
	private static void SaveScoreList(){
		// An empty list writes nothing, so any string already stored is kept.
		if(_ScoreList.length>0){
			string scoreString = String.Empty;
			for(int i=0; i<_ScoreList.length; i++){
				// The separator goes only between entries, so [300,200] becomes "300|200".
				if(scoreString.Length>0) scoreString = scoreString + "|";
				scoreString = scoreString + _ScoreList[i].ToString();
			}
			if(scoreString.Length>0) PlayerPrefs.SetString("ScoreList", scoreString);
		}
	}
	
	/// <summary>
	/// Car 0 starts unlocked; each slot is 0 or 1.
	/// </summary>
	[System.NonSerialized] private static int[] _unlockCarList = new int[]{1,0,0,0}; // 0:lock, 1:unlock
	
	public static int[] GetUnlockList(){
		return _unlockCarList;
	}
	
	public static bool IsCarUnlock(int carIdx){
		return (_unlockCarList[carIdx]==1);
	}
	
	private static void LoadUnlockList(){
		// Reset to defaults before reading, so a missing key leaves only car 0 unlocked.
		_unlockCarList = new int[]{1,0,0,0};
		if(PlayerPrefs.HasKey("CarUnlockList")){
			string unlockString = PlayerPrefs.GetString("CarUnlockList");
			string[] unlockids = unlockString.Split('|');
			for(int i=0; i<unlockids.Length; i++)
				_unlockCarList[1+i] = UnityScript.Lang.UnityBuiltins.parseInt(unlockids[i]);
		}
	}
	private static void SaveUnlockList(){
		string unlockString = String.Empty;
		// Starts at 1 so car 0 is never written, matching LoadUnlockList.
		for(int i=1; i<_unlockCarList.Length; i++){
			if(unlockString.Length>0) unlockString = unlockString + "|";
			unlockString = unlockString + _unlockCarList[i].ToString();
		}
		PlayerPrefs.SetString("CarUnlockList", unlockString);
	}	
	public static bool SyncLocalScoreDone(object val) { 
		if(val!=null){
			DataChanged = true;
			_SyncLocalScoreDone = Boo.Lang.Runtime.RuntimeServices.ToBool(val)?1:0;
		}
		return (_SyncLocalScoreDone==1);
	}

	public static void LoadRecord() {
		_BestScorePoint = PlayerPrefs.GetInt("BestScorePoint",0);
		_GoldCount = PlayerPrefs.GetInt("GoldCount",0);
		_SelectCarIdx = PlayerPrefs.GetInt("SelectCarIdx",0);
		_EnableSound = PlayerPrefs.GetInt("EnableSound",1);
		_SyncLocalScoreDone = PlayerPrefs.GetInt("SyncLocalScore",0);
		LoadScoreList();
		LoadUnlockList();
		// The sound flag takes effect on the global listener right after loading.
		AudioListener.volume = (_EnableSound==1)?100:0;
	}

	public static void SaveRecord() {
		if(DataChanged){
			PlayerPrefs.SetInt("BestScorePoint", _BestScorePoint);
			PlayerPrefs.SetInt("GoldCount", _GoldCount);
			PlayerPrefs.SetInt("SelectCarIdx", _SelectCarIdx);
			PlayerPrefs.SetInt("EnableSound", _EnableSound);
			PlayerPrefs.SetInt("SyncLocalScore", _SyncLocalScoreDone);
			SaveScoreList();
			SaveUnlockList();
			DataChanged = false;
		}
	}
}
