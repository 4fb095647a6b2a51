/*
 * Static flags, which persist across scene loads, decide which of five scene objects, found by
 * name when the scene starts, are shown: start prompt, win message, loss message with or without
 * the score rank, and restart prompt.
 */
using UnityEngine;

public class gameStatus : MonoBehaviour 
{
    public static bool isGameOver = false;
    public static bool isOutOfTrack = false;
    public static bool isGameFinished = false;
    public static bool isGameStart = true;
    public static int score;
    public GameObject Congratulations;
    public GameObject YouLose;
    public GameObject PlayAgain;
    public GameObject StartGame;
    public GameObject GameLoseRank;

    void Awake()
    {
    }

    void Start()
    {
        Congratulations = GameObject.Find("1-Congratulations");
        YouLose = GameObject.Find("2-You Lose");
        PlayAgain = GameObject.Find("3-Restart Game");
        StartGame = GameObject.Find("5-Start Game");
        GameLoseRank = GameObject.Find("6-Rank");

        // The rank text is set before the branches, so it holds the latest score even while
        // hidden.
        GameLoseRank.GetComponent<TextMesh>().text = "Score: " + score;

        // The checks run in order, so isGameStart wins over the others; with no flag set the
        // objects keep their scene state.
        if (isGameStart)
        {
            Congratulations.active = false;
            YouLose.active = false;
            PlayAgain.active = false;           
            GameLoseRank.active = false;
            StartGame.active = true;

        }
        else if (isGameOver)
        {
            Congratulations.active = false;
            GameLoseRank.active = true;
            YouLose.active = true;
            PlayAgain.active = true;
            StartGame.active = false;
        }
        else if (isGameFinished)
        {
            Congratulations.active = true;
            YouLose.active = false;
            GameLoseRank.active = false;
            PlayAgain.active = true;
            StartGame.active = false;
        }
        else if (isOutOfTrack)
        {
            // Leaving the track shows the same screen as game over but without the score rank.
            Congratulations.active = false;
            YouLose.active = true;
            GameLoseRank.active = false;
            PlayAgain.active = true;
            StartGame.active = false;
        }
       
    }

    void Update()
    {

    }
}
