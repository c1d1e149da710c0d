/*
 * Holds the player's persistent profile (scores, game count, on/off settings kept as
 * "true"/"false" strings) and drives the background music on its own AudioSource. Awake keeps the
 * first instance alive across scene loads, reads PlayerPrefs through LoadData, and on a first run
 * fills in default settings in memory. SaveData writes everything back and runs when the app is
 * paused or quits. Music fades go through the volumeUp and volumeDown coroutines, started by
 * MusicIn, MusicOut and the delayed startMusic.
 */
using UnityEngine;
using System.Collections;

public class profiler : MonoBehaviour {

	public GameObject score;
	public GameObject scoreValue;
	public AudioClip musicClip;
	public AudioClip ambientClip;

	AudioSource AS;
	int lastScore;

	long bestScore;
	int secondBest;
	int thirdBest;

	int gamesCount;

	string share;
	string fb_share;
	string tw_share;

	bool gamePlayed;

	string bloom;
	string unlocked;
	string scoreCleared;
	public string AppTurboUnlock;

	string firstGame = "true";
	string newHighScore;

	string sound;
	string music;
	string voice;

	/// <summary>
	/// Static, so it is shared by every instance: only the first profiler that wakes calls
	/// DontDestroyOnLoad, and any later one has its GameObject destroyed.
	/// </summary>
	static bool created = false;


	public int LastScore {
		get {
			return this.lastScore;
		}
		set {
			this.lastScore = value;
		}
	}

	public long BestScore {
		get {
			return this.bestScore;
		}
		set {
			this.bestScore = value;
		}
	}

	public int GamesCount {
		get {
			return this.gamesCount;
		}
		set {
			this.gamesCount = value;
		}
	}

	public int SecondBest {
		get {
			return this.secondBest;
		}
		set {
			this.secondBest = value;
		}
	}

	public int ThirdBest {
		get {
			return this.thirdBest;
		}
		set {
			this.thirdBest = value;
		}
	}

	public string Sound {
		get {
			return this.sound;
		}
		set {
			this.sound = value;
		}
	}

	public string Music {
		get {
			return this.music;
		}
		set {
			this.music = value;
		}
	}

	public string Voice {
		get {
			return this.voice;
		}
		set {
			this.voice = value;
		}
	}

	public string TW_share {
		get {
			return this.tw_share;
		}
		set {
			this.tw_share = value;
		}
	}

	public string FB_share {
		get {
			return this.fb_share;
		}
		set {
			this.fb_share = value;
		}
	}

	public string Unlocked {
		get {
			return this.unlocked;
		}
		set {
			this.unlocked = value;
		}
	}

	public string FirstGame {
		get {
			return this.firstGame;
		}
		set {
			this.firstGame = value;
		}
	}

	public bool GamePlayed {
		get {
			return this.gamePlayed;
		}
		set {
			this.gamePlayed = value;
		}
	}

	public string Share {
		get {
			return this.share;
		}
		set {
			this.share = value;
		}
	}

	public string Bloom {
		get {
			return this.bloom;
		}
		set {
			this.bloom = value;
		}
	}

	public string NewHighScore {
		get {
			return this.newHighScore;
		}
		set {
			this.newHighScore = value;
		}
	}

	public string ScoreCleared {
		get {
			return this.scoreCleared;
		}
		set {
			this.scoreCleared = value;
		}
	}


	void Awake() {

		if(!created) {
			DontDestroyOnLoad(this);
			created = true;
		} else {
			Destroy (this.gameObject);
		}

		// Runs before the first-game check below, because that check reads the firstGame value
		// loaded here.
		LoadData();

		AS = this.gameObject.GetComponent<AudioSource>();
		// Only the Main and Results scenes start music from Awake, at half volume, one second
		// after load.
		if(Application.loadedLevelName == "Main" || Application.loadedLevelName == "Results") {

			AS.volume = 0.5f;

			if(AS.mute) {
				AS.mute = false;
			}

			StartCoroutine("startMusic");
		}
		
		// PlayerPrefs.GetString returns an empty string for a missing key, so on a fresh install
		// firstGame is "" and these defaults apply. They are only written to PlayerPrefs when
		// SaveData later runs.
		if(firstGame != "false") {
			LastScore = 0;

			sound = "true";
			music = "true";
			voice = "true";
			bloom = "true";
			
			firstGame = "true";

			FB_share = "false";
			TW_share = "false";
			unlocked = "false";
			scoreCleared = "false";
			AppTurboUnlock = "false";
		}
	}

	public void LoadData () {

		// The int read widens into the long BestScore. SaveData casts it back to int.
		BestScore = PlayerPrefs.GetInt("BestScore");
		SecondBest = PlayerPrefs.GetInt("SecondBest");
		ThirdBest = PlayerPrefs.GetInt("ThirdBest");
		LastScore = PlayerPrefs.GetInt("LastScore");
		GamesCount = PlayerPrefs.GetInt("GamesCount");

		sound = PlayerPrefs.GetString("Sound");
		music = PlayerPrefs.GetString("Music");
		voice = PlayerPrefs.GetString("Voice");
		bloom = PlayerPrefs.GetString("Bloom");
		firstGame = PlayerPrefs.GetString("FirstGame");
		newHighScore = PlayerPrefs.GetString("NewHighScore");

		FB_share = PlayerPrefs.GetString("FBShare");
		TW_share = PlayerPrefs.GetString("TWShare");
		unlocked = PlayerPrefs.GetString("Unlocked");
		scoreCleared = PlayerPrefs.GetString("ScoreCleared");
		AppTurboUnlock = PlayerPrefs.GetString("AppTurboUnlock");

		// gamePlayed is not loaded from PlayerPrefs. It only changes through the GamePlayed
		// property, so the last score is shown only after another script sets it, and only in the
		// Main scene.
		if(gamePlayed) {

			if(Application.loadedLevelName == "Main") {

				scoreValue.GetComponent<menuitem>().Enabled = true;
				score.GetComponent<menuitem>().Enabled = true;

				scoreValue.GetComponent<TextMesh>().text = LastScore.ToString();
				scoreValue.GetComponent<menuitem>().FadeIn(1);
				score.GetComponent<menuitem>().FadeIn(1);
			}
		}

		// Only the exact string "true" unmutes. An empty or any other stored value mutes the
		// music.
		if(music == "true") {
			this.gameObject.GetComponent<AudioSource>().mute = false;
		} else {
			this.gameObject.GetComponent<AudioSource>().mute = true;
		}

		Debug.Log ("Profile " + AppTurboUnlock);
		Debug.Log("Loaded Data");
	}

	/// <summary>
	/// Called from OnApplicationPause(true) and OnApplicationQuit. PlayerPrefs.Save at the end
	/// flushes the values to disk.
	/// </summary>
	public void SaveData () {

		PlayerPrefs.SetString("FirstGame", firstGame);
		PlayerPrefs.SetInt("BestScore", (int)BestScore);
		PlayerPrefs.SetInt("SecondBest", SecondBest);
		PlayerPrefs.SetInt("ThirdBest", ThirdBest);
		PlayerPrefs.SetInt("LastScore", LastScore);
		PlayerPrefs.SetInt("GamesCount", GamesCount);

		PlayerPrefs.SetString("Sound", sound);
		PlayerPrefs.SetString("Music", music);
		PlayerPrefs.SetString("Voice", voice);
		PlayerPrefs.SetString("Bloom", bloom);
		PlayerPrefs.SetString("NewHighScore", NewHighScore);

		PlayerPrefs.SetString("FBShare", FB_share);
		PlayerPrefs.SetString("TWShare", TW_share);
		PlayerPrefs.SetString("Unlocked", unlocked);
		PlayerPrefs.SetString("ScoreCleared", scoreCleared);
		PlayerPrefs.SetString("AppTurboUnlock", AppTurboUnlock);

		Debug.Log ("Profile " + AppTurboUnlock);
		Debug.Log("Saving Data");

		PlayerPrefs.Save();
	}

	public void UpdateAudio() {
		if(music == "true") {
			this.gameObject.GetComponent<AudioSource>().mute = false;
			this.gameObject.GetComponent<AudioSource>().volume = 0.5f;
			// Playback is restarted wherever the clip is stopped.
			if(!this.gameObject.GetComponent<AudioSource>().isPlaying) {
				this.gameObject.GetComponent<AudioSource>().Play ();
			}
		} else {
			// Any value other than "true" is stored back as "false", so the setting ends up as one
			// of the two expected strings.
			this.gameObject.GetComponent<AudioSource>().mute = true;
			music = "false";
		}
	}

	void OnApplicationPause (bool status) {
		if(status) {
			SaveData();
		}
	}

	public void SetInGameMusic() {
		// Only swaps the clip, and only in the Gameplay scene. It does not start or restart
		// playback.
		if(Application.loadedLevelName == "Gameplay") {
			this.gameObject.GetComponent<AudioSource>().clip = musicClip;
		}
	}

	/// <summary>
	/// Swaps the clip and then fades it in through MusicIn, which does nothing if music is off.
	/// </summary>
	public void SetAmbientMusic() {
		this.gameObject.GetComponent<AudioSource>().clip = ambientClip;
		MusicIn ();
	}

	public void MusicIn() {
		if(music == "true") {
			this.gameObject.GetComponent<AudioSource>().mute = false;
			if(!AS.isPlaying) {
				AS.Play ();
			}
			StartCoroutine("volumeUp");
		}
	}

	public void MusicOut() {
		StartCoroutine("volumeDown");
	}

	/// <summary>
	/// The target volume is the current volume, replaced by 1 in Gameplay or 0.5 in Results. The
	/// volume then ramps from 0 over about one second. For example, in Main after Awake set 0.5, a
	/// frame with t = 0.4 sets 0.2. The loop exits once t reaches 1, so the last value written is
	/// the lerp at the final t below 1.
	/// </summary>
	IEnumerator volumeUp() {

		AudioSource source = this.gameObject.GetComponent<AudioSource>();
		float value = source.volume;

		if(Application.loadedLevelName == "Gameplay") {
			value = 1;
		}

		if(Application.loadedLevelName == "Results") {
			value = 0.5f;
		}

		// AS and source refer to the same component on this GameObject, so this sets the ramp's
		// starting point to 0.
		AS.volume = 0;

		float t = 0;
		while (t < 1f) {
			source.volume = Mathf.Lerp(0, value, t);
			yield return null;
			t += Time.deltaTime / 1f;
		}
	}
	
	/// <summary>
	/// Fades from whatever volume is current down toward 0 over about one second. The clip keeps
	/// playing and is not muted.
	/// </summary>
	IEnumerator volumeDown() {
		
		AudioSource source = this.gameObject.GetComponent<AudioSource>();
		float value = source.volume;
		
		float t = 0;
		while (t < 1f) {
			source.volume = Mathf.Lerp(value, 0, t);
			yield return null;
			t += Time.deltaTime / 1f;
		}
	}

	/// <summary>
	/// The one-second wait happens before MusicIn unmutes and fades in.
	/// </summary>
	IEnumerator startMusic() {
		yield return new WaitForSeconds(1);
		MusicIn();
	}

	void OnApplicationQuit() {
		SaveData();
	}
}
