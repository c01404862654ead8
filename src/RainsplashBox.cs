/*
 * Sets up a rain splash area under a RainsplashManager parent: at start it resets its local
 * rotation, takes its mesh and area size from the manager, and turns itself off. After that it is
 * enabled only while its renderer is visible. In the editor it outlines the manager's area.
 */
using UnityEngine;

[System.Serializable]
public class RainsplashBox : MonoBehaviour {
	MeshFilter mf;
	Bounds bounds;
	
	RainsplashManager manager;
	
	public virtual void Start () {
		transform.localRotation = Quaternion.identity;
		manager = transform.parent.GetComponent<RainsplashManager>();
		bounds = new Bounds(new Vector3 (transform.position.x, 0, transform.position.z), new Vector3 (manager.areaSize, Mathf.Max(manager.areaSize,manager.areaHeight), manager.areaSize));
		mf = GetComponent<MeshFilter>();
		mf.sharedMesh = manager.GetPreGennedMesh();
		// Stays disabled until the renderer first becomes visible, so an off-screen box does no
		// per-frame work.
		enabled = false;
	}
	
	public virtual void OnBecameVisible () {
		enabled = true;
	}
	
	public virtual void OnBecameInvisible () {
		enabled = false;
	}
	
	public virtual void OnDrawGizmos () {
		if (transform.parent) {
			manager = transform.parent.GetComponent<RainsplashManager>();
			Gizmos.color = new Color(0.5f,0.5f,0.65f,0.5f);
			// The cube is lifted by half the area height so its base sits at the box's position.
			if(manager) Gizmos.DrawWireCube (transform.position+transform.up*manager.areaHeight*0.5f, new Vector3(manager.areaSize, manager.areaHeight, manager.areaSize));	
		}
	}
}
