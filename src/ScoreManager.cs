/*
 * Keeps a score and a life count and listens for "AddScore" messages only between OnActivate and
 * OnDeactivate, which PlayingGameState calls as play starts and stops. Each added amount is summed
 * here, copied to the static gameStatus.score and passed to the current player; ShowGUI draws
 * score and lives as rich-text labels.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    private int score;
    private int life;
    public Font specific_font;
    private int goal;

    public ScoreManager(int goalScore) {
        goal = goalScore;
    }

    public int Score {
        get { return score; }
    }

    void Start () {
        life = 4;
    }
    
    public int Goal {
        get { return goal; }
    }
    
    /// <summary>
    /// Each activation adds one listener and each deactivation removes it, so a pause-and-resume
    /// cycle leaves a single subscription.
    /// </summary>
    public void OnActivate() {
        Messenger.AddListener<int>("AddScore", AddScore);
        Messenger.MarkAsPermanent("AddScore");
    }
    
    public void OnDeactivate() {
        Messenger.RemoveListener<int>("AddScore", AddScore);
    }
    
    public void AddScore(int addScore) {
        score += addScore;
        gameStatus.score = score;
        // Every kill's points also reach the player's Score, which decides the win.
        PlayerComponent.CurrentPlayer.AddScore(addScore);
    }
    
    public void increaseLife() {
        life++;
    }
    
    public void decreaseLife() {
        life--;
    }
    
	void checkScore() {
		if (score >= goal)
			Messenger.Broadcast<System.Type>("ChangeState", typeof(WinGameState));
	}

    public void ShowGUI() {
        GUI.skin.font = specific_font;     
        GUI.Label(new Rect(20,20,120,40),"<b><color=blue><size=18>Score : </size></color><color=blue><size=18>"+score.ToString()+"</size></color></b>");
        GUI.Label(new Rect(Screen.width - 100,20,120,40),"<b><color=blue><size=18>Life : </size></color><color=blue><size=18>"+life.ToString()+"</size></color></b>");
    }
}
