// The host's part, in Unity's place: creates the GameManager and MessengerHelper (as a preloaded
// object would be), builds the MainMenu and Playing scenes in code and runs frames from typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands where Unity's player would: Start boots a run, and Command feeds one typed input and
/// advances frames. Each returns what Output gathered since the previous call.
/// </summary>
public static class Host {
	/// <summary>
	/// Index into Debug.log of the first line not yet printed. Start zeroes it because Engine.Reset
	/// clears the log, so a new run prints from the top.
	/// </summary>
	static int logShown;

	static void Main() {
		Console.Write(Start());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	public static string Start() {
		// Reset comes first: it kills every root object left from an earlier run, with their
		// OnDisable and OnDestroy, and restores time, input and the log.
		Engine.Reset();
		logShown = 0;
		// Index order matters: Application.LoadLevel(0) means MainMenu and 1 means Playing, and
		// OnLevelWasLoaded receives these indexes.
		Engine.levels = new[] { "MainMenu", "Playing" };
		Engine.buildLevel = Build;
		new GameObject("GameManager").AddComponent<GameManager>();
		// Both are made outside a level build, so their Awake and OnEnable run at AddComponent;
		// the frame below gives them Start and their first frame messages.
		new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
		Engine.Frame();
		return Output();
	}

	// Runs the frame that takes the command's input, and one more so that a level it loads shows.
	public static string Command(string line) {
		// At most two parts, so a label with spaces stays whole: "click START GAME" gives arg
		// "START GAME". A blank line gives an empty command and the help text.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : "";
		int frames = 2;
		switch (words[0]) {
			// Frames of 0.02 s: "wait 1" runs 50 frames and "wait 0.24" runs 12, with no extra
			// frame. Text that isn't a number throws out of Command.
			case "wait": frames = (int)Math.Round(Number(arg) / 0.02f); break;
			// Engine.Frame clears key, click and slide after one frame, so they act once; tilt and
			// touch stay until the next such command.
			case "key": Input.keyDown = Enum.Parse<KeyCode>(arg); break;
			case "click": GUI.click = arg; break;
			case "slide": GUI.slide = Number(arg); break;
			case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
			case "touch": Input.touches = new Touch[arg == "on" ? 1 : 0]; break;
			case "objects":
				return string.Concat(Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => "[object] " + t.name + " " + t.gameObject.tag + " " + t.position + "\n"));
			default: return "commands: wait SECONDS, key Escape, click LABEL, slide VALUE, tilt X, touch on|off, objects\n";
		}
		for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
		return Output();
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// The new log lines (a line repeated at once is counted), the GUI of the last frame and the TextMesh texts.
	static string Output() {
		var text = new StringBuilder();
		var log = UnityEngine.Debug.log;
		for (int n; logShown < log.Count; logShown += n) {
			// Counts how far the same line repeats: a log of a, a, b prints "[log] a (x2)" then
			// "[log] b", and logShown moves past the whole run.
			for (n = 1; logShown + n < log.Count && log[logShown + n] == log[logShown]; n++) ;
			text.AppendLine("[log] " + log[logShown] + (n > 1 ? " (x" + n + ")" : ""));
		}
		// Engine.Frame clears GUI.shown before OnGUI, so only the last frame's calls are listed.
		foreach (string shown in GUI.shown) text.AppendLine("[gui] " + shown);
		foreach (TextMesh mesh in Object.FindObjectsOfType(typeof(TextMesh))) text.AppendLine("[text] " + mesh.text);
		return text.ToString();
	}

	static void Build(string level) {
		// Called by Engine.Load after the previous level's roots are gone; Awake for what is made
		// here waits until the whole level exists.
		if (level == "MainMenu") {
			new GameObject("Main Camera").AddComponent<MainMenuCamera>();
			new GameObject("AdvertisementManager").AddComponent<AdvertisementManager>();
			new GameObject("gameStatus").AddComponent<gameStatus>();
			foreach (string name in new[] { "1-Congratulations", "2-You Lose", "3-Restart Game", "5-Start Game", "6-Rank" })
				new GameObject(name).AddComponent<TextMesh>().text = name.Substring(2);
			return;
		}
		new GameObject("ObjectPool").AddComponent<ObjectPool>();
		new GameObject("ScoreManager").AddComponent<ScoreManager>();
		// Prefabs, kept inactive.
		GameObject bullet = Body("Bullet", "Bullet", Vector3.zero, 0.3f, 0);
		bullet.AddComponent<BulletComponent>();
		bullet.AddComponent<DamageGiveComponent>();
		GameObject enemyBullet = Body("EnemyBullet", "EnemyBullet", Vector3.zero, 0.3f, 0);
		GameObject explosion = new GameObject("Explosion");
		// Inactive objects get no frame messages and no collisions, and Instantiate returns active
		// copies.
		foreach (GameObject prefab in new[] { bullet, enemyBullet, explosion }) prefab.SetActive(false);

		GameObject player = Body("Player", "Player", Vector3.zero, 1, 0);
		// Each 0.02 s step scales velocity by 1 - 10 * 0.02 = 0.8, so the ship stops soon after a
		// push ends.
		player.rigidbody.drag = 10;
		// Turned 90 degrees about y, local forward (0, 0, 1) becomes world (1, 0, 0), the
		// direction the asteroids come from.
		player.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
		PlayerComponent ship = player.AddComponent<PlayerComponent>();
		// One object serves as both fields; its Renderer gives the shield a material to write to.
		ship.iShield = ship.shieldGameObject = Child(player, "Shield", Vector3.zero);
		ship.iShield.AddComponent<Renderer>();
		ship.iSpeed = 0.5f;
		ship.BulletPrefab = bullet;
		// Gun points sit 3 units ahead along x, at z offsets 0, ±0.75 and ±1.5; as children they
		// move with the ship.
		ship.MiddleBulletPosition = Child(player, "MiddleBulletPosition", new Vector3(3, 0, 0)).transform;
		ship.LeftDoubleBulletPosition = Child(player, "LeftDoubleBulletPosition", new Vector3(3, 0, 0.75f)).transform;
		ship.RightDoubleBulletPosition = Child(player, "RightDoubleBulletPosition", new Vector3(3, 0, -0.75f)).transform;
		ship.LeftTripleBulletPosition = Child(player, "LeftTripleBulletPosition", new Vector3(3, 0, 1.5f)).transform;
		ship.RightTripleBulletPosition = Child(player, "RightTripleBulletPosition", new Vector3(3, 0, -1.5f)).transform;
		ship.explosionSound = new AudioClip { name = "Explosion" };
		ship.gunShootSound = new AudioClip { name = "GunShoot" };
		ship.bonusPickupSound = new AudioClip { name = "BonusPickup" };
		new GameObject("Main Camera").AddComponent<PlayerCamera>().PlayerTransform = player.transform;

		// In the line of fire (z = 0) and in the fighters' lane (z = 8), all coming along -x.
		for (int i = 0; i < 6; i++)
			Body("Asteroid", "Asteroid", new Vector3(20 + 6 * i, 0, 0), 1, -2).AddComponent<AsteroidFunctionsComponent>().ExplosionPrefab = explosion;
		// Asteroids sit at x 20 to 50 and enemies at 60 and 66. With radii 1 + 1, a body meets the
		// player when its centre comes within 2, so the first asteroid, moving at -2 per second,
		// arrives after about 9 s.
		for (int i = 0; i < 2; i++)
			Body("Enemy", "Enemy", new Vector3(60 + 6 * i, 0, 0), 1, -2).AddComponent<DamageReceiveComponent>().ExplosionPrefab = explosion;
		for (int i = 0; i < 4; i++) {
			EnemyFighterFunctionsComponent fighter = Body("EnemyFighter", "EnemyFighter", new Vector3(30 + 6 * i, 0, 8), 1, -2).AddComponent<EnemyFighterFunctionsComponent>();
			fighter.EnemyBulletPrefab = enemyBullet;
			fighter.ExplosionPrefab = explosion;
			fighter.enemyGunShootSound = new AudioClip { name = "EnemyGunShoot" };
		}
		// Beside the player's lane: the shield on the way to the fighters, the rest the other way.
		foreach (var (tag, z) in new[] { ("shieldBonus", 4), ("speedBonus", -5), ("weaponBonus", -9), ("lifeBonus", -13) })
			Body(tag, tag, new Vector3(0, 0, z), 1, 0).AddComponent<BonusFunctionsComponent>();
	}

	static GameObject Body(string name, string tag, Vector3 position, float radius, float speed) {
		GameObject body = new GameObject(name) { tag = tag };
		body.transform.position = position;
		// Speed is the x velocity only; 0 leaves the body in place until something pushes it.
		body.AddComponent<Rigidbody>().velocity = new Vector3(speed, 0, 0);
		body.AddComponent<SphereCollider>().radius = radius;
		return body;
	}

	static GameObject Child(GameObject parent, string name, Vector3 offset) {
		GameObject child = new GameObject(name);
		// World position is set first and the parent setter keeps it, so the child ends at parent
		// position + offset and follows the parent afterwards.
		child.transform.position = parent.transform.position + offset;
		child.transform.parent = parent.transform;
		return child;
	}
}
