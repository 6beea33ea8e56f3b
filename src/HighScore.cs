using System;
using System.Linq;
using HyperShip;
namespace HyperShip
{
    /// <summary>
    /// A single high score entry.
    /// </summary>
    public class HighScore : IComparable<HighScore>
    {
        public string Name;
        public float Score;
        public System.DateTime ScoreDate;
        public float MaxSpeed;
        public int Waves;
        public GameState.GameMode GameMode;
        /// <summary>
        /// Writes the entry as a semicolon-separated string.
        /// </summary>
        public string Encode() {
            // Fields are stored in the order that Decode reads them back by index, so both methods
            // must change together.
            object[] fields = new object[6];
            fields[0] = Name;
            fields[1] = Score;
            fields[2] = MaxSpeed;
            fields[3] = Waves;
            fields[4] = ScoreDate;
            // GameMode is written as its integer value; Decode casts that integer back to the
            // enum.
            fields[5] = Convert.ToInt32(GameMode);
            // Score, MaxSpeed and ScoreDate are formatted with the current culture, which is the
            // culture float.Parse and Convert.ToDateTime use in Decode.
            return String.Format("{0};{1};{2};{3};{4};{5}", fields);
        }
        /// <summary>
        /// Orders higher scores first.
        /// </summary>
        public int CompareTo(HighScore other) {
            // Higher scores return -1 so sorting puts them first, for example 500 against 300
            // gives -1; equal scores give 0.
            if (Score > other.Score) {
                return -1;
            }
            if (Score < other.Score) {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Reads the entry from a semicolon-separated string.
        /// </summary>
        public void Decode(string thisScoreString) {
            // Any parse failure is swallowed part-way: for "Ann;12.5;x", Name and Score are set,
            // then MaxSpeed fails and it and the fields after it keep their previous values.
            try {
                string[] sections;
                sections = thisScoreString.Split(';');
                Name = sections[0];
                Score = float.Parse(sections[1]);
                MaxSpeed = float.Parse(sections[2]);
                Waves = Convert.ToInt32(sections[3]);
                ScoreDate = Convert.ToDateTime(sections[4]);
                GameMode = (HyperShip.GameState.GameMode)Convert.ToInt32(sections[5]);
            } catch (Exception) {
            }
        }
        public HighScore() { }
    }
}
