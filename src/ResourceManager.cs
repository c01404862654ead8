/*
 * Holds Inspector-assigned references to the world object, road grounds and textures, road
 * hazards, tyre mark effects, traffic and racing car prefabs with their textures, car materials,
 * shadow textures and trees, and hands them out through getters. Some getters fall back to the
 * first element when the index is past the end; others index the array directly.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ResourceManager : MonoBehaviour {
	
	public GameObject worldObject_;
	
	public GameObject[] roadGrounds_;
	public UnityEngine.Texture[] roadTextures_;
	
	public GameObject roadHole_;
	public GameObject roadObstruct_;
	public GameObject carSkidmarks_;
	public GameObject carWheelFiremarks_;

	public GameObject[] roadCars_;
	public UnityEngine.Texture[] roadCarTexs;
	
	public GameObject[] racingCars_;
	public UnityEngine.Texture[] racingCarTexs;

	public Material[] racingCarMats;
	public UnityEngine.Texture[] racingCarShadowTex;
	
	public TreeObject[] roadTrees;

	public virtual GameObject GetWorldObject(){
		return this.worldObject_;
	}

	public virtual GameObject GetRoadGround(int idx){
		return this.roadGrounds_[idx];
	}

	public virtual UnityEngine.Texture GetRoadTexture(int idx){
		return this.roadTextures_[idx];
	}

	public virtual GameObject GetRoadHole(){
		return this.roadHole_;
	}

	public virtual GameObject GetRoadObstruct(){
		return this.roadObstruct_;
	}

	public virtual GameObject GetCarSkidmarks(){
		return this.carSkidmarks_;
	}

	public virtual GameObject GetCarWheelFiremarks(){
		return this.carWheelFiremarks_;
	}
	
	public virtual GameObject GetRoadCar(int idx){
		// An index at or past Length returns element 0; for example, with three road cars,
		// GetRoadCar(5) returns roadCars_[0]. A negative index is not caught.
		return (idx < roadCars_.Length) ? roadCars_[idx] : roadCars_[0];
	}
	
	public virtual UnityEngine.Texture GetRoadCarTex(int idx){
		return (idx < roadCarTexs.Length) ? roadCarTexs[idx] : roadCarTexs[0];
	}

	public virtual GameObject GetRacingCar(int modelIdx){
		return (modelIdx < racingCars_.Length) ? racingCars_[modelIdx] : racingCars_[0];
	}
	public virtual UnityEngine.Texture GetRacingCarTex(int texIdx){
		return (texIdx < racingCarTexs.Length) ? racingCarTexs[texIdx] : racingCarTexs[0];
	}
	
	/// <summary>
	/// Material 0 is used for the exhibition car; GetCarRacingMat uses index 1.
	/// </summary>
	public virtual Material GetCarExhibirMat(){
		return GetRacingCarMat(0);
	}
	public virtual Material GetCarRacingMat(){
		return GetRacingCarMat(1);
	}
	public virtual Material GetRacingCarMat(int index){
		// Unlike the car getters, this returns null rather than element 0 when the index is past
		// the end.
		return (index < this.racingCarMats.Length) ? racingCarMats[index] : null;
	}

	public virtual UnityEngine.Texture GetShadowTex(int index){
		// Indexes directly, so an out-of-range index throws IndexOutOfRangeException.
		return this.racingCarShadowTex[index];
	}

	public virtual TreeObject GetRoadTree(int index){
		return this.roadTrees[index];
	}
}
