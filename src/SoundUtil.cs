/*
 * Keeps one AudioSource per registered clip on a single object that persists across scene loads
 * and is created the first time instance is read. The class plays, stops, fades and chains these
 * sounds by clip name or by registration order. Each play or stop raises the entry's serial. The
 * FadeOut and Change coroutines record the serial when they start and give up once it has moved,
 * so any later play or stop cancels them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registry and player of the game's 2D sounds, looked up by clip name or by registration index.
/// A volume, pitch or start time below 0 leaves the source's current value.
/// </summary>
public class SoundUtil : MonoBehaviour {

	static SoundUtil _instance;
	public static SoundUtil instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject("SoundUtil");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundUtil>();
			}
			return _instance;
		}
	}

	List<SoundUtilData2D> list2D = new List<SoundUtilData2D>();

	void Awake() {
		// A SoundUtil placed in a scene becomes the shared one only if none exists yet.
		if (_instance == null) _instance = this;
	}

	public AudioClip[] clips2D {
		get { return list2D.ConvertAll(d => d.clip).ToArray(); }
	}

	public bool CheckSoundList2D(string name) { return list2D.Exists(d => d.name == name); }

	public void SetAudioClip2D(AudioClip clip) {
		SoundUtilData2D data = new SoundUtilData2D();
		// Each clip gets its own AudioSource, so different sounds can overlap. Registering one
		// clip twice gives two entries, and Find returns the first of them.
		data.Init(gameObject.AddComponent<AudioSource>(), clip);
		list2D.Add(data);
	}

	SoundUtilData2D Find(string name) {
		SoundUtilData2D data = list2D.Find(d => d.name == name);
		if (data == null) Debug.Log("SoundUtil: no sound " + name);
		return data;
	}

	/// <summary>
	/// An index out of range gives null, and the play, stop or one-shot then does nothing.
	/// </summary>
	SoundUtilData2D At(int index) { return (index >= 0 && index < list2D.Count) ? list2D[index] : null; }

	public void Play2D(int index) { Play(At(index), -1f, -1f, -1f); }
	public void Play2D(string name, float volume, float pitch, float time) { Play(Find(name), volume, pitch, time); }

	void Play(SoundUtilData data, float volume, float pitch, float time) {
		if (data == null) return;
		data.serial++;
		Set(data, volume, pitch);
		// A start time below 0 plays from 0 s.
		data.source.time = time >= 0f ? time : 0f;
		data.source.Play();
	}

	void Set(SoundUtilData data, float volume, float pitch) {
		if (volume >= 0f) data.source.volume = volume;
		if (pitch >= 0f) data.source.pitch = pitch;
	}

	public void PlayOnShot(string name, float volume = -1f, float pitch = -1f, float time = -1f) { PlayOnShot2D(name, volume, pitch, time); }
	public void PlayOnShot2D(int index, float volume, float pitch, float time) { OneShot(At(index), volume, pitch); }
	public void PlayOnShot2D(string name, float volume, float pitch, float time) { OneShot(Find(name), volume, pitch); }

	void OneShot(SoundUtilData data, float volume, float pitch) {
		if (data == null) return;
		if (pitch >= 0f) data.source.pitch = pitch;
		// A one-shot does not raise serial, so it does not cancel a running fade or change. A
		// volume below 0 plays at scale 1.
		data.source.PlayOneShot(data.clip, volume >= 0f ? volume : 1f);
	}

	public void SetStop(string name) { Stop(Find(name)); }

	/// <summary>Stops every sound except the one named (an empty name stops all).</summary>
	public void SetStopAll(string except) {
		// With a non-empty name, every entry with a different clip name is stopped, and all
		// entries with that name are spared.
		foreach (SoundUtilData2D data in list2D) if (data.name != except || string.IsNullOrEmpty(except)) Stop(data);
	}

	void Stop(SoundUtilData data) {
		if (data == null) return;
		data.serial++;
		data.source.Stop();
	}

	public void SetLoop(string name, bool loop) {
		SoundUtilData data = Find(name);
		if (data != null) data.source.loop = loop;
	}

	public void SetLEndTime(string name, float time) {
		SoundUtilData data = Find(name);
		if (data != null) data.endTime = time;
	}

	public void SetFadeOut2D(string name, float time) {
		SoundUtilData data = Find(name);
		if (data != null && data.source.isPlaying) StartCoroutine(FadeOut(data, time));
	}

	IEnumerator FadeOut(SoundUtilData data, float time) {
		int serial = data.serial;
		float start = data.source.volume;
		// Volume falls linearly: with time 2 and a start volume of 0.8, it is 0.4 at t = 1. A time
		// of 0 or less skips the loop and stops at once.
		for (float t = 0f; t < time; t += Time.deltaTime) {
			if (data.serial != serial) yield break;
			data.source.volume = start * (1f - t / time);
			yield return null;
		}
		if (data.serial != serial) yield break;
		Stop(data);
		// The volume is put back after the stop, so the next play is not silent.
		data.source.volume = start;
	}

	/// <summary>Plays first, and when it ends (its end time or clip length) plays next.</summary>
	public void PlayChangeSound(string first, string next, float volume1, float pitch1, float time1, float volume2, float pitch2, float time2) {
		SoundUtilData a = Find(first), b = Find(next);
		// If first is not registered, next plays at once.
		if (a == null) { Play(b, volume2, pitch2, time2); return; }
		Play(a, volume1, pitch1, time1);
		StartCoroutine(Change(a, b, volume2, pitch2, time2));
	}

	IEnumerator Change(SoundUtilData a, SoundUtilData b, float volume, float pitch, float time) {
		int serial = a.serial;
		// The remaining play time is the end time, or the clip length, minus the current position:
		// a 3 s clip started at 1 s leaves 2 s. Dividing by pitch 2 waits 1 s. The 0.01 floor
		// keeps a pitch of 0 from dividing by zero.
		float length = (a.endTime >= 0f ? a.endTime : (a.clip != null ? a.clip.length : 0f)) - a.source.time;
		yield return new WaitForSeconds(length / Mathf.Max(a.source.pitch, 0.01f));
		// If first was played or stopped again during the wait, next is not started.
		if (a.serial != serial) yield break;
		Stop(a);
		Play(b, volume, pitch, time);
	}
}
