/*
 * Builds each scene from code and hands every behaviour the references it needs. Menu serves both
 * Main and Results. On Main it creates the profiler, gamecenter, ad and audio objects. On Results
 * it finds an existing profiler instead, so reading its LastScore fails if none exists. Gameplay
 * lays out the well's colliders and the buttons around it, then builds the prefabs that
 * gamemanager, particlemanager and the stones copy, marking each through Host.MarkPrefab once its
 * children and components are in place.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The scene builders: the objects and the inspector wiring of Main, Results and Gameplay, with
/// blank sprites and clips named after what they stand for. World units: the well is 11 wide,
/// its floor top at y = -9.1, the spawn height y = 13.
/// </summary>
static class Scenes {

	/// <summary>
	/// Position is set in world space, so a child still lands at (x, y) whatever its parent's
	/// position.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, GameObject parent = null) {
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// The sprite carries no image; its name is what Game.Show prints for the object.
	/// </summary>
	static Sprite Art (string name) {
		return new Sprite { name = name };
	}

	static GameObject Spr (string name, float x, float y, string sprite, GameObject parent = null) {
		var g = Make(name, x, y, parent);
		g.AddComponent<SpriteRenderer>().sprite = Art(sprite);
		return g;
	}

	static GameObject Txt (string name, float x, float y, string text, GameObject parent = null, string tag = null) {
		var g = Make(name, x, y, parent);
		g.AddComponent<TextMesh>().text = text;
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>A tappable item: a box collider and the given behaviour.</summary>
	static T Btn<T> (GameObject g, float w = 1.4f, float h = 1.4f) where T : Component {
		// The box is centred on the object and measured in world units.
		g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return g.AddComponent<T>();
	}

	static GameObject Box (string name, float x, float y, float w, float h) {
		var g = Make(name, x, y);
		g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return g;
	}

	static GameObject Particles (string name) {
		var g = Make(name);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	/// <summary>Every AudioClip field of c gets a one-second blank clip named after the field.</summary>
	static void Clips (Component c) {
		// GetFields with no binding flags returns public fields only, so a non-public AudioClip
		// field stays unset; the clip is 44100 samples at 44100 Hz on one channel, not streamed.
		foreach (var f in c.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			f.SetValue(c, AudioClip.Create(f.Name, 44100, 1, 44100, false));
		}
	}

	static void Cam () {
		var g = Make("Main Camera");
		// Tagged MainCamera so Camera.main finds it; CameraHandler reads a profiler's Bloom
		// setting in Start, so a profiler must exist by then.
		g.tag = "MainCamera";
		g.AddComponent<Camera>();
		g.AddComponent<Bloom>();
		g.AddComponent<CameraHandler>();
	}

	static audiomanager Audio () {
		var g = Make("audiomanager");
		// Both AudioSources are added before audiomanager, so they already exist when it is added,
		// while its clips are only filled afterwards by Clips.
		g.AddComponent<AudioSource>();
		g.AddComponent<AudioSource>();
		var a = g.AddComponent<audiomanager>();
		Clips(a);
		return a;
	}

	static GameObject Dim (string name) {
		var g = Spr(name, 25, 0, "dim");
		g.AddComponent<dim>();
		return g;
	}

	/// <summary>Main (the kept objects made here) or Results (the kept ones looked up).</summary>
	public static void Menu (bool results) {
		Cam();
		var device = Make("devices").AddComponent<devices>();
		profiler profile;
		if (results) {
			// Results finds the profiler instead of making one; if none exists, profile is null
			// and reading LastScore below fails.
			profile = Object.FindObjectOfType<profiler>();
		} else {
			var p = Make("profiler");
			p.AddComponent<AudioSource>().loop = true;
			profile = p.AddComponent<profiler>();
			Clips(profile);
			// Clips must run before this line, or the looping source would get a null ambientClip.
			p.GetComponent<AudioSource>().clip = profile.ambientClip;
			Make("gamecenter").AddComponent<gamecenter>().profile = profile;
			var a = Make("ADManager");
			var ads = a.AddComponent<ADManager>();
			ads.CHB = a.AddComponent<ChartBoost>();
			ads.ADM = a.AddComponent<GoogleAdMob>();
			ads.profile = profile;
			a.AddComponent<ADCManager>();
			Audio();
		}
		var dimmer = Dim("Dim");
		var menu = Make("mainmenu").AddComponent<mainmenu>();
		menu.Profile = profile;
		// Looked up in both cases, so on Results it picks up whatever gamecenter already exists,
		// or null when there is none.
		menu.GC = Object.FindObjectOfType<gamecenter>();

		var settings = Make("settingsMenu");
		settings.AddComponent<pauseMenu>();
		Color off = new Color(0.5f, 0.5f, 0.5f);
		// Makes an on/off pair of grey tappable labels under settings: row("MON", "MOFF", 3.5f)
		// puts MON at (-2, 3.5) and MOFF at (2, 3.5), each with a 3 by 1 box; ToArray creates them
		// once, where a bare Select would make new ones on every enumeration.
		System.Func<string, string, float, GameObject[]> row = (on, no, y) => new[] { on, no }.Select((n, i) => {
			var b = Txt(n, i == 0 ? -2 : 2, y, n, settings);
			b.GetComponent<TextMesh>().color = off;
			b.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
			return b;
		}).ToArray();
		var music = settings.AddComponent<MusicSettings>();
		music.button = row("MON", "MOFF", 3.5f);
		music.OffColor = off;
		var sound = settings.AddComponent<SoundSettings>();
		sound.button = row("FXON", "FXOFF", 2);
		sound.OffColor = off;
		var voice = settings.AddComponent<VoiceSettings>();
		voice.button = row("VON", "VOFF", 0.5f);
		voice.OffColor = off;
		var bloom = settings.AddComponent<BloomSettings>();
		bloom.button = row("BON", "BOFF", -1);
		bloom.OffColor = off;
		Btn<resume>(Txt("back", 0, -3, "BACK", settings), 3, 1).pauseMenu = settings;
		// Marked only after its rows and back button are added, so the marked object holds the
		// whole menu.
		Host.MarkPrefab(settings);

		var last = Txt("lastscore", 0, 1, "0");
		var bestText = Txt("bestscore", 0, 3, "0");
		menu.profileScreen = new[] { bestText, last };
		foreach (var g in menu.profileScreen) g.AddComponent<menuitem>().Enabled = true;

		// Slots are filled out of order: slot 4 gets the profile button further down.
		var item = new GameObject[17];
		item[0] = Spr("title", 0, 10, "title");
		item[0].AddComponent<title>();
		if (results) {
			item[1] = Spr("play", 0, 5, "play");
			Btn<btnPlay>(item[1], 2.5f, 1.5f).menu = menu;
		} else {
			item[1] = Txt("start", 0, 5, "TAP TO START");
			var s = Btn<startText>(item[1], 6, 1.2f);
			s.menu = menu;
			s.profile = profile;
			item[1].AddComponent<Animation>();
		}
		item[2] = Txt("score", -3, 2, "LAST SCORE", null, "textLeft");
		// Results shows the profiler's score of the round just played; Main shows the saved
		// LastScore pref, 0 when none is saved.
		item[3] = Txt("scoreValue", 3, 2, (results ? profile.LastScore : PlayerPrefs.GetInt("LastScore")).ToString(), null, "textRight");
		for (int i = 2; i < 4; i++) item[i].AddComponent<score>().Profile = profile;
		// Only Main hands these labels to the profiler; Results leaves the references it already
		// holds.
		if (!results) {
			profile.score = item[2];
			profile.scoreValue = item[3];
		}
		item[5] = Txt("best", -3, 1, "BEST SCORE", null, "textLeft");
		item[6] = Txt("BestValue", 3, 1, "0", null, "textRight");
		for (int i = 5; i < 7; i++) item[i].AddComponent<bestScore>().Profile = profile;
		foreach (int i in new[] { 2, 3, 5, 6 }) item[i].AddComponent<locations>().Device = device;
		var pb = Btn<profileBtn>(item[4] = Spr("profile", -4, -5, "profile"));
		pb.Menu = menu;
		pb.Data = profile;
		pb.BestScore = bestText.GetComponent<TextMesh>();
		pb.LastScore = last.GetComponent<TextMesh>();
		item[7] = Spr("slider", 0, -1, "slider");
		item[7].AddComponent<slider>();
		item[8] = Particles("particle");
		item[8].transform.position = new Vector3(0, 8, 0);
		item[8].tag = "particle";
		item[8].AddComponent<particle>();
		// The settings and quit buttons fade in by themselves, as the title does.
		var gear = Btn<pause>(item[9] = Spr("settings", -2, -5, "settings"));
		gear.pauseMenu = settings;
		gear.Dim = dimmer;
		gear.menu = menu;
		item[9].AddComponent<title>();
		Btn<leaderboard>(item[10] = Spr("leaderboard", 0, -5, "leaderboard")).GPGIcon = Art("gpg");
		Btn<share>(item[11] = Spr("share", 2, -5, "share")).Profile = profile;
		// Empty text, so Game.Show leaves this object out until some text is set.
		item[12] = Txt("post", 0, -2.5f, "");
		item[12].AddComponent<menuitem>();
		Btn<quitGame>(item[13] = Spr("quit", 4, -5, "quit"));
		item[13].AddComponent<title>();
		Btn<share_fb>(item[14] = Spr("share_fb", -1, -7.5f, "facebook")).Profile = profile;
		item[15] = Spr("slider2", 0, -9, "slider");
		item[15].AddComponent<slider>();
		Btn<share_tw>(item[16] = Spr("share_tw", 1, -7.5f, "twitter")).Profile = profile;
		foreach (var g in item) g.GetComponent<menuitem>().Enabled = true;
		menu.mainScreen = item;
	}

	public static void Gameplay () {
		Cam();
		var audio = Audio();
		var device = Make("devices").AddComponent<devices>();
		var time = Make("timer").AddComponent<timer>();
		// The pause Dim first: the pause menu's buttons find it with FindObjectOfType<dim>().
		var dimmer = Dim("Dim");
		var flashDim = Dim("FlashDim");
		var gm = Make("gamemanager").AddComponent<gamemanager>();
		var sm = Make("scoremanager").AddComponent<scoremanager>();
		var pm = Make("particlemanager").AddComponent<particlemanager>();
		Make("objectpoolmanager").AddComponent<objectpoolmanager>();
		Make("AppHandler").AddComponent<AppHandler>();

		// The well.
		Box("floor", 0, -9.6f, 11, 1);
		// Walls centred at x = ±6 and 1 wide leave inner faces at ±5.5, giving the 11-unit well;
		// 23.3 tall around y = 2.5, they span y = -9.15 to 14.15.
		Box("wall", -6, 2.5f, 1, 23.3f);
		Box("wall", 6, 2.5f, 1, 23.3f);
		// Spans y = 13.75 to 14.15, just above the spawn height of 13, across the well's full
		// width.
		var top = Box("topbar", 0, 13.95f, 11, 0.4f).AddComponent<topcollider>();
		top.GM = gm;
		top.Timer = time;
		// Sits 2.4 units below the floor's centre and spans 20 units, nearly twice the well's
		// width.
		Box("destroyCollider", 0, -12, 20, 1).AddComponent<destroyCollider>();

		// Buttons and labels, outside the well.
		var menu = Make("pauseMenu");
		menu.AddComponent<pauseMenu>();
		Btn<resume>(Txt("resume", 0, 1.5f, "RESUME", menu), 4, 1.2f).pauseMenu = menu;
		Btn<exit>(Txt("exit", 0, -1.5f, "EXIT", menu), 4, 1.2f).pauseMenu = menu;
		Host.MarkPrefab(menu);
		var pauseBtn = Spr("pause", -5.9f, 15, "pause");
		var pz = Btn<pause>(pauseBtn);
		pz.pauseMenu = menu;
		pz.GM = gm;
		pz.PM = pm;
		pz.Dim = dimmer;
		var crossBtn = Spr("cross", 5.9f, -9.7f, "cross");
		crossBtn.GetComponent<SpriteRenderer>().color = new Color(0.188f, 0.298f, 0.482f);
		var cr = Btn<cross>(crossBtn, 0.7f, 0.7f);
		cr.GM = gm;
		cr.AM = audio;
		// Six zeros match the 000000 format that scoremanager writes.
		var best = Txt("best", -2, 15, "000000", null, "GUI");
		var scoreText = Txt("score", 3, 15, "000000", null, "GUI");
		var gui = new[] { pauseBtn, crossBtn, scoreText, best };
		foreach (var g in gui) g.AddComponent<menuitem>();
		sm.ScoreText = scoreText.GetComponent<TextMesh>();

		// Prefabs.
		System.Func<string, GameObject> text = t => {
			// tutorialText sits at y = 0 with its instruction; any other name sits at y = 3 and
			// shows its upper-case form plus "!", so "go" shows GO!.
			var g = Txt(t, 0, t == "tutorialText" ? 0 : 3, t == "tutorialText" ? "TOUCH THE FOUR LIT STONES" : t.ToUpper() + "!", null, "text");
			g.AddComponent<menuitem>();
			return Host.MarkPrefab(g);
		};
		var sprites = Enumerable.Range(0, 7).Select(i => Art("stone" + i)).ToArray();
		var blurs = Enumerable.Range(0, 7).Select(i => Host.MarkPrefab(Spr("blur" + i, 0, 0, "blur" + i))).ToArray();
		var selection = new[] { "selection0", "selection1" }.Select(n => Host.MarkPrefab(Particles(n)).GetComponent<ParticleSystem>()).ToArray();
		foreach (var p in selection) p.playOnAwake = false;
		// Builds one stone prefab with sprite "stone" + c. Plain stones get menuitem; bonus stones
		// get bonus and a child icon sprite named after them. So stone("bomb", "bonus", 0) gives
		// bomb with sprite stone0 and a child bombIcon showing bomb.
		System.Func<string, string, int, GameObject> stone = (name, tag, c) => {
			var g = Spr(name, 0, 0, "stone" + c);
			g.tag = tag;
			g.AddComponent<CircleCollider2D>().radius = 0.68f;
			g.AddComponent<Rigidbody2D>();
			var st = g.AddComponent<stones>();
			st.StoneColor = (byte)c;
			st.blurs = blurs;
			st.selParticles = selection;
			st.stoneSprites = sprites;
			if (tag == "stone") {
				g.AddComponent<menuitem>();
			} else {
				g.AddComponent<bonus>();
				Spr(name + "Icon", 0, 0, name, g);
			}
			return Host.MarkPrefab(g);
		};
		// Stones[i] has colour i, though objectpoolmanager sets the colour again on every stone it
		// hands out.
		gm.Stones = Enumerable.Range(0, 7).Select(i => stone("stone" + i, "stone", i)).ToArray();
		gm.Bomb = stone("bomb", "bonus", 0);
		// bonus clears every unselected active stone within 2 units of a bomb.
		gm.Bomb.GetComponent<stones>().bombRadius = 2;
		gm.Gravity = stone("gravity", "bonus", 0);
		gm.Shock = stone("shock", "bonus", 0);
		var storm = Make("storm");
		var effect = storm.AddComponent<shockEffect>();
		// The storm carries its own flash dim and flash particle; bonus copies it only while no
		// shockEffect is in the scene.
		effect.FlashDim = Host.MarkPrefab(Dim("flashDim"));
		effect.flashParticle = Host.MarkPrefab(Particles("flash"));
		effect.flashParticle.AddComponent<flashParticle>();
		gm.Shock.GetComponent<bonus>().StormEffect = Host.MarkPrefab(storm);
		var ind = Spr("indicator", 0, 0, "indicator0");
		ind.AddComponent<indicator>().sprites = Enumerable.Range(0, 7).Select(i => Art("indicator" + i)).ToArray();
		gm.Indicator = Host.MarkPrefab(ind);
		pm.Explosions = Enumerable.Range(0, 8).Select(i => Host.MarkPrefab(Particles("explosion" + i))).ToArray();
		pm.Points = Host.MarkPrefab(Txt("points", 0, 0, ""));
		pm.SM = sm;

		gm.SM = sm;
		gm.AM = audio;
		gm.Timer = time;
		gm.Device = device;
		gm.Pause = pz;
		gm.CrossBtn = cr;
		gm.BestScore = best.GetComponent<TextMesh>();
		gm.GUIItems = gui;
		gm.Dim = dimmer;
		gm.FlashDim = flashDim;
		gm.TutorialText = text("tutorialText");
		gm.goText = text("go");
		gm.Great = text("great");
		gm.Excelent = text("excelent");
		gm.Amazing = text("amazing");
		gm.GameOver = text("gameover");
	}
}
