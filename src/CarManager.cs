using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The cars. The race: the racing car with its controller, and the road cars of the current level in three
/// lanes along z, the racing car keeping the middle one. The shop: one showroom car per AllCarStatus entry
/// on the showroom background.
/// </summary>
[Serializable]
public class CarManager
{
	private class RoadCar
	{
		public GameObject obj;
		public int type;
		public int lane;
		public float speed;
		// Paid for, or run into: neither happens again until the car comes back ahead.
		public bool passed;
	}

	private int selectCarIdx_ = 0;
	private GameObject racingCar_;
	private CarContrl carContrl_;
	private GameObject carFiremarks_;
	private List<RoadCar> roadCars_ = new List<RoadCar>();
	private Level level_;
	private int laneCount_ = 3;
	private int racingLane_ = 1;
	private float laneWidth_ = 3f;
	private float carLength_ = 4f;
	/// <summary>
	/// New and returning road cars are placed this far ahead of the racing car.
	/// </summary>
	private float aheadMin_ = 60f;
	private float aheadMax_ = 160f;
	private GameObject[] exhibirCars_;
	private GameObject exhibirBackGround_;
	private int exhibirIdx_ = 0;
	private Vector3 exhibirPos_ = new Vector3 (0f, 0f, -1000f);
	private bool firemarksShown_ = false;

	public void SelectCar (int idx)
	{
		selectCarIdx_ = idx;
	}

	/// <summary>
	/// The wheel fire marks are made once and moved to each new racing car.
	/// </summary>
	public void Initial ()
	{
		carFiremarks_ = (GameObject)UnityEngine.Object.Instantiate (GameManager.GetSingleton ().GetResourceMng ().GetCarWheelFiremarks ());
		carFiremarks_.SetActiveRecursively (false);
	}

	public void Restart ()
	{
		racingCar_ = (GameObject)UnityEngine.Object.Instantiate (GameManager.GetSingleton ().GetResourceMng ().GetRacingCar (selectCarIdx_));
		racingCar_.transform.position = new Vector3 (GetLaneX (racingLane_), 0, 0);
		carFiremarks_.transform.parent = racingCar_.transform;
		carFiremarks_.transform.localPosition = Vector3.zero;
		carContrl_ = racingCar_.AddComponent<CarContrl> ();
		carContrl_.Initial (AllCarStatus.ALL_STATUS [selectCarIdx_], carFiremarks_);
	}

	public CarContrl GetCarContrl ()
	{
		return carContrl_;
	}

	public Vector3 GetRacingCarMassCenter ()
	{
		return racingCar_.transform.position + new Vector3 (0, 0.5f, 0);
	}

	public void UpdateCarPosZ (float z)
	{
		Vector3 pos = racingCar_.transform.position;
		pos.z = z;
		racingCar_.transform.position = pos;
	}

	public int GetCarScoreFactor ()
	{
		return carContrl_.GetScoreFactor ();
	}

	private float GetLaneX (int lane)
	{
		return (lane - racingLane_) * laneWidth_;
	}

	/// <summary>
	/// Sets the road cars of each type to the level's carCount, new ones ahead of the racing car.
	/// </summary>
	public void UpdateLevel (Level level)
	{
		level_ = level;
		for (int type = 0; type < level.carCount.Length; type++) {
			List<RoadCar> ofType = roadCars_.FindAll (car => car.type == type);
			for (int i = level.carCount [type]; i < ofType.Count; i++) {
				UnityEngine.Object.DestroyObject (ofType [i].obj);
				roadCars_.Remove (ofType [i]);
			}
			for (int i = ofType.Count; i < level.carCount [type]; i++) {
				RoadCar car = new RoadCar ();
				car.type = type;
				car.obj = (GameObject)UnityEngine.Object.Instantiate (GameManager.GetSingleton ().GetResourceMng ().GetRoadCar (type));
				PlaceAhead (car);
				roadCars_.Add (car);
			}
		}
	}

	/// <summary>
	/// A random lane, a distance ahead of the racing car and a speed within the level's velocities.
	/// </summary>
	private void PlaceAhead (RoadCar car)
	{
		car.lane = UnityEngine.Random.Range (0, laneCount_);
		car.speed = UnityEngine.Random.Range ((float)level_.minVelocity, (float)level_.maxVelocity);
		car.passed = false;
		car.obj.transform.position = new Vector3 (GetLaneX (car.lane), 0, racingCar_.transform.position.z + UnityEngine.Random.Range (aheadMin_, aheadMax_));
	}

	/// <summary>
	/// Runs each racing frame: moves the road cars, turns some into another lane (turnProbability per
	/// second), pays gold for each one passed, costs a life for one run into and brings back ahead those
	/// that the camera has left behind.
	/// </summary>
	public void UpdateRoadCars ()
	{
		float carZ = racingCar_.transform.position.z;
		float cameraZ = GameManager.GetSingleton ().GetMainCamera ().transform.position.z;
		foreach (RoadCar car in roadCars_) {
			Vector3 pos = car.obj.transform.position;
			pos.z += car.speed / 3.6f * Time.deltaTime;
			if (UnityEngine.Random.Range (0f, 1f) < level_.turnProbability * Time.deltaTime) {
				car.lane = (car.lane + UnityEngine.Random.Range (1, laneCount_)) % laneCount_;
				pos.x = GetLaneX (car.lane);
			}
			car.obj.transform.position = pos;
			if (pos.z < cameraZ) {
				PlaceAhead (car);
			} else if (!car.passed && !carContrl_.isEngineStoped ()) {
				if (car.lane == racingLane_ && pos.z >= carZ && pos.z - carZ < carLength_) {
					car.passed = true;
					carContrl_.CarHit ();
				} else if (pos.z < carZ) {
					car.passed = true;
					GameManager.GetSingleton ().AddSurpassGold ();
				}
			}
		}
	}

	public void PauseCarEffect ()
	{
		firemarksShown_ = carFiremarks_.active;
		carFiremarks_.SetActiveRecursively (false);
	}

	public void ResumeCarEffect ()
	{
		carFiremarks_.SetActiveRecursively (firemarksShown_);
	}

	public void HideRacingScene ()
	{
		if (racingCar_)
			racingCar_.SetActiveRecursively (false);
		foreach (RoadCar car in roadCars_)
			car.obj.SetActiveRecursively (false);
	}

	/// <summary>
	/// Removes the racing car and the road cars; the next Restart builds a fresh race.
	/// </summary>
	public void Release ()
	{
		if (carFiremarks_) {
			carFiremarks_.transform.parent = null;
			carFiremarks_.SetActiveRecursively (false);
		}
		if (racingCar_)
			UnityEngine.Object.DestroyObject (racingCar_);
		foreach (RoadCar car in roadCars_)
			UnityEngine.Object.DestroyObject (car.obj);
		roadCars_.Clear ();
	}

	/// <summary>
	/// Shows car idx on the showroom, hides the others and updates the shop view.
	/// </summary>
	public void ExhibirThisCar (int idx)
	{
		if (exhibirCars_ == null) {
			exhibirCars_ = new GameObject[AllCarStatus.ALL_STATUS.Length];
			for (int i = 0; i < exhibirCars_.Length; i++) {
				exhibirCars_ [i] = (GameObject)UnityEngine.Object.Instantiate (GameManager.GetSingleton ().GetResourceMng ().GetRacingCar (i));
				exhibirCars_ [i].transform.position = exhibirPos_;
			}
		}
		for (int i = 0; i < exhibirCars_.Length; i++)
			exhibirCars_ [i].SetActiveRecursively (i == idx);
		exhibirIdx_ = idx;
		GameManager.GetSingleton ().UpdateExhibirUISelection (idx);
	}

	public void ExhibirPreCar ()
	{
		if (exhibirIdx_ > 0)
			ExhibirThisCar (exhibirIdx_ - 1);
	}

	public void ExhibirNextCar ()
	{
		if (exhibirIdx_ < AllCarStatus.ALL_STATUS.Length - 1)
			ExhibirThisCar (exhibirIdx_ + 1);
	}

	/// <summary>
	/// The showroom background is ResourceManager's world object, set at the showroom.
	/// </summary>
	public void ShowExhibiarBackGround (bool visible)
	{
		if (!exhibirBackGround_) {
			exhibirBackGround_ = (GameObject)UnityEngine.Object.Instantiate (GameManager.GetSingleton ().GetResourceMng ().GetWorldObject ());
			exhibirBackGround_.transform.position = exhibirPos_;
		}
		exhibirBackGround_.SetActiveRecursively (visible);
	}

	public void HideAllExhibirCar ()
	{
		if (exhibirCars_ != null) {
			for (int i = 0; i < exhibirCars_.Length; i++)
				exhibirCars_ [i].SetActiveRecursively (false);
		}
		if (exhibirBackGround_)
			exhibirBackGround_.SetActiveRecursively (false);
	}

	/// <summary>
	/// The shop cars are made again when the shop opens.
	/// </summary>
	public void DestroyAllExhibirCar ()
	{
		if (exhibirCars_ == null)
			return;
		for (int i = 0; i < exhibirCars_.Length; i++)
			UnityEngine.Object.DestroyObject (exhibirCars_ [i]);
		exhibirCars_ = null;
	}

	public bool IsSelectUnlockCar ()
	{
		return RecordData.IsCarUnlock (exhibirIdx_);
	}

	public void SelectExhibirCar ()
	{
		RecordData.SelectCarIdx (exhibirIdx_);
		SelectCar (exhibirIdx_);
	}

	/// <summary>
	/// Unlocks the shown car for its price in gold; with too little gold, or a car already unlocked,
	/// nothing changes.
	/// </summary>
	public void BuySelectCar ()
	{
		int price = AllCarStatus.ALL_STATUS [exhibirIdx_].Price;
		if (IsSelectUnlockCar () || RecordData.GoldCount () < price)
			return;
		RecordData.GoldCount (RecordData.GoldCount () - price);
		RecordData.GetUnlockList () [exhibirIdx_] = 1;
		RecordData.DataChanged = true;
		GameManager.GetSingleton ().UpdateExhibirUISelection (exhibirIdx_);
	}
}
