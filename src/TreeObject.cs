using UnityEngine;

/// <summary>
/// A roadside tree that ResourceManager holds.
/// </summary>
[System.Serializable]
public class TreeObject : MonoBehaviour {
}
