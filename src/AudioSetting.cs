using UnityEngine;
using System;

/// <summary>
/// Sound button: shows the on or off icon and flips the saved sound setting.
/// </summary>
[Serializable]
public class AudioSetting : MonoBehaviour
{
	public UISprite ui_soundOn;
	public UISprite ui_soundOff;

	public void UpdateSoundIcon (bool enable)
	{
		ui_soundOn.enabled = enable;
		ui_soundOff.enabled = !enable;
	}

	/// <summary>
	/// Sets the listener volume the way RecordData.LoadRecord does.
	/// </summary>
	public void DoOneClick ()
	{
		RecordData.EnableSound (!RecordData.EnableSound ());
		AudioListener.volume = RecordData.EnableSound () ? 100 : 0;
		UpdateSoundIcon (RecordData.EnableSound ());
	}
}
