// Stand-in for the Unity engine's built-in components and assets (Camera, AudioSource, AudioListener,
// Animation, Mesh, MeshFilter, Gizmos, Texture, Material): only the members the game calls. Nothing is
// rendered or heard: sources keep their play state and time, and Gizmos draws nothing.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// The first enabled camera on an active object.
		public static Camera main
		{
			get { return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled); }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// Seconds played since the last Stop; a paused source keeps it.
		public float time { get; internal set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// Has no clips here: Play starts nothing.
	public class Animation : Behaviour
	{
		public void Play()
		{
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
