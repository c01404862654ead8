using UnityEngine;
using System;

/// <summary>
/// The racing car's controller. While racing (state 5) a held touch speeds the car up towards its top
/// speed and steps the score factor up; letting go drops it back to cruising speed and factor 1. Speeds
/// are in km/h and the road in metres.
/// </summary>
[Serializable]
public class CarContrl : MonoBehaviour
{
	public bool IsReady = false;
	private float cruiseSpeed = 90f;
	private float brake = 60f;
	private float speed;
	private float topSpeed;
	private float acceleration;
	private float startZ;
	private float holdTime;
	/// <summary>
	/// The factor steps up by one for every factorStepTime seconds the touch is held.
	/// </summary>
	private float factorStepTime = 2f;
	private int maxScoreFactor = 5;
	private int scoreFactor = 1;
	private int carLife;
	private bool engineStoped = false;
	private GameObject firemarks_;

	/// <summary>
	/// Each point of Attr_TopSpeed adds 20 km/h over cruising; each point of Attr_Acce 10 km/h per second.
	/// </summary>
	public void Initial (CarStatus status, GameObject firemarks)
	{
		topSpeed = cruiseSpeed + 20 * status.Attr_TopSpeed;
		acceleration = 10 * status.Attr_Acce;
		speed = cruiseSpeed;
		carLife = status.CarLife;
		firemarks_ = firemarks;
		GameManager.GetSingleton ().UpdateCarLife (carLife);
		GameManager.GetSingleton ().GetInGameWnd ().ShowWanringPanel (false);
	}

	void Update ()
	{
		GameManager gm = GameManager.GetSingleton ();
		// The first update finds the car standing on the road: the race may start.
		if (!IsReady) {
			IsReady = true;
			startZ = transform.position.z;
			audio.Play ();
			return;
		}
		if (gm.getGameState () != 5 || engineStoped)
			return;
		if (GameManager.InGameTouch) {
			speed = Mathf.Min (speed + acceleration * Time.deltaTime, topSpeed);
			holdTime += Time.deltaTime;
			int factor = Mathf.Min (1 + Mathf.FloorToInt (holdTime / factorStepTime), maxScoreFactor);
			if (factor != scoreFactor) {
				scoreFactor = factor;
				gm.UpdateCarScoreFactor (factor);
			}
		} else {
			speed = Mathf.Max (speed - brake * Time.deltaTime, cruiseSpeed);
			holdTime = 0;
			scoreFactor = 1;
		}
		// The wheel fire marks show while the boost is held.
		if (firemarks_.active != GameManager.InGameTouch)
			firemarks_.SetActiveRecursively (GameManager.InGameTouch);
		Vector3 pos = transform.position;
		pos.z += speed / 3.6f * Time.deltaTime;
		transform.position = pos;
		gm.UpdateMoveDist (pos.z - startZ);
		gm.UpdateCarSpeedView (Mathf.FloorToInt (speed));
	}

	/// <summary>
	/// A hit costs a life and the last life shows the warning. With none left the engine stops, the
	/// camera holds still and the explosion counts down to GameManager.CarCrashEnd.
	/// </summary>
	public void CarHit ()
	{
		GameManager gm = GameManager.GetSingleton ();
		carLife--;
		gm.UpdateCarLife (carLife);
		if (carLife == 1)
			gm.GetInGameWnd ().ShowWanringPanel (true);
		if (carLife <= 0) {
			engineStoped = true;
			audio.Stop ();
			firemarks_.SetActiveRecursively (false);
			gm.SetCameraTraction (1);
			gm.GetInGameWnd ().StartExplosionCT (new Action (gm.CarCrashEnd));
		}
	}

	public bool isEngineStoped ()
	{
		return engineStoped;
	}

	public int GetScoreFactor ()
	{
		return scoreFactor;
	}

	/// <summary>
	/// Pauses or resumes the engine sound; a stopped engine stays silent.
	/// </summary>
	public void EnableCarSounds (bool enable)
	{
		if (!enable)
			audio.Pause ();
		else if (!engineStoped)
			audio.Play ();
	}
}
