using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// This deals with the upper level states of the game, such as playing, in menu and so on.
// It keeps and updates a reference to the current state, executes transitions between states
// and what states the game can be in.

public class GameManager : MonoBehaviour
{
    public static GameManager Manager;
    /// <summary>
    /// The current state the game is in
    /// </summary>
    private GameState currentState;

    /// <summary>
    /// Contains a dictionary of all states the game can go into
    /// </summary>
    private Dictionary<Type, object> gameStates = new Dictionary<Type, object>();
    
    /// <summary>
    /// Returns the current state of the game
    /// </summary>
    public GameState State
    {
        get { return currentState; }
    }

    /// <summary>
    /// Sets the state of the game by class - via generics
    /// </summary>
    public void SetState<T>() where T : GameState, new()
    {
        // The old state is always deactivated before the new one is looked up, so OnDeactivate
        // runs even when the same type is set again.
        if (currentState != null)
        {
            currentState.OnDeactivate();
        }

        // States are cached by type; the one instance per type keeps its fields across visits.
        T newState = TryGetState<T>();

        if (newState == null)
        {
            newState = new T();
            gameStates.Add(typeof(T), newState);
        }

        // Set new state
        currentState = newState;

        if (currentState != null)
        {
            currentState.OnActivate();
        }
    }

    /// <summary>
    /// Sets the state of the game by class
    /// </summary>
    public void SetState(Type gameStateType)
    {
        if (currentState != null)
        {
            currentState.OnDeactivate();
        }

		GameState newState;
		object value;
		if (gameStates.TryGetValue(gameStateType, out value))
			newState = (GameState)value;
		else 
		{
			// Needs a public parameterless constructor; a type that is not a GameState fails the
			// cast.
			newState = (GameState)Activator.CreateInstance(gameStateType);
			gameStates.Add(gameStateType, newState);
		}
 
        // Set new state
        currentState = newState;

        if (currentState != null)
        {
            currentState.OnActivate();
        }
    }

    /// <summary>
    /// Remove a statetype of state from the game. It can no longer be returned to.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void RemoveState<T>() where T : GameState
    {
		object value;
		if (gameStates.TryGetValue(typeof(T), out value))
		{
			T foundState = (T)value;
			foundState.OnDeactivate();
			gameStates.Remove(typeof (T));
		}
    }

    /// <summary>
    /// Returns null for a type never set or already removed.
    /// </summary>
    public T TryGetState<T>() where T : GameState
    {
		object value;
		if (gameStates.TryGetValue(typeof(T), out value)) 
			return (T)value;
		else
			return null;
    }

    
    
    void Awake() {
        // Always run in the background
        Application.runInBackground = true;
        // Keeps the manager, its current state and its ChangeState listener alive across the
        // LoadLevel calls that states make.
        DontDestroyOnLoad(this);
        // Setup  managers
        if (Manager == null) {
			Manager = this;
		}
        Messenger.AddListener<System.Type>("ChangeState", SetState);
        Messenger.MarkAsPermanent("ChangeState");

        // Startup always enters the main menu.
        SetState<MainMenuGameState>();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<System.Type>("ChangeState", SetState);
    }

    void Update()
    {
        if ( currentState != null )
            currentState.OnUpdate();
    }

    void FixedUpdate()
    {
        if (currentState != null)
            currentState.OnFixedUpdate();
    }

    void OnGUI()
    {
        if (currentState != null)
            currentState.OnGUIUpdate();
    }
}
