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
}
