using UnityEngine;
using System;

/// <summary>
/// The road: one copy of each of ResourceManager's road grounds, laid end to end along z. A piece that the
/// camera has left behind moves to the front of the row, so the road comes round again.
/// </summary>
[Serializable]
public class RoadPieceManager
{
	private GameObject[] roadPieces_;
	private float pieceLength_ = 100f;

	public void Initial ()
	{
		ResourceManager res = GameManager.GetSingleton ().GetResourceMng ();
		roadPieces_ = new GameObject[res.roadGrounds_.Length];
		for (int i = 0; i < roadPieces_.Length; i++) {
			roadPieces_ [i] = (GameObject)UnityEngine.Object.Instantiate (res.GetRoadGround (i));
			roadPieces_ [i].SetActiveRecursively (false);
		}
	}

	public void Restart ()
	{
		for (int i = 0; i < roadPieces_.Length; i++) {
			roadPieces_ [i].transform.position = new Vector3 (0, 0, i * pieceLength_);
			roadPieces_ [i].SetActiveRecursively (true);
		}
	}

	/// <summary>
	/// moveRange is how far the camera has come from the start; a piece whose far end lies behind that goes
	/// to the front, e.g. with three pieces of 100 the piece at 0 moves to 300 once moveRange passes 100.
	/// </summary>
	public void OnCameraMove (float moveRange)
	{
		for (int i = 0; i < roadPieces_.Length; i++) {
			Vector3 pos = roadPieces_ [i].transform.position;
			if (pos.z + pieceLength_ < moveRange) {
				pos.z += roadPieces_.Length * pieceLength_;
				roadPieces_ [i].transform.position = pos;
			}
		}
	}

	public void Release ()
	{
		if (roadPieces_ == null)
			return;
		for (int i = 0; i < roadPieces_.Length; i++)
			roadPieces_ [i].SetActiveRecursively (false);
	}
}
