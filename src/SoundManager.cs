/*
 * Sound playback through a fixed pool of 64 AudioSource channels on one object tagged
 * "SoundManager", kept across scene loads. GetSingleton finds that object and adds the component,
 * and Awake creates the channels. PlayClip takes the first idle channel, and its volume is then
 * driven only through SetVolume. Update follows the main camera and recomputes each channel's
 * volume every frame, from a start volume, a target volume, a start time and a duration kept per
 * channel.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	const int NUM_CHANNELS = 64;
	
	/// <summary>
	/// Tagged host object found by GetSingleton; Awake reads it, so it must be set before the
	/// component is added.
	/// </summary>
	static GameObject sGameObj;
	private AudioSource[] sources;
	private Transform cam;
	
	/// <summary>
	/// These four arrays are indexed by channel. Update writes every source's volume from them each
	/// frame, so setting an AudioSource's volume directly would be overwritten.
	/// </summary>
	private float[] oldVolume;
	private float[] newVolume;
	private float[] transitionStart;
	private float[] transitionTime;
	
	private SoundManager () {}

	//Instantiates/finds singleton
	public static SoundManager GetSingleton () {
		// The first call finds the tagged object and adds the component, which runs Awake and
		// builds the channels. Later calls return the existing component.
		if(sGameObj == null) {
			sGameObj = GameObject.FindGameObjectWithTag("SoundManager");
			return sGameObj.AddComponent(typeof(SoundManager)) as SoundManager;
		} else {
			return sGameObj.GetComponent(typeof(SoundManager)) as SoundManager;
		}
	}
	
	/// <summary>
	/// Instant change: with the start volume equal to the target, Update's interpolation holds the
	/// volume at newVol.
	/// </summary>
	public void SetVolume(int i, float newVol){
		oldVolume[i] = newVol;
		newVolume[i] = newVol;
		sources[i].volume = newVol;
	}
	
	/// <summary>
	/// Fade: if a channel is at 0.8 and SetVolume(i, 0, 2) is called at time 10, Update gives 0.4
	/// at time 11 and 0 from time 12 on.
	/// </summary>
	public void SetVolume(int i, float newVol, float time){
		oldVolume[i] = sources[i].volume;
		newVolume[i] = newVol;
		transitionStart[i] = Time.time;
		transitionTime[i] = time;
	}
	
	public void SetVolume(AudioClip c, float newVol){
		for (int i = 0; i < sources.Length; i++){
			AudioSource s = sources[i];
			if (s.clip == c){
				oldVolume[i] = newVol;
				newVolume[i] = newVol;
				s.volume = newVol;
			}
		}
	}
	
	public void SetVolume(AudioClip c, float newVol, float time){
		for (int i = 0; i < sources.Length; i++){
			AudioSource s = sources[i];
			if (s.clip == c){
				oldVolume[i] = s.volume;
				newVolume[i] = newVol;
				transitionStart[i] = Time.time;
				transitionTime[i] = time;
			}
		}
	}
	
	/// <summary>
	/// Returns the index of the first channel that is not playing, or -1 if all 64 are busy. The
	/// volume is scaled by the master volume, for example 1 × 0.5 = 0.5.
	/// </summary>
	public int PlayClip(AudioClip c, bool loop, float vol = 1) {
		for (int i = 0; i < sources.Length; i++){
			AudioSource s = sources[i];
			if (!s.isPlaying){
				s.clip = c;
				s.loop = loop;
				s.Play();
				SetVolume(i, vol * MatchSettings.MASTER_VOLUME);
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Only channels whose bit is set in mask are considered. An int shift count is taken modulo
	/// 32, so channels i and i+32 share the same mask bit.
	/// </summary>
	public int PlayClip(AudioClip c, int mask, bool loop, float vol = 1) {
		for (int i = 0; i < sources.Length; i++){
			if ((mask & 1 << i) > 0 && !sources[i].isPlaying){
				sources[i].clip = c;
				sources[i].loop = loop;
				sources[i].Play();
				SetVolume(i, vol * MatchSettings.MASTER_VOLUME);
				return i;
			}
		}
		return -1;
	}
	
	public void StopClip(AudioClip c){
		foreach (AudioSource s in sources){
			if ((s.clip == c) && s.isPlaying){
				s.Stop();
			}
		}
	}
	
	public void StopChannel(int i){
		sources[i].Stop();
	}
	
	/// <summary>
	/// Channel 15 is used for game music. With the default settings, the music plays at 0.4 × 0.5 =
	/// 0.2.
	/// </summary>
	public void ShuffleGameMusic(){
		int r = Random.Range(0, SoundLibrary.i.gameMusic.Length);
		StopChannel(15);
		PlayClip(SoundLibrary.i.gameMusic[r], 1 << 15, true, MatchSettings.MUSIC_VOLUME);
	}
	
	public void StopGameMusic(){
		StopChannel(15);
	}
	
	/// <summary>
	/// After a scene loads, non-looping clips are stopped and looping ones keep playing. The camera
	/// is looked up again because the previous one belonged to the old scene.
	/// </summary>
	void OnLevelWasLoaded(int level){
		cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		for (int i = 0; i < sources.Length; i++){
			if (!sources[i].loop){
				sources[i].Stop();
			}
		}
	}
	
	void Awake () {
		// Uses sGameObj rather than gameObject, which relies on GetSingleton having already
		// assigned it.
		DontDestroyOnLoad(sGameObj);
		sources = new AudioSource[NUM_CHANNELS];
		for (int i = 0; i < sources.Length; i++){
			sources[i] = sGameObj.AddComponent(typeof(AudioSource)) as AudioSource;
		}
		
		cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		transform.position = cam.position;
		
		oldVolume = new float[NUM_CHANNELS];
		newVolume = new float[NUM_CHANNELS];
		transitionStart = new float[NUM_CHANNELS];
		transitionTime = new float[NUM_CHANNELS];
		for (int i = 0; i < sources.Length; i++){
			oldVolume[i] = 1;
			newVolume[i] = 1;
			transitionStart[i] = 0;
			// A tiny nonzero duration keeps Update's division finite, so unset channels settle at
			// their target volume at once.
			transitionTime[i] = 0.00001f;
		}
	}
	
	void Update () {
		// Keeps the sound sources at the camera's position.
		transform.position = cam.position;
		for (int i = 0; i < sources.Length; i++){
			sources[i].volume = Mathf.Lerp(oldVolume[i], 
				newVolume[i], Mathf.Min(1, (Time.time - transitionStart[i]) / transitionTime[i]));
		}
	}
}
