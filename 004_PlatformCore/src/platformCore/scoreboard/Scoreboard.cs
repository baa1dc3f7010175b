/*
 * Serializable shapes that JsonUtility fills from a scoreboard reply: a game name and ranked
 * entries.
 */
using System;

namespace platformCore.scoreboard{
    [Serializable]
    public class ScoreboardEntry{
        public string screenname;
        public int score;
        public int rank;
    }

    [Serializable]
    public class Scoreboard{
        public string game;
        public ScoreboardEntry[] scores;
    }
}
