/*
 * Runs the round. Start resets per-scene state and shows the stored high score. StartGame
 * activates the generators once, IncreaseScore raises the score, enemy speed and saved high score,
 * and Dead ends the round. Static flags carry a one-time continue request into the next Start.
 */
using System;
using UnityEngine;

namespace GameScripts
{

    /// <summary>
    /// Has no behaviour; its Start is empty.
    /// </summary>
    public class ForeverRunning : MonoBehaviour
    {

        void Start()
        {
        }
    }


    public class GameController : MonoBehaviour
    {
        public GameObject brickGen, killergen, particles, player;
        public int Score;
        public bool GameStarted;
        public static int Highscore;
        public float enemySpeed = 11.5f;
        public bool isDead;
        public static bool onceContinued = false;
        public static bool fromContinue = false;

        public static GameController Instance { get; private set; }

        /// <summary>
        /// Has no scene-search fallback, so this returns null until Start has run.
        /// </summary>
        public static GameController GetInstance()
        {
            return Instance;
        }

        void Start()
        {
            isDead = false;
            // ContinueGame only sets onceContinued; the next Start turns it into fromContinue and
            // clears it, so exactly one start sees the continue.
            if (!onceContinued)
            {
                fromContinue = false;
            }
            else
            {
                fromContinue = true;
                onceContinued = false;
            }
            Instance = this;
            Score = 0;
            Highscore = PlayerPrefs.GetInt(Constants.HIGHSCORE, 0);
            UIController.GetInstance().ShowHighScore(Highscore);
        }

        public void StartGame()
        {
            if (!GameStarted)
            {
                Score = 0;
                GameStarted = true;
                brickGen.SetActive(true);
                killergen.SetActive(true);
                UIController.GetInstance().HideFingerAnim();
            }

        }

        public  void IncreaseScore(int incrementAmt)
        {
            Score += incrementAmt;
            // Speed rises by 0.01 per point from 11.5, so it stops growing after about 200 points.
            if (enemySpeed < 13.5f)
            {
                enemySpeed += 0.01f;
            }
            if (Score > Highscore)
            {
                Highscore = Score;
                PlayerPrefs.SetInt(Constants.HIGHSCORE, Highscore);
                UIController.GetInstance().ShowHighScore(Highscore);
            }
            UIController.GetInstance().ShowScore(Score);
        }

        public void Dead()
        {
            // A failed leaderboard submission is swallowed so the death effects and end panel
            // still appear.
            try
            {
                PlayServiceHandler.addScoreToLeaderBoard("YOUR_LEADERBOARD_ID", Highscore);
            }
            catch (Exception) { }

            particles.transform.position = player.transform.position;
            particles.SetActive(true); 
            UIController.GetInstance().ShowEndPanel();
            isDead = true;
        }

        public void ContinueGame()
        {
            onceContinued = true;
        }
    }

}       
