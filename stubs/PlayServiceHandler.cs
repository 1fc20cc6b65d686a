// Stand-in for the Google Play Games leaderboard, which can't be had here: the score is written to the
// console.
using System;

public class PlayServiceHandler
{
    public static void addScoreToLeaderBoard(string leaderboardId, int score)
    {
        Console.WriteLine("leaderboard " + leaderboardId + ": " + score);
    }
}
