/*
 * Draws two menu screens onto the shared spriteBatch: a paged high-score table and a single-image
 * "other games" page. Both start with DrawMenuBackground and make only draw calls, so the caller
 * must already have begun the sprite batch and must end it afterwards. The table reads the scroll
 * offset startingDisplayScore, the mode index gameTypeFilter and
 * Program.CurrentHighScores.FilteredHighScores, and it stores the displayed mode name in
 * highScoreName. DrawOtherGames reads currentOtherGame.
 */
#region Using Statements
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace HyperShip
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Layers the background, header art, left and right arrows and column headings. It then
        /// draws a window of at most eight score rows, the key hints and the centered mode title.
        /// </summary>
        void DrawHighScores(GameTime gameTime)
        {
            DrawMenuBackground();
            spriteBatch.Draw(highScores, new Rectangle(0, 0, highScores.Width, highScores.Height), Color.White);
            spriteBatch.Draw(arrowLeft, new Rectangle(200, 198, arrowLeft.Width, arrowLeft.Height), Color.White);
            spriteBatch.Draw(arrowRight, new Rectangle(1040, 198, arrowRight.Width, arrowRight.Height), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "#", new Vector2(150, 245), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Name", new Vector2(200, 245), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Score", new Vector2(450, 245), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Max Speed", new Vector2(600, 245), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Waves", new Vector2(800, 245), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Date", new Vector2(980, 245), Color.White);
            int count = 0;
            int scoreIndex = startingDisplayScore;
            // Shows rows from startingDisplayScore to seven past it, stopping early at the end of
            // the list, so an empty list shows only the headings and hints. The rank is the
            // 1-based index, and each row sits 30 pixels below the previous one, so the third row
            // (count 2) is at y 340.
            while (scoreIndex < Program.CurrentHighScores.FilteredHighScores.Count && scoreIndex < startingDisplayScore + 8)
            {
                spriteBatch.DrawString(scoreSpriteFont, (scoreIndex + 1).ToString(), new Vector2(150, 280 + count * 30), Color.Yellow);
                spriteBatch.DrawString(scoreSpriteFont, Program.CurrentHighScores.FilteredHighScores[scoreIndex].Name, new Vector2(200, 280 + count * 30), Color.Yellow);
                StringBuilder scoreText = new StringBuilder();
                scoreText.Append(Convert.ToInt32(Program.CurrentHighScores.FilteredHighScores[scoreIndex].Score).ToString());
                // Left-pads with zeros to eight characters, so 1234 becomes 00001234; longer
                // values are left as they are.
                while (scoreText.Length < 8)
                    scoreText.Insert(0, "0");
                spriteBatch.DrawString(scoreSpriteFont, scoreText, new Vector2(450, 280 + count * 30), Color.Yellow);
                StringBuilder maxSpeedText = new StringBuilder();
                maxSpeedText.Append(Convert.ToInt32(Program.CurrentHighScores.FilteredHighScores[scoreIndex].MaxSpeed).ToString());
                // Pads to four characters the same way, so 95 shows as 0095.
                while (maxSpeedText.Length < 4)
                    maxSpeedText.Insert(0, "0");
                spriteBatch.DrawString(scoreSpriteFont, maxSpeedText, new Vector2(640, 280 + count * 30), Color.Yellow);
                StringBuilder wavesText = new StringBuilder();
                wavesText.Append(Program.CurrentHighScores.FilteredHighScores[scoreIndex].Waves.ToString());
                // Pads waves to three characters, so 7 becomes 007.
                while (wavesText.Length < 3)
                    wavesText.Insert(0, "0");
                spriteBatch.DrawString(scoreSpriteFont, wavesText, new Vector2(820, 280 + count * 30), Color.Yellow);
                spriteBatch.DrawString(scoreSpriteFont, Program.CurrentHighScores.FilteredHighScores[scoreIndex].ScoreDate.ToShortDateString(), new Vector2(950, 280 + count * 30), Color.Yellow);
                count++;
                scoreIndex++;
            }
            spriteBatch.DrawString(scoreSpriteFont, "UP / DOWN - SCROLL SCORES", new Vector2(600, 560), Color.Red);
            spriteBatch.DrawString(scoreSpriteFont, "Left / Right - toggle Game Mode", new Vector2(600, 590), Color.Red);
            spriteBatch.DrawString(scoreSpriteFont, "Y - why no online scoring", new Vector2(600, 620), Color.Red);
            // Takes the stored mode name for the current filter and inserts a space for the four
            // listed reverse modes. Any other name is shown unchanged, centered at y 194 between
            // the arrows.
            highScoreName = gametypes[gameTypeFilter];
            if (highScoreName == "NormalReverse") highScoreName = "Normal Reverse";
            else if (highScoreName == "HardcoreReverse") highScoreName = "Hardcore Reverse";
            else if (highScoreName == "SuperSpeedReverse") highScoreName = "SuperSpeed Reverse";
            else if (highScoreName == "CoinDownReverse") highScoreName = "CoinDown Reverse";
            Utilities.DrawCentered(menuSpriteFont, highScoreName, 194, Color.Red, spriteBatch);
         }

        void DrawOtherGames()
        {
            DrawMenuBackground();
            // Values 1 to 5 each draw one full-screen image from the top-left corner; any other
            // value leaves only the menu background.
            switch (currentOtherGame)
            {
                case 1:
                    spriteBatch.Draw(otherGames1, Vector2.Zero, Color.White);
                break;
                case 2:
                    spriteBatch.Draw(otherGames2, Vector2.Zero, Color.White);
                break;
                case 3:
                    spriteBatch.Draw(otherGames3, Vector2.Zero, Color.White);
                break;
                case 4:
                    spriteBatch.Draw(otherGames4, Vector2.Zero, Color.White);
                break;
                case 5:
                    spriteBatch.Draw(otherGames5, Vector2.Zero, Color.White);
                break;
            }
        }
    }
}
