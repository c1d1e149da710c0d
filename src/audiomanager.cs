/*
 * Plays sound effects at once on the first AudioSource and queues voice lines for the second,
 * which the newQueue coroutine started in Start plays one at a time. The on/off settings are
 * strings compared with "true"; they are read from and written to the profiler component.
 * PlaySound checks the profile's Sound flag, except for "go" and "gameover", which check Voice
 * instead. PlayVoice only adds to the queue. The coroutine plays the clip at the head of the queue
 * and removes it when that clip's length has passed, and during game over it discards queued clips
 * without playing them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class audiomanager : MonoBehaviour {
	public profiler Profile;

	private string musicEnabled;
	private string soundEnabled;
	private string voiceEnabled;

	private float waitDelay;
	private bool playing;
	private bool created;
	private gamemanager GM;
	public bool NHS;
	
	private List<AudioClip> audioQueue;
	
	private AudioSource AS;
	private AudioSource ASVoice;
	
	public AudioClip Go;
	public AudioClip Select;
	public AudioClip Combo;
	public AudioClip Nuke;
	public AudioClip Explosion;
	public AudioClip EndGame;
	public AudioClip Gravity;
	public AudioClip Shock;
	public AudioClip Storm;
	public AudioClip GameOver;
	public AudioClip Great;
	public AudioClip Amazing;
	public AudioClip Excelent;
	public AudioClip HighScore;
	public AudioClip NewHighScore;
	public AudioClip Cancel;
	public AudioClip Click;
	public AudioClip Tutorial;

	private float soundVolume = 1.0f;
	private float musicVolume = 1.0f;

	public string MusicEnabled {
		get {return musicEnabled;}
		set {musicEnabled = value;}
	}
	public string SoundEnabled {
		get {return soundEnabled;}
		set {soundEnabled = value;}
	}
	public string VoiceEnabled {
		get {return voiceEnabled;}
		set {voiceEnabled = value;}
	}

	void Awake(){
		audioQueue = new List<AudioClip>();
		Profile = FindObjectOfType<profiler>();
		// The first AudioSource on this object carries the one-shot effects and the second carries
		// the voice lines, so the object needs at least two.
		AS = GetComponents<AudioSource> () [0];
		ASVoice = GetComponents<AudioSource> ()[1];
		// UpdateVolume reads from Profile, so it must come after Profile is found.
		UpdateVolume ();

		if(!created){
			DontDestroyOnLoad(this);
			created = true;
		}
		else{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		GM = FindObjectOfType<gamemanager>();
		if (Application.loadedLevelName == "Results" && NHS) {
			PlaySound ("newhighscore");
		}
		// Only a scene with a gamemanager has a round to reset.
		if(GM)
			GM.IsGameOver = false;
		// Replaces the queue built in Awake, so any clip added between Awake and Start is
		// discarded.
		audioQueue = new List<AudioClip> ();
		StartCoroutine ("newQueue");
	}

	public bool Muted(){
		return AS.mute;
	}

	// Update is called once per frame
	void Update () {

	}

	public void UpdateVolume(){
		musicEnabled = Profile.Music;
		soundEnabled = Profile.Sound;
		voiceEnabled = Profile.Voice;
	}

	/// <summary>
	/// Only SetMusic also calls Profile.UpdateAudio; SetSound and SetVoice just store the value.
	/// </summary>
	public void SetMusic(string value){
		Profile.Music = value;
		musicEnabled = value;
		Profile.UpdateAudio ();
	}

	public void SetSound(string value){
		Profile.Sound = value;
		soundEnabled = value;
	}

	public void SetVoice(string value){
		Profile.Voice = value;
		voiceEnabled = value;
	}

	public void PlaySound(string type){
		// Other types play only when Sound is exactly "true". An unrecognised type matches no case
		// and plays nothing.
		if (Profile.Sound == "true" || type == "go" || type == "gameover") {
			switch (type) {
			case "go":
				if(Profile.Voice == "true")
					AS.PlayOneShot(Go, soundVolume/2);
				break;
			case "select":
				AS.PlayOneShot(Select, soundVolume);
				break;
			case "combo":
				// Volumes are fractions of soundVolume: half for most cues, full for select and
				// explosion, a fifth for shock (1.0 gives 0.2).
				AS.PlayOneShot(Combo, soundVolume/2);
				break;
			case "shock":
				AS.PlayOneShot(Shock, soundVolume/5);
				break;
			case "gameover":
				if(Profile.Voice == "true")
					AS.PlayOneShot(GameOver, soundVolume);
				break;
			case "explosion":
				AS.PlayOneShot(Explosion, soundVolume);
				break;
			case "endgame":
				AS.PlayOneShot(EndGame, soundVolume/2);
				break;
			case "cancel":
				AS.PlayOneShot(Cancel, soundVolume/2);
				break;
			case "click":
				AS.PlayOneShot(Click, soundVolume/2);
				break;
			}
		}
	}

	public void PlayVoice(string type){
		if (Profile.Voice == "true") {
			switch(type){
			case "nuke":
				// Nothing is added when Voice is not exactly "true" or the type is unrecognised.
				audioQueue.Add(Nuke);
				break;
			case "gravity":
				audioQueue.Add(Gravity);
				break;
			case "storm":
				audioQueue.Add(Storm);
				break;
			case "highscore":
				audioQueue.Add(HighScore);
				break;
			case "great":
				audioQueue.Add(Great);
				break;
			case "amazing":
				audioQueue.Add(Amazing);
				break;
			case "excelent":
				audioQueue.Add(Excelent);
				break;
			case "newhighscore":
				audioQueue.Add(NewHighScore);
				break;
			case "tutorial":
				audioQueue.Add(Tutorial);
				break;
			}
		}
	}

	private IEnumerator newQueue(){
		while (true) {
			if(audioQueue.Count > 0){
				ASVoice.clip = audioQueue[0];

				// A Nuke line first waits the length of the Explosion clip, unless a storm is
				// active; in that case it clears GM.StormActive and goes on without waiting.
				if(ASVoice.clip == Nuke && !GM.StormActive){
					yield return new WaitForSeconds(Explosion.length);
				}
				else if(ASVoice.clip == Nuke && GM.StormActive){
					GM.StormActive = false;
				}

				if(GM.IsGameOver){
					if(ASVoice.clip != GameOver && ASVoice.clip != EndGame){
						// During game over, a head clip other than GameOver or EndGame is dropped
						// unplayed, at most one per frame.
						audioQueue.RemoveAt(0);
						yield return null;
					}
				}
				else{
					ASVoice.Play();
					// The head is removed only after its full length, so later clips wait their
					// turn. For example, two 1.5 s clips end 3 s after the first one starts.
					yield return new WaitForSeconds(audioQueue[0].length);
					audioQueue.RemoveAt(0);
				}
			}
			// Yielding on every pass keeps the endless loop from holding up a frame while the
			// queue is empty.
			yield return null;
		}
	}

	private IEnumerator PlayQueue(AudioClip clip){
		waitDelay += ASVoice.clip.length;
		yield return new WaitForSeconds (waitDelay);
		ASVoice.clip = clip;
		ASVoice.Play ();
	}
}
