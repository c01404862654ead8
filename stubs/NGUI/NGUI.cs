// Small working replacement for the NGUI library (UILabel, UISprite, UISlicedSprite, UIPanel, TweenPosition,
// ActiveAnimation, AnimationOrTween.Direction): only the members the game calls, written from its callers.
// Nothing is drawn: a widget is shown while it is enabled, its object active and every panel above it enabled.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISlicedSprite : UISprite
{
}

/// clipRange is (centre x, centre y, width, height) of the panel's clipping.
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// Moves its object's localPosition from where it was to the target over the duration, frame by frame.
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	float factor;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.factor = 0f;
		tween.enabled = true;
		return tween;
	}

	/// Starts the tween over from its beginning, without moving the object.
	public void Reset()
	{
		factor = 0f;
	}

	void Update()
	{
		factor = duration > 0f ? factor + Time.deltaTime / duration : 1f;
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor >= 1f)
			enabled = false;
	}
}

public static class ActiveAnimation
{
	public static void Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		anim.Play();
	}
}

namespace AnimationOrTween
{
	public enum Direction
	{
		Forward = 1
	}
}
