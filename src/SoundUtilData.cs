using UnityEngine;

/// <summary>
/// One registered sound: its clip and the AudioSource that plays it. SetData sets the source up
/// for 2D or 3D playback.
/// </summary>
public class SoundUtilData {

	protected AudioSource _source;
	protected AudioClip _clip;

	/// <summary>Seconds after which the sound counts as ended for PlayChangeSound; below 0 the clip length.</summary>
	public float endTime = -1f;
	/// <summary>Raised on every play or stop, so a fade or change started earlier can tell it is stale.</summary>
	public int serial;

	public AudioSource source { get { return _source; } }
	public AudioClip clip { get { return _clip; } }
	public string name { get { return _clip != null ? _clip.name : string.Empty; } }

	public void Init(AudioSource source, AudioClip clip) {
		_source = source;
		_clip = clip;
		_source.clip = clip;
		_source.playOnAwake = false;
		SetData();
	}

	/// <summary>Sets the source up for its kind of playback.</summary>
	protected virtual void SetData() {
	}
}
