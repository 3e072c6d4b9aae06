// The console host: it plays Unity's part and no more. It builds the scenes in code, as their scene
// files would, runs frames of 0.02 s and turns each line read into what a player does (README.md).
using System;
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

// Seconds per simulated frame; wait 1 runs 50 frames.
const float frame = 0.02f;

GameObject ads = new GameObject ("Ads");
ads.AddComponent<AdManager> ().InterstitialAdID = "AdManager-unit";
ads.AddComponent<admaster> ().InterstitialAdID = "admaster-unit";
// Any name but Home builds Game; the cast gives the conditional a delegate type to call.
Application.BuildScene = level => (level == "Home" ? (Action)Home : Game) ();
// Only records the name; Engine.Frame clears the objects not kept and builds the scene at the end
// of the frame.
Application.LoadLevel ("Home");
// The first frame loads Home, the second starts it.
Run (2 * frame, null);

string line;
while ((line = Console.ReadLine ()) != null) {
	// A blank line gives no words, so FirstOrDefault is null and no case matches.
	string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	switch (word.FirstOrDefault ()) {
	case "wait":
	case "hold":
		// A wait has no third word, so the action is null; hold 1 CharacterShoot.ShootStart calls
		// ShootStart before each of 50 frames.
		Run (float.Parse (word[1]), word.ElementAtOrDefault (2));
		break;
	case "click":
		// Further words are parsed as ints and boxed: click LevelPanel.LoadLevel 3 invokes
		// LoadLevel(3).
		Click (word[1], word.Skip (2).Select (number => (object)int.Parse (number)).ToArray ());
		// So a level load asked for during the click is built before the next command.
		Engine.Frame (frame);
		break;
	case "walk":
		float dx = float.Parse (word[1]);
		// Only the Game scene has a CorgiController; no frame runs, so the move shows at once.
		Transform player = Active ().OfType<CorgiController> ().First ().transform;
		player.position += new Vector3 (dx, 0, 0);
		// walk -1 faces left.
		player.localScale = new Vector3 (Math.Sign (dx), 1, 1);
		break;
	case "touch":
		// Each MonoBehaviour on the first object gets the second object's first Collider2D.
		Find (word[1]).SendMessage ("OnTriggerEnter2D", Find (word[2]).GetComponent<Collider2D> ());
		break;
	case "show":
		Show ();
		break;
	}
}

void Run (float seconds, string action) {
	// Rounded: 0.1 s runs 5 frames, 0.3 s runs 15.
	for (int i = 0; i < Math.Round (seconds / frame); i++) {
		if (action != null)
			Click (action, new object[0]);
		Engine.Frame (frame);
	}
}

Component[] Active () => Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<Component> ()).ToArray ();

GameObject Find (string name) => Engine.objects.Find (g => g.name == name && g.activeInHierarchy);

void Click (string action, object[] args) {
	string[] part = action.Split ('.');
	// Matches the type name without namespace; the method must be public and take the given args.
	Component target = Active ().First (c => c.GetType ().Name == part[0]);
	target.GetType ().GetMethod (part[1]).Invoke (target, args);
}

// A line for each active object with an enabled Text, Image or SpriteRenderer, then a blank line.
void Show () {
	foreach (GameObject g in Engine.objects.Where (g => g.activeInHierarchy)) {
		string shown = string.Concat (g.GetComponents<Behaviour> ().Where (b => b.enabled).Select (b =>
			b is Text text ? " \"" + text.text + "\""
			: b is Image image ? " [" + image.sprite?.name + "]"
			: b is SpriteRenderer sprite ? " [" + sprite.sprite?.name + "]" : ""));
		Vector3 at = g.transform.position;
		// Objects with nothing drawn are skipped; a zero position is left out.
		if (shown != "")
			Console.WriteLine (Path (g.transform) + shown + (at.Equals (new Vector3 ()) ? "" : " " + at));
	}
	// This blank line ends a screen; the tests split output on it.
	Console.WriteLine ();
}

// E.g. Canvas/LevelClear/Stars.
string Path (Transform t) => (t.parent == null ? "" : Path (t.parent) + "/") + t.gameObject.name;

T Make<T> (string name, Component parent = null) where T : Component, new () {
	// When T is a Transform type it becomes the object's transform, so the parent lands on it.
	T component = new GameObject (name).AddComponent<T> ();
	component.transform.parent = parent?.transform;
	return component;
}

Sprite Art (string name) => new Sprite { name = name };

Sprite[] Arts (params string[] names) => names.Select (Art).ToArray ();

// An Image whose placeholder sprite is named after it.
GameObject Panel (string name, Component parent, bool shown) {
	Image image = Make<Image> (name, parent);
	// Lowercased, so GameOver shows as [gameover].
	image.sprite = Art (name.ToLower ());
	// Hiding a panel also hides its children through activeInHierarchy.
	image.gameObject.SetActive (shown);
	return image.gameObject;
}

GameObject Body (string name, string art, Component parent) {
	SpriteRenderer body = Make<SpriteRenderer> (name, parent);
	body.sprite = Art (art);
	return body.gameObject;
}

void Home () {
	LevelPanel panel = Make<LevelPanel> ("LevelPanel");
	// Twenty root slots, each with a Text and a Star Image child.
	panel._itemList = Enumerable.Range (1, 20).Select (i => {
		Image slot = Make<Image> ("Slot" + i);
		Make<Text> ("Text", slot);
		Make<Image> ("Star", slot);
		return slot.gameObject;
	}).ToArray ();
	panel.lockBg = Art ("lock");
	panel.openBg = Art ("open");
	panel.starBg = Arts ("star1", "star2", "star3");
	panel.loading = Panel ("Loading", null, false);
	panel.pageText = Make<Text> ("Page");
	// With this value the tests expect pages 1/5 to 5/5.
	panel.maxPanelIndex = 4;
}

void Game () {
	Make<GameManager> ("GameManager");
	AudioManager audio = Make<AudioManager> ("AudioManager");
	// Separate sources let the music be muted while effects still play.
	audio.mainMusic = audio.gameObject.AddComponent<AudioSource> ();
	audio.effects = audio.gameObject.AddComponent<AudioSource> ();
	audio.shootClip = new AudioClip { name = "shoot" };
	audio.outOfTimeClip = new AudioClip { name = "outoftime" };

	LevelManager level = Make<LevelManager> ("LevelManager");
	level.spawnPoint = Make<Transform> ("SpawnPoint");
	// SpawnPlayer puts the player back here.
	level.spawnPoint.position = new Vector3 (-5, 0, 0);
	GameObject player = level.player = Body ("Player", "player", null);
	player.transform.position = level.spawnPoint.position;
	player.AddComponent<CorgiController> ();
	player.AddComponent<CharacterController2D> ();
	player.AddComponent<Collider2D> ();
	CharacterShoot shoot = player.AddComponent<CharacterShoot> ();
	shoot.FireRate = 0.3f;
	shoot.shootPosition = player.transform;
	// The prefab waits under a switched-off parent, as an asset would, out of play.
	Transform prefabs = Make<Transform> ("Prefabs");
	// Frame skips inactive objects, so the prefab never moves; Instantiate makes active root
	// copies.
	prefabs.gameObject.SetActive (false);
	shoot._bullet = Body ("Bullet", "bullet", prefabs);
	shoot._bullet.AddComponent<Bullet> ().Speed = 10;

	StandBlock block = Body ("StandBlock", "block0", null).AddComponent<StandBlock> ();
	block.transform.position = new Vector3 (2, -1, 0);
	block.frame = Arts ("block0", "block1", "block2");
	block._timeToBreak = 0.5f;
	// A collider that is not the player's, for touch StandBlock Rock.
	Make<Collider2D> ("Rock");

	UIManager ui = Make<UIManager> ("Canvas");
	ui.timeMax = 60;
	ui.coinToRetrieve = 10;
	ui.timerText = Make<Text> ("Timer", ui);
	ui.coinValueText = Make<Text> ("Coins", ui);
	ui.heart = Enumerable.Range (1, 3).Select (i => Panel ("Heart" + i, ui, true)).ToArray ();
	ui.maskPanel = Panel ("Mask", ui, false);
	ui.pausePanel = Panel ("Pause", ui, false);
	ui.retrievePanel = Panel ("Retrieve", ui, false);
	ui.gameOverPanel = Panel ("GameOver", ui, false);
	ui.levelClearPanel = Panel ("LevelClear", ui, false);
	ui.starImg = Make<Image> ("Stars", ui.levelClearPanel.transform);
	ui.coinResultValue = Make<Text> ("CoinResult", ui.levelClearPanel.transform);
	ui.starSpr = Arts ("star1", "star2", "star3");

	OpenGame banner = Make<OpenGame> ("Banner", ui);
	banner.levelText = Make<Text> ("Level", banner);
	banner._top = Half ("Top", 250, banner);
	banner._bottom = Half ("Bottom", -250, banner);
	banner._time = 0.5f;
}

RectTransform Half (string name, float y, Component banner) {
	// The returned RectTransform is the object's own transform, so its position is what Show
	// prints.
	RectTransform half = Make<RectTransform> (name, banner);
	half.position = new Vector3 (0, y, 0);
	half.gameObject.AddComponent<Image> ().sprite = Art (name.ToLower ());
	return half;
}
