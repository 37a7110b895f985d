using System.Collections.Generic;

namespace StarterGame2D
{
    /// <summary>
    /// Saved high scores, read from storage as XML under the name "playerscore".
    /// </summary>
    public class SaveData
    {
        public List<HighScore> Scores = new List<HighScore>();
    }

    public class HighScore
    {
        public int Score;
        public string GamerTag;
    }
}
