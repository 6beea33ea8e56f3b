/*
 * Input and housekeeping helpers for the Game1 partial class. The two down checks scan all four
 * gamepads, and the key checks read the keyboard, always comparing the current snapshot with the
 * previous one. AllDownPressed fires only on the frame a down input starts, while AllDownHeld
 * fires on every later frame it stays down. Down means the D-pad, or either thumbstick's Y below
 * -0.25. None of these methods change the state fields they read.
 */
namespace HyperShip
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Check if any player has hit down.
        /// </summary>
        /// <returns>True or False.</returns>
        private bool AllDownPressed()
        {
            // Edge test for players 1 to 4 in order, stopping at the first hit. D-pad down counts
            // only if it was not down in the previous snapshot. A stick counts when its Y drops
            // below -0.25 now after being at or above -0.25 before. So Y of -0.3 after -0.1 is a
            // press, -0.3 after -0.4 is not, and exactly -0.25 never counts as down.
            if (this.player1GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer1GamePadState.DPad.Down != ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player2GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer2GamePadState.DPad.Down != ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player3GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer3GamePadState.DPad.Down != ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player4GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer4GamePadState.DPad.Down != ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player1GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer1GamePadState.ThumbSticks.Left.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player2GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer2GamePadState.ThumbSticks.Left.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player3GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer3GamePadState.ThumbSticks.Left.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player4GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer4GamePadState.ThumbSticks.Left.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player1GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer1GamePadState.ThumbSticks.Right.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player2GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer2GamePadState.ThumbSticks.Right.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player3GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer3GamePadState.ThumbSticks.Right.Y >= -0.25f))
            {
                return true;
            }
            else if (this.player4GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer4GamePadState.ThumbSticks.Right.Y >= -0.25f))
            {
                return true;
            }
            else
            {
                // No pad started a down this frame, which includes all four pads idle or still
                // holding an earlier press.
                return false;
            }
        }

        /// <summary>
        /// Check if players are just holding down.
        /// </summary>
        /// <returns>True or False.</returns>
        private bool AllDownHeld()
        {
            // Uses the same inputs and threshold as AllDownPressed but needs down in both
            // snapshots. So it is false on the first frame of a press and true from the second
            // onward. Across different pads both methods can be true at once, for example one pad
            // starting a press while another holds.
            if (this.player1GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer1GamePadState.DPad.Down == ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player2GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer2GamePadState.DPad.Down == ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player3GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer3GamePadState.DPad.Down == ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player4GamePadState.DPad.Down == ButtonState.Pressed && (previousPlayer4GamePadState.DPad.Down == ButtonState.Pressed))
            {
                return true;
            }
            else if (this.player1GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer1GamePadState.ThumbSticks.Left.Y < -0.25f))
            {
                return true;
            }
            else if (this.player2GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer2GamePadState.ThumbSticks.Left.Y < -0.25f))
            {
                return true;
            }
            else if (this.player3GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer3GamePadState.ThumbSticks.Left.Y < -0.25f))
            {
                return true;
            }
            else if (this.player4GamePadState.ThumbSticks.Left.Y < -0.25f && (previousPlayer4GamePadState.ThumbSticks.Left.Y < -0.25f))
            {
                return true;
            }
            else if (this.player1GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer1GamePadState.ThumbSticks.Right.Y < -0.25f))
            {
                return true;
            }
            else if (this.player2GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer2GamePadState.ThumbSticks.Right.Y < -0.25f))
            {
                return true;
            }
            else if (this.player3GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer3GamePadState.ThumbSticks.Right.Y < -0.25f))
            {
                return true;
            }
            else if (this.player4GamePadState.ThumbSticks.Right.Y < -0.25f && (previousPlayer4GamePadState.ThumbSticks.Right.Y < -0.25f))
            {
                return true;
            }
            else
            {
                // Nothing was down in both snapshots on any pad, so a press only in the current
                // frame lands here.
                return false;
            }
        }

        /// <summary>
        /// Check if the spacebar is pressed.
        /// </summary>
        /// <returns>True or False.</returns>
        public bool SpaceBarPressed()
        {
            // Goes through KeyPressed, so holding Space gives true only on the frame it goes down.
            return KeyPressed(Keys.Space);
        }

        /// <summary>
        /// Check if enter is pressed
        /// </summary>
        /// <returns>True or False.</returns>
        public bool EnterPressed()
        {
            return KeyPressed(Keys.Enter);
        }

        /// <summary>
        /// Check is A is pressed.
        /// </summary>
        /// <returns>True or False.</returns>
        public bool APressed()
        {
            // Checks the keyboard A key, not a gamepad button, and gives a one-frame edge like the
            // other key checks.
            return KeyPressed(Keys.A);
        }

        /// <summary>
        /// CHeck if B is pressed.
        /// </summary>
        /// <returns>True or False.</returns>
        public bool BPressed()
        {
            // Checks the keyboard B key, with the same one-frame edge behaviour as APressed.
            return KeyPressed(Keys.B);
        }

        /// <summary>
        /// Check if a key went down this frame.
        /// </summary>
        /// <returns>True or False.</returns>
        private bool KeyPressed(Keys key)
        {
            // True only when the key is down now and was up in the previous snapshot. Down in
            // both, up in both, or released this frame all give false.
            return currentKeyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Clear all game collections.
        /// </summary>
        private void ClearCollections()
        {
            // Only the Waves list of currentLevel is emptied, so currentLevel must be set before
            // this is called.
            currentLevel.Waves.Clear();
        }

        /// <summary>
        /// Filter on game mode.
        /// </summary>
        /// <param name="x">The high score.</param>
        /// <returns>True or False.</returns>
        private bool MatchesGameTypeFilter(HighScore x)
        {
            // GameMode is converted with Convert.ToInt32 and compared to gameTypeFilter. The
            // signature fits a predicate over HighScore. For example, a mode converting to 2
            // matches only when gameTypeFilter is 2.
            return System.Convert.ToInt32(x.GameMode) == this.gameTypeFilter;
        }
    }
}
