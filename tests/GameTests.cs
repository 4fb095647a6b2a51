/*
 * Drives the game through Host.Start and Host.Command, the same typed inputs a player gives, then
 * checks the printed log, GUI and text lines and the live objects. The constructor resets static
 * state that outlives a run, and Host.Start resets the engine, so each test begins at the main
 * menu. Time moves in 0.02 s frames: "wait 1" is 50 frames, and any other command runs 2. Tagged
 * and FindObjectsOfType see only active objects, so pooled or destroyed ones drop out of every
 * count.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test starts the game as play/ does and drives it with the typed commands a user has.
public class GameTests {
	readonly string start;

	public GameTests() {
		// The event table and the gameStatus fields are static and outlive Engine.Reset, so they
		// are set back before Start to stop one test's run leaking into the next.
		Messenger.eventTable.Clear();
		gameStatus.isGameStart = true;
		gameStatus.isGameOver = gameStatus.isGameFinished = gameStatus.isOutOfTrack = false;
		gameStatus.score = 0;
		start = Host.Start();
	}

	static string Run(params string[] commands) {
		return string.Concat(commands.Select(Host.Command));
	}

	/// <summary>
	/// Every GameObject has a Transform, so searching Transforms finds each active object once.
	/// </summary>
	static GameObject[] Tagged(string tag) {
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.tag == tag).ToArray();
	}

	static PlayerComponent Player { get { return PlayerComponent.CurrentPlayer; } }
	static int HudScore { get { return ((ScoreManager)Object.FindObjectOfType(typeof(ScoreManager))).Score; } }
	static GameState State { get { return GameManager.Manager.State; } }

	/// <summary>
	/// At most 2000 single frames, 40 s of game time, before the final assert fails.
	/// </summary>
	static void WaitUntil(System.Func<bool> done) {
		for (int i = 0; i < 2000 && !done(); i++) Run("wait 0.02");
		Assert.True(done());
	}

	[Fact]
	public void StartShowsTheMainMenuWithTheAdBannerAndATurningCamera() {
		Assert.Contains("[gui] Button: START GAME\n[gui] Button: SETTINGS\n[gui] Button: EXIT", start.Replace("\r", ""));
		Assert.Contains("[log] AdvertisementHandler.Instantiate YOUR_AD_UNIT_ID BANNER HORIZONTAL BOTTOM", start);
		Assert.Contains("[log] AdvertisementHandler.EnableAds()", start);
		Assert.Contains("[text] Start Game", start);
		Assert.DoesNotContain("You Lose", start);
		Transform camera = GameObject.Find("Main Camera").transform;
		float y = camera.rotation.eulerAngles.y;
		Run("wait 1");
		Assert.Equal(y + 3, camera.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void StartGameLoadsPlayingWithTheHud() {
		// Two frames: the click requests the level, and the next frame loads it and its OnGUI
		// shows the HUD.
		string shown = Run("click START GAME");
		Assert.Equal("Playing", Application.loadedLevelName);
		Assert.IsType<PlayingGameState>(State);
		Assert.Contains("[gui] Label: Score : 0", shown);
		Assert.Contains("[gui] Label: Life : 4", shown);
	}

	[Theory]
	[InlineData("click EXIT")]
	[InlineData("key Escape")]
	public void ExitOrEscapeInTheMainMenuQuits(string command) {
		Assert.Contains("[log] Application.Quit()", Run(command));
		Assert.True(Engine.quit);
		// Quit ends every object, so the manager equals null by the stub's destroyed-object rule.
		Assert.True(GameManager.Manager == null);
	}

	[Fact]
	public void SettingsApplyTheQualityLevelAndReturnToTheMenuTheyCameFrom() {
		Assert.Contains("[gui] Label: QUALITY SETTING", Run("click SETTINGS"));
		Assert.Contains("[gui] Label: Fantastic", Run("slide 5"));
		string back = Run("click APPLY");
		Assert.Contains("[log] QualitySettings.SetQualityLevel(5) Fantastic", back);
		Assert.Contains("[gui] Button: START GAME", back);
		Assert.Equal(5, QualitySettings.GetQualityLevel());

		// Settings opened from the in-game menu return to it on Escape, so the second GUI call is
		// RETURN TO GAME rather than the main menu's.
		back = Run("click START GAME", "key Escape", "click SETTINGS", "slide 1", "key Escape");
		Assert.Contains("[log] QualitySettings.SetQualityLevel(1) Fast", back);
		Assert.IsType<GameMenuGameState>(State);
		Assert.EndsWith("Button: RETURN TO GAME", GUI.shown[1]);
	}

	[Fact]
	public void PauseFreezesTimeUntilTheGameResumes() {
		Run("click START GAME", "wait 1");
		Transform asteroid = Tagged("Asteroid")[0].transform;
		string paused = Run("key Escape");
		Assert.Contains("[gui] Button: RETURN TO GAME", paused);
		Assert.Contains("[gui] Button: EXIT TO MAIN MENU", paused);
		Vector3 at = asteroid.position;
		int log = UnityEngine.Debug.log.Count;
		Run("wait 5");
		Assert.Equal(at.x, asteroid.position.x);
		Assert.Equal(log, UnityEngine.Debug.log.Count);

		Run("click RETURN TO GAME", "wait 1");
		// One second at -2 per second moves the asteroid about 2 units; 1.5 leaves margin.
		Assert.True(asteroid.position.x < at.x - 1.5f);
		// Two Escapes pause and resume; another second of travel brings the total past 3.5.
		Run("key Escape", "key Escape", "wait 1");
		Assert.IsType<PlayingGameState>(State);
		Assert.True(asteroid.position.x < at.x - 3.5f);

		Assert.Contains("[gui] Button: START GAME", Run("key Escape", "click EXIT TO MAIN MENU"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TiltBanksAndMovesTheShipWithinItsLimitsAndTheCameraFollows() {
		Run("click START GAME", "tilt -0.5", "wait 0.6");
		Transform ship = Player.transform;
		// Tilt -0.5 banks the ship to 30 degrees about z; tilt 0.5 gives 330, the same angle the
		// other way wrapped into 0 to 360.
		Assert.Equal(30, ship.rotation.eulerAngles.z, 2);
		Assert.InRange(ship.position.z, 4, 9);
		Run("wait 2");
		// After about 2.6 s of tilt, z stays between 20 and 20.5, the ship's side limit.
		Assert.InRange(ship.position.z, 20, 20.5f);
		Assert.Equal((ship.position + new Vector3(0, 40, 0)).ToString(), GameObject.Find("Main Camera").transform.position.ToString());

		float offset = Player.iShield.renderer.material.GetFloat("_Offset");
		Run("tilt 0", "wait 1");
		Assert.Equal(0, ship.rotation.eulerAngles.z);
		Assert.NotEqual(offset, Player.iShield.renderer.material.GetFloat("_Offset"));
		float z = ship.position.z;
		Run("wait 1");
		Assert.Equal(z, ship.position.z, 2);

		Run("tilt 0.5", "wait 0.6");
		Assert.Equal(330, ship.rotation.eulerAngles.z, 2);
		Assert.True(ship.position.z < z - 4);
	}

	[Fact]
	public void TouchFiresByWeaponAtMostTwentyTimesASecondAndBulletsReturnToThePool() {
		Run("click START GAME", "touch on", "touch off");
		// Two frames of touch take 0.04 s, under the 0.05 s between shots at 20 a second, so one
		// bullet fires.
		GameObject first = Assert.Single(Tagged("Bullet"));
		// Tilt 0.5 for 2 s carries the ship past the weapon bonus at z = -9, which raises weapon
		// to 2.
		Run("tilt 0.5", "wait 2", "tilt 0", "wait 1");
		Assert.False(first.activeSelf);
		Assert.Equal(2, Player.weapon);
		Run("touch on", "touch off");
		GameObject[] volley = Tagged("Bullet");
		Assert.Equal(2, volley.Length);
		Assert.Contains(first, volley);

		Run("wait 9.8");
		Assert.Equal(2, Tagged("Bullet").Length);
		Run("wait 0.3");
		// The volley is still out after 9.8 s and gone 0.3 s later.
		Assert.Empty(Tagged("Bullet"));
		Assert.All(volley, bullet => Assert.Same(ObjectPool.Pool.transform, bullet.transform.parent));
		Player.weapon = 3;
		Run("touch on");
		Assert.Equal(3, Tagged("Bullet").Length);
		// Both pooled bullets are among the three, so the pool is drawn on before new ones are
		// made.
		Assert.Subset(Tagged("Bullet").ToHashSet(), volley.ToHashSet());
		int shots = UnityEngine.Debug.log.Count;
		Run("wait 1");
		// 50 frames allow at most 20 shots at one per 0.05 s; 15 leaves room for timing.
		Assert.InRange(UnityEngine.Debug.log.Skip(shots).Count(line => line == "AudioSource.PlayClipAtPoint(GunShoot)"), 15, 20);
	}

	[Fact]
	public void AsteroidsExplodeOnRammingAndAfterFiveHitsScoreTwenty() {
		Run("click START GAME");
		GameObject[] asteroids = Tagged("Asteroid");
		// Asteroid 0 starts at x = 20 and closes at 2 per second; contact at a distance under 2
		// comes after about 9 s.
		Run("wait 9.6");
		Assert.False(asteroids[0].activeSelf);
		Assert.Equal(0, HudScore);
		Assert.Single(Tagged("Untagged"), g => g.name == "Explosion(Clone)");

		AsteroidFunctionsComponent next = asteroids[1].GetComponent<AsteroidFunctionsComponent>();
		Run("touch on");
		WaitUntil(() => !next.gameObject.activeSelf);
		// Five hits bring Health from 100 to 0, worth 20 points.
		Assert.Equal(0, next.Health);
		Assert.Equal(20, HudScore);
		Assert.Same(ObjectPool.Pool.transform, next.transform.parent);
		Assert.Equal(2, Tagged("Untagged").Count(g => g.name == "Explosion(Clone)"));
		// The pool hands back the rammed asteroid before the shot one, and reuse restores Health
		// to 100.
		Assert.Same(asteroids[0], ObjectPool.Pool.GetObject(next.gameObject));
		Assert.Same(next.gameObject, ObjectPool.Pool.GetObject(next.gameObject));
		Assert.Equal(100, next.Health);
	}

	[Fact]
	public void FightersFireEveryTwoToThreeAndAHalfSecondsAndScoreThirtyAfterFiveHits() {
		Run("click START GAME");
		float loaded = Time.time;
		WaitUntil(() => Tagged("EnemyBullet").Any());
		// First enemy shot 2.2 to 3.56 s after the load, allowing for the frames around it.
		Assert.InRange(Time.time - loaded, 2.2f, 3.56f);
		Assert.Contains("AudioSource.PlayClipAtPoint(EnemyGunShoot)", UnityEngine.Debug.log);
		Assert.Equal(-50, Tagged("EnemyBullet")[0].rigidbody.velocity.x);
		Assert.InRange(Tagged("EnemyFighter").Max(f => f.GetComponent<EnemyFighterFunctionsComponent>().shootingTime) - Time.time, 2.2f, 3.5f);

		EnemyFighterFunctionsComponent first = Tagged("EnemyFighter")[0].GetComponent<EnemyFighterFunctionsComponent>();
		// Half a second of tilt -0.5 moves the ship toward the fighters' lane at z = 8 before
		// firing.
		Run("tilt -0.5", "wait 0.5", "tilt 0", "touch on");
		WaitUntil(() => !first.gameObject.activeSelf);
		Assert.Equal(0, first.Health);
		Assert.Equal(30, HudScore);
		Assert.Same(first.gameObject, ObjectPool.Pool.GetObject(first.gameObject));
		Assert.Equal(100, first.Health);
	}

	[Fact]
	public void PlayerBulletsKillDamageReceiversThatSendTheirKillScore() {
		Run("click START GAME");
		DamageReceiveComponent enemy = Tagged("Enemy")[0].GetComponent<DamageReceiveComponent>();
		Run("touch on");
		WaitUntil(() => enemy.CurrentHealth < 100);
		Assert.Equal(90, enemy.CurrentHealth);
		WaitUntil(() => !enemy.gameObject.activeSelf);
		Assert.Same(ObjectPool.Pool.transform, enemy.transform.parent);
		// The kill adds 100 to the player's score but not to the HUD score.
		Assert.Equal(100, Player.Score - HudScore);
		Assert.Contains(Tagged("Untagged"), g => g.name == "Explosion(Clone)" && g.transform.position.x > 30);
	}

	[Fact]
	public void BonusesSpinAndArePickedUpUpToTheirCaps() {
		Run("click START GAME");
		GameObject speed = GameObject.Find("speedBonus");
		float y = speed.transform.rotation.eulerAngles.y;
		Run("wait 0.02");
		Assert.Equal((y + 10) % 360, speed.transform.rotation.eulerAngles.y);
		// Copies made at z = 90, away from the player, serve as templates, since a picked-up bonus
		// is destroyed.
		GameObject[] templates = new[] { "speedBonus", "lifeBonus", "weaponBonus", "shieldBonus" }
			.Select(tag => (GameObject)Object.Instantiate(GameObject.Find(tag), new Vector3(0, 0, 90), Quaternion.identity)).ToArray();

		// Tilting 0.5 for 1.5 s sweeps the ship through the bonuses at z -5, -9 and -13.
		string shown = Run("tilt 0.5", "wait 1.5", "tilt 0");
		Assert.True(speed == null);
		Assert.Equal((3, 5, 2), (Player.speed, Player.life, Player.weapon));
		Assert.Contains("[gui] Label: Life : 5", shown);

		for (int i = 0; i < 4; i++)
			foreach (GameObject template in templates.Take(3)) {
				Object.Instantiate(template, Player.transform.position, Quaternion.identity);
				shown = Run("wait 0.02");
			}
		// Each pickup adds one (speed 2 to 3, life 4 to 5, weapon 1 to 2); four more would give 7,
		// 9 and 6, so 6, 7 and 3 are the caps.
		Assert.Equal((6, 7, 3), (Player.speed, Player.life, Player.weapon));
		Assert.Contains("[gui] Label: Life : 7", shown);
	}

	[Fact]
	public void TheShieldLastsTwentyFourSecondsAndKeepsAHitFromCostingALife() {
		// 0.24 s of tilt -0.5 brings the ship to the shield bonus at z = 4.
		Run("click START GAME", "tilt -0.5", "wait 0.24", "tilt 0", "wait 0.5");
		Assert.True(Player.shieldGameObject.activeSelf);
		Run("tilt 0.5", "wait 0.24", "tilt 0", "wait 10");
		// Back in the line of fire an asteroid hits; the shield keeps life at 4 though an
		// explosion shows.
		Assert.InRange(Player.transform.position.z, -1, 1);
		Assert.Equal(4, Player.life);
		Assert.Contains(Tagged("Untagged"), g => g.name == "Explosion(Clone)");
		Run("wait 13");
		Assert.True(Player.shieldGameObject.activeSelf);
		Run("wait 1");
		// About 24 s after pickup the shield is still on, and it is off one second later.
		Assert.False(Player.shieldGameObject.activeSelf);
	}

	[Fact]
	public void AHitCostsALifeAndResetsBonusesAndTheLastLifeEndsTheGame() {
		Run("click START GAME", "touch on");
		WaitUntil(() => HudScore > 0);
		Run("touch off");
		// Raised by hand after the first kill, so the next hit can be seen to reset them to speed
		// 2 and weapon 1.
		Player.speed = 5;
		Player.weapon = 3;
		WaitUntil(() => Player.life < 4);
		Assert.Equal((3, 2, 1), (Player.life, Player.speed, Player.weapon));
		Assert.Contains("[gui] Label: Life : 3", Run("wait 0.02"));
		Assert.Contains("AudioSource.PlayClipAtPoint(Explosion)", UnityEngine.Debug.log);

		WaitUntil(() => Player.life == 1);
		int score = HudScore;
		WaitUntil(() => Application.loadedLevelName == "MainMenu");
		string shown = Run("wait 0.02");
		Assert.Contains("[text] You Lose", shown);
		Assert.Contains("[text] Score: " + score, shown);
		// Losing the last life returns to MainMenu, which shows You Lose with the final score
		// instead of Start Game.
		Assert.DoesNotContain("[text] Start Game", shown);
	}

	[Fact]
	public void FourHundredPointsWinWithTimeFrozenAndEscapeLeadsToAFreshGame() {
		string shown = Run("click START GAME", "touch on", "wait 6", "tilt -0.5", "wait 0.6", "tilt 0");
		WaitUntil(() => State is WinGameState);
		// Winning takes 400 points; the last kill can carry the score up to 430.
		Assert.InRange(Player.Score, 400, 430);
		Assert.Contains("[gui] Box: YOU WIN!", Run("wait 1"));
		float time = Time.time;
		Run("wait 1");
		// With the game won, Time.time stops, since timeScale 0 makes deltaTime 0.
		Assert.Equal(time, Time.time);

		Assert.Contains("[gui] Button: START GAME", Run("key Escape"));
		Assert.Contains("[gui] Label: Score : 0", Run("click START GAME"));
		Assert.Equal(0, Player.Score);
		Assert.IsType<PlayingGameState>(State);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ObjectsPastMinusFiftyAreRemoved() {
		Run("click START GAME");
		GameObject[] leaving = new[] { "Asteroid", "EnemyFighter", "lifeBonus" }.Select(tag => Tagged(tag)[0]).ToArray();
		// x = -51 is past the -50 limit; z = 50 keeps them clear of other bodies.
		foreach (GameObject g in leaving) g.transform.position = new Vector3(-51, 0, 50);
		Run("wait 0.02");
		Assert.All(leaving, g => Assert.True(g == null));
	}

	[Fact]
	public void ALevelLoadOrDisablingTheMessengerHelperKeepsOnlyThePermanentEvents() {
		Messenger.AddListener<int>("Other", n => { });
		Run("click START GAME");
		// The load drops the unmarked Other listener and keeps only the permanent events.
		Assert.Equal(new[] { "AddScore", "ChangeState" }, Messenger.eventTable.Keys.OrderBy(k => k));
		Messenger.AddListener<int>("Other", n => { });
		GameObject.Find("MessengerHelper").SetActive(false);
		Assert.Equal(new[] { "AddScore", "ChangeState" }, Messenger.eventTable.Keys.OrderBy(k => k));
	}

	[Fact]
	public void ThePoolReusesObjectsPerPrefabUpToItsMaximum() {
		Run("click START GAME");
		ObjectPool pool = ObjectPool.Pool;
		GameObject bullet = pool.GetObject(Player.BulletPrefab, new Vector3(0, 0, 90), Quaternion.identity);
		bullet.rigidbody.velocity = new Vector3(5, 0, 0);
		pool.ReturnObject(bullet);
		// The pool is per prefab: asking for the player's object does not get the returned bullet.
		Assert.NotSame(bullet, pool.GetObject(GameObject.Find("Player")));
		Assert.Same(bullet, pool.GetObject(Player.BulletPrefab));
		Assert.Equal(0, bullet.rigidbody.velocity.x);

		pool.MaximumObjectsPerPool = 1;
		GameObject second = pool.GetObject(Player.BulletPrefab);
		pool.ReturnObject(bullet);
		pool.ReturnObject(second);
		Assert.False(bullet == null);
		// With a maximum of 1, the second return is over the limit and is destroyed; the first
		// stays pooled.
		Assert.True(second == null);
	}
}
