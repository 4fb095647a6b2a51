using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test starts the game as play/ does and drives it with the typed commands a user has.
public class GameTests {
	readonly string start;

	public GameTests() {
		Messenger.eventTable.Clear();
		gameStatus.isGameStart = true;
		gameStatus.isGameOver = gameStatus.isGameFinished = gameStatus.isOutOfTrack = false;
		gameStatus.score = 0;
		start = Host.Start();
	}

	static string Run(params string[] commands) {
		return string.Concat(commands.Select(Host.Command));
	}

	static GameObject[] Tagged(string tag) {
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.tag == tag).ToArray();
	}

	static PlayerComponent Player { get { return PlayerComponent.CurrentPlayer; } }
	static int HudScore { get { return ((ScoreManager)Object.FindObjectOfType(typeof(ScoreManager))).Score; } }
	static GameState State { get { return GameManager.Manager.State; } }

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
		Assert.True(asteroid.position.x < at.x - 1.5f);
		Run("key Escape", "key Escape", "wait 1");
		Assert.IsType<PlayingGameState>(State);
		Assert.True(asteroid.position.x < at.x - 3.5f);

		Assert.Contains("[gui] Button: START GAME", Run("key Escape", "click EXIT TO MAIN MENU"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void FourHundredPointsWinWithTimeFrozenAndEscapeLeadsToAFreshGame() {
		string shown = Run("click START GAME", "touch on", "wait 6", "tilt -0.5", "wait 0.6", "tilt 0");
		WaitUntil(() => State is WinGameState);
		Assert.InRange(Player.Score, 400, 430);
		Assert.Contains("[gui] Box: YOU WIN!", Run("wait 1"));
		float time = Time.time;
		Run("wait 1");
		Assert.Equal(time, Time.time);

		Assert.Contains("[gui] Button: START GAME", Run("key Escape"));
		Assert.Contains("[gui] Label: Score : 0", Run("click START GAME"));
		Assert.Equal(0, Player.Score);
		Assert.IsType<PlayingGameState>(State);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DisablingTheMessengerHelperKeepsOnlyThePermanentEvents() {
		Run("click START GAME");
		Messenger.AddListener<int>("Other", n => { });
		GameObject.Find("MessengerHelper").SetActive(false);
		Assert.Equal(new[] { "AddScore", "ChangeState" }, Messenger.eventTable.Keys.OrderBy(k => k));
	}
}
