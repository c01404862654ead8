using UnityEngine;

/// <summary>
/// Owns the area of the rain splashes and the one mesh that every RainsplashBox under it shows.
/// </summary>
[System.Serializable]
public class RainsplashManager : MonoBehaviour {
	public float areaSize = 10f;
	public float areaHeight = 4f;
	public int splashCount = 50;
	public float splashSize = 0.1f;

	Mesh preGennedMesh;

	/// <summary>
	/// Built on the first call: one small flat quad per splash at a random point of the area.
	/// </summary>
	public virtual Mesh GetPreGennedMesh () {
		if (preGennedMesh)
			return preGennedMesh;
		Vector3[] vertices = new Vector3[splashCount * 4];
		int[] triangles = new int[splashCount * 6];
		for (int i = 0; i < splashCount; i++) {
			Vector3 pos = new Vector3 (Random.Range (-areaSize, areaSize) * 0.5f, 0, Random.Range (-areaSize, areaSize) * 0.5f);
			vertices [i * 4] = pos + new Vector3 (-splashSize, 0, -splashSize);
			vertices [i * 4 + 1] = pos + new Vector3 (-splashSize, 0, splashSize);
			vertices [i * 4 + 2] = pos + new Vector3 (splashSize, 0, splashSize);
			vertices [i * 4 + 3] = pos + new Vector3 (splashSize, 0, -splashSize);
			int[] quad = new int[] {0, 1, 2, 0, 2, 3};
			for (int j = 0; j < 6; j++)
				triangles [i * 6 + j] = i * 4 + quad [j];
		}
		preGennedMesh = new Mesh ();
		preGennedMesh.vertices = vertices;
		preGennedMesh.triangles = triangles;
		return preGennedMesh;
	}
}
