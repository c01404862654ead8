using UnityEngine;
using System;

/// <summary>
/// Main camera: follows the racing car's z from constDistance behind, or parks on the showroom. Traction
/// mode 0 follows; any other mode holds the camera where it is.
/// </summary>
[Serializable]
public class CamSmoothFollow_ : MonoBehaviour
{
	public int constDistance = 10;
	public float height = 3f;
	public float smoothFactor = 5f;
	public Vector3 exhibirPosition = new Vector3 (0f, 1.5f, -1008f);
	public int RoadCarCountDown;
	private int tractionMode_ = 0;
	private int cameraMode_ = 0;
	private float originZ_ = 0;

	/// <summary>
	/// Puts the camera behind the car and back in racing mode; its z becomes the origin of GetMoveOffset.
	/// </summary>
	public void Restart (Vector3 carMassCenter)
	{
		cameraMode_ = 0;
		transform.position = new Vector3 (carMassCenter.x, carMassCenter.y + height, carMassCenter.z - constDistance);
		originZ_ = transform.position.z;
	}

	void LateUpdate ()
	{
		if (cameraMode_ != 0 || tractionMode_ != 0 || GameManager.GetSingleton ().getGameState () != 5)
			return;
		Vector3 pos = transform.position;
		pos.z = Mathf.Lerp (pos.z, GetCarZ () - constDistance, smoothFactor * Time.deltaTime);
		transform.position = pos;
	}

	private float GetCarZ ()
	{
		return GameManager.GetSingleton ().GetCarMng ().GetRacingCarMassCenter ().z;
	}

	public float GetMoveOffset ()
	{
		return transform.position.z - originZ_;
	}

	/// <summary>
	/// How far the car leads beyond the follow distance.
	/// </summary>
	public float GetDistanceOffset ()
	{
		return GetCarZ () - transform.position.z - constDistance;
	}

	public int GetConstDistance ()
	{
		return constDistance;
	}

	public void SetTractionMode (int mode)
	{
		tractionMode_ = mode;
	}

	public int GetTractionMode ()
	{
		return tractionMode_;
	}

	/// <summary>
	/// Mode 1 parks the camera in front of the showroom; Restart returns it to racing.
	/// </summary>
	public void ChangeCameraMode (int mode)
	{
		cameraMode_ = mode;
		if (mode == 1)
			transform.position = exhibirPosition;
	}
}
