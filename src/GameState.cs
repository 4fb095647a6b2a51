/*
 * Defines the abstract state with five hooks that GameManager drives: activate and deactivate on
 * each switch, then update, fixed update and GUI every frame, plus the concrete menu, play,
 * settings and win states. States never call GameManager directly; they broadcast "ChangeState"
 * with the target Type, and GameManager's listener turns that into SetState, which deactivates the
 * old state before activating the new one. Because GameManager caches one instance per type, each
 * state object and its fields persist across visits. Pausing states set Time.timeScale to 0 on
 * activation and back to 1 on deactivation.
 */
using System;
using UnityEngine;

// Base class for game state
public abstract class GameState
{
    public abstract void OnActivate();
    public abstract void OnDeactivate();
    public abstract void OnUpdate();
    public abstract void OnFixedUpdate();
    public abstract void OnGUIUpdate();
}


/// <summary>
/// Pause menu reached from play with Escape; Escape or the first button resumes play, and
/// OnDeactivate restores the time scale on the way out.
/// </summary>
public class GameMenuGameState : GameState
{
    public override void OnActivate()
    {
        Time.timeScale = 0f;
    }

    public override void OnDeactivate()
    {
        Time.timeScale = 1f;
    }

    public override void OnUpdate()
    {
       if (Input.GetKeyDown(KeyCode.Escape))
		{
			Messenger.Broadcast<System.Type>("ChangeState", typeof(PlayingGameState)); 
		}
    }

    public override void OnFixedUpdate()
    {
    }

    public override void OnGUIUpdate()
    {
        // Integer division centres the 320 by 320 box: on a 1920 by 1080 screen pos is (960 - 160,
        // 540 - 160) = (800, 380), and every button is offset from that corner.
        Vector2 pos = new Vector2(Screen.width/2 - 160, Screen.height/2 - 160);
        GUI.Box(new Rect(pos.x, pos.y, 320, 320), string.Empty);

        if (GUI.Button(new Rect(pos.x + 34f, pos.y + 40f, 252f, 35), "RETURN TO GAME"))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(PlayingGameState));
        }

        if (GUI.Button(new Rect(pos.x + 70f, pos.y + 210f, 180f, 25f), "SETTINGS"))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(SettingsMenuGameState));
        }

        if (GUI.Button(new Rect(pos.x + 70f, pos.y + 260f, 180f, 25f), "EXIT TO MAIN MENU"))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(MainMenuGameState));
        }
    }
}

public class MainMenuGameState : GameState
{
    public override void OnActivate()
    {
        // Loads the scene only when it is not already current, so re-entering the state inside
        // that scene does not reload it.
        if (Application.loadedLevelName != "MainMenu")
            Application.LoadLevel("MainMenu");
    }

    public override void OnDeactivate()
    {
    }

    public override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public override void OnFixedUpdate()
    {
    }

    public override void OnGUIUpdate()
    {
        Vector2 pos = new Vector2(Screen.width / 2 - 160, Screen.height / 2 - 110 );
        
        GUI.Box(new Rect(pos.x, pos.y, 320, 265), string.Empty);
        if (GUI.Button(new Rect(pos.x + 34f, pos.y + 40f, 252f, 25f), "START GAME"))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(PlayingGameState));
        }
        if (GUI.Button(new Rect(pos.x + 70, pos.y + 150, 180, 25), "SETTINGS"))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(SettingsMenuGameState));
        }
        if (GUI.Button(new Rect(pos.x + 100, pos.y + 200, 120, 25), "EXIT"))
        {
            Application.Quit();
        }
    }
}


public class PlayingGameState : GameState
{
    private ScoreManager scoreManager;
    /// <summary>
    /// The field initializer runs before the constructor body, so the ScoreManager receives 400;
    /// changing WinningScore later affects the win check in OnUpdate but not the goal already
    /// passed in.
    /// </summary>
    public int WinningScore = 400;
    public PlayingGameState()
    {
        scoreManager = new ScoreManager(WinningScore);
    }
	
    public override void OnActivate()
    {
        // Returning from the pause menu finds "Playing" already loaded, so play resumes without
        // reloading the scene.
        if (Application.loadedLevelName != "Playing")
            Application.LoadLevel("Playing");
        scoreManager.OnActivate();
        
    }

    public override void OnDeactivate()
    {
        scoreManager.OnDeactivate();
    }

    public override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(GameMenuGameState));
        }
        // The win check reads the player's Score, not the ScoreManager total; it runs after the
        // Escape check, so both broadcasts can fire in one frame.
        if (PlayerComponent.CurrentPlayer != null && PlayerComponent.CurrentPlayer.Score >= WinningScore)
            Messenger.Broadcast<System.Type>("ChangeState", typeof(WinGameState));
    }

    public override void OnFixedUpdate()
    {
    }

    public override void OnGUIUpdate()
    {
        if (scoreManager != null)
            scoreManager.ShowGUI();
    }
}

public class SettingsMenuGameState : GameState
{
    /// <summary>
    /// Pending quality index, read from QualitySettings on activation and only written back when
    /// the state is left.
    /// </summary>
    private int newQualityLevel;
    private string currentQualityName;

    public override void OnActivate()
    {
        newQualityLevel = QualitySettings.GetQualityLevel();
    }

    public override void OnDeactivate()
    {
        // Applying on deactivation means every exit, by Escape or the APPLY button, commits the
        // slider value.
        ApplySettings();
    }

    public override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The loaded scene tells where settings were opened from: in "Playing" it returns to
            // the pause menu, otherwise to the main menu.
            if (Application.loadedLevelName == "Playing")
            {
                Messenger.Broadcast<System.Type>("ChangeState", typeof(GameMenuGameState));            
            }
            else
            {
                Messenger.Broadcast<System.Type>("ChangeState", typeof(MainMenuGameState));            
            }
        }
    }

    public override void OnFixedUpdate()
    {

    }

    public override void OnGUIUpdate()
    {
        currentQualityName = QualitySettings.names[newQualityLevel];
        
        Vector2 pos = new Vector2(Screen.width / 2 - 160, Screen.height / 2 - 110);
        GUI.Box(new Rect(pos.x, pos.y, 320, 220), string.Empty);

        GUI.Label(new Rect(pos.x + 40f, pos.y + 40f, 240f, 40f), "QUALITY SETTING");
        // The slider returns a float from 0 to 5; rounding snaps it to a whole level, so 2.6
        // becomes 3.
        newQualityLevel = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(pos.x + 40f, pos.y + 70f, 240f, 40f), newQualityLevel, 0, 5));
        GUI.Label(new Rect(pos.x + 40f, pos.y + 90f, 240f, 40f), currentQualityName);

        if (GUI.Button(new Rect(pos.x + 70f, pos.y + 160f, 180f, 30f), "APPLY"))
        {
            if (Application.loadedLevelName == "Playing")
            {
                Messenger.Broadcast<System.Type>("ChangeState", typeof(GameMenuGameState));            
            }
            else
            {
                Messenger.Broadcast<System.Type>("ChangeState", typeof(MainMenuGameState));            
            }
        }
            
    }

    private void ApplySettings()
    {
        QualitySettings.SetQualityLevel(newQualityLevel);
    }
}

public class WinGameState : GameState
{
    public override void OnActivate()
    {
        // Freezes time while the win message shows; OnDeactivate restores it when Escape sends the
        // player to the main menu.
        Time.timeScale = 0f;
    }

    public override void OnDeactivate()
    {
        Time.timeScale = 1f;
    }

    public override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Messenger.Broadcast<System.Type>("ChangeState", typeof(MainMenuGameState));
        }
    }

    public override void OnFixedUpdate()
    {
    }

    public override void OnGUIUpdate()
    {
        GUI.Box(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 10, 140, 20), "YOU WIN!");
    }
}
