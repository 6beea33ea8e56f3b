/*
 * Turns the four players' gamepads into single menu and game input events by comparing each
 * player's current state with the state kept from the previous update. The "Pressed" methods
 * report a rising edge: the input is down now but was up before. The "Held" methods report an
 * input that was down in both states. Directions come from the D-pad or from either thumbstick
 * pushed past 0.25. The face, shoulder, Back and Start checks also record in lastPlayerIndex which
 * player triggered the event, and A, B and Start then call CheckForGoldUser.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HyperShip
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region HelperMethods

        #region ButtonPress
        /// <summary>
        /// Returns true on the one update where any player starts pushing left, on the D-pad or on
        /// either thumbstick. Each else-if returns at the first match, so one call reports at most
        /// one source. Nothing else is set here, and lastPlayerIndex is left untouched even though
        /// a particular player triggered the event.
        /// </summary>
        private bool AllLeftButtonPressed()
        {
            // A press needs the current state Pressed and the previous state Released. If the
            // previous-state fields held the same values as the current ones, this could never be
            // true, so they must hold the prior update's states.
            if ((player1GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Left == ButtonState.Released))
            {
                // D-pad left rising edge for player one.
                return true;
            }
            else if ((player2GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Left == ButtonState.Released))
            {
                // Same D-pad edge test for player two, reached only when player one's D-pad did
                // not match.
                return true;
            }
            else if ((player3GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Left == ButtonState.Released))
            {
                // D-pad left rising edge for player three.
                return true;
            }
            else if ((player4GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Left == ButtonState.Released))
            {
                // D-pad left rising edge for player four, the last D-pad check before the
                // thumbsticks are tested.
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.X >= -0.25f))
            {
                // The thumbstick counts as a left press only when X crosses the -0.25 line. For
                // example, a previous X of -0.1 and a current X of -0.6 returns true. If the next
                // update reads -0.7, the previous -0.6 fails the >= -0.25 test, so no second press
                // is reported. A value of exactly -0.25 is still treated as centred.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.X >= -0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.X >= -0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.X >= -0.25f))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.X >= -0.25f))
            {
                // The right thumbstick also counts as a left press here, and no menu flag is
                // checked in this method.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.X >= -0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.X >= -0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.X >= -0.25f))
            {
                // Last source checked, player four's right stick, before the method falls through
                // to false.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true while any player keeps pushing left across two updates in a row. This is
        /// the counterpart of AllLeftButtonPressed. On the first update of a push only that method
        /// is true. From the second update on only this one is true, as long as the input stays
        /// down.
        /// </summary>
        private bool AllLeftButtonHeld()
        {
            // Both states must be Pressed, so a tap that lasts a single update never reaches this
            // branch.
            if ((player1GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Left == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player2GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Left == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player3GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Left == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player4GamePadState.DPad.Left == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Left == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.X < -0.25f))
            {
                // The stick test mirrors the press test: previous X of -0.6 and current X of -0.7
                // are both below -0.25, so the result is true. Previous X of -0.1 and current X of
                // -0.6 gives false here, though the press method reports it.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.X < -0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.X < -0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.X < -0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.X < -0.25f))
            {
                return true;
            }
            else if (!isHighScoresMenu)
            {
                // The right thumbstick counts toward a held left only when isHighScoresMenu is
                // false. While it is true, only the D-pad and the left stick can produce a held
                // left.
                if ((player1GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.X < -0.25f))
                {
                    return true;
                }
                else if ((player2GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.X < -0.25f))
                {
                    return true;
                }
                else if ((player3GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.X < -0.25f))
                {
                    return true;
                }
                else if ((player4GamePadState.ThumbSticks.Right.X < -0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.X < -0.25f))
                {
                    return true;
                }
                else
                {
                    // No right stick is held left while outside the high scores menu, so the
                    // method reports no held left.
                    return false;
                }                
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true on the update where any player starts pushing right, on the D-pad or a
        /// thumbstick. It does not set lastPlayerIndex. Checks run player one to four, D-pad first,
        /// then the left stick, then the right stick.
        /// </summary>
        private bool AllRightButtonPressed()
        {
            // Rising edge on the D-pad: Pressed now and Released in the previous state.
            if ((player1GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Right == ButtonState.Released))
            {
                return true;
            }
            else if ((player2GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Right == ButtonState.Released))
            {
                return true;
            }
            else if ((player3GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Right == ButtonState.Released))
            {
                return true;
            }
            else if ((player4GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Right == ButtonState.Released))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.X <= 0.25f))
            {
                // The left stick gives a right press when X moves from at most 0.25 to above it.
                // For example, 0.2 then 0.5 returns true. Exactly 0.25 counts as not pushed, and
                // 0.5 then 0.8 returns false because the previous value is already past the line.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.X <= 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.X <= 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.X <= 0.25f))
            {
                return true;
            }
            else if (!isHighScoresMenu)
            {
                // The right-stick checks are skipped while isHighScoresMenu is true. In that menu
                // only the D-pad and the left stick can start a right press.
                if ((player1GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.X <= 0.25f))
                {
                    return true;
                }
                else if ((player2GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.X <= 0.25f))
                {
                    return true;
                }
                else if ((player3GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.X <= 0.25f))
                {
                    return true;
                }
                else if ((player4GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.X <= 0.25f))
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true while any player keeps pushing right in both the previous and current
        /// states. The right stick counts here whatever the value of isHighScoresMenu, because this
        /// method never reads that flag.
        /// </summary>
        private bool AllRightButtonHeld()
        {
            // D-pad right down in both states for player one.
            if ((player1GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Right == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player2GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Right == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player3GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Right == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player4GamePadState.DPad.Right == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Right == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.X > 0.25f))
            {
                // Left stick X above 0.25 in both states, for example 0.5 then 0.6.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.X > 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.X > 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.X > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.X > 0.25f))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.X > 0.25f))
            {
                // The right stick is tested with the same 0.25 threshold as the left.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.X > 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.X > 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Right.X > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.X > 0.25f))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true on the update where any player first presses A. It stores that player in
        /// lastPlayerIndex and calls CheckForGoldUser. Players are tested in order one to four. If
        /// several press A on the same update, the lowest-numbered one wins and the others' presses
        /// are not recorded by this call.
        /// </summary>
        private bool AllAButtonPressed()
        {
            if ((player1GamePadState.Buttons.A == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.A == ButtonState.Released))
            {
                // The index is assigned before CheckForGoldUser runs, so anything that method
                // reads from lastPlayerIndex already names this player.
                lastPlayerIndex = PlayerIndex.One;
                // CheckForGoldUser is called at most once per call, because each branch returns
                // straight after it.
                CheckForGoldUser();
                return true;
            }
            else if ((player2GamePadState.Buttons.A == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.A == ButtonState.Released))
            {
                // Player two is reached only when player one did not press A on this update.
                lastPlayerIndex = PlayerIndex.Two;
                CheckForGoldUser();
                return true;
            }
            else if ((player3GamePadState.Buttons.A == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.A == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                CheckForGoldUser();
                return true;
            }
            else if ((player4GamePadState.Buttons.A == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.A == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                CheckForGoldUser();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for B across all four players. Like A, it sets lastPlayerIndex to the
        /// first matching player and calls CheckForGoldUser. When it returns false, lastPlayerIndex
        /// keeps whatever value an earlier call left there.
        /// </summary>
        private bool AllBButtonPressed()
        {
            if ((player1GamePadState.Buttons.B == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.B == ButtonState.Released))
            {
                // Player one takes priority if several players press B on the same update.
                lastPlayerIndex = PlayerIndex.One;
                CheckForGoldUser();
                return true;
            }
            else if ((player2GamePadState.Buttons.B == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.B == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                CheckForGoldUser();
                return true;
            }
            else if ((player3GamePadState.Buttons.B == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.B == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                CheckForGoldUser();
                return true;
            }
            else if ((player4GamePadState.Buttons.B == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.B == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                CheckForGoldUser();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for Back that records the pressing player in lastPlayerIndex. Unlike A,
        /// B and Start, it does not call CheckForGoldUser.
        /// </summary>
        private bool AllBackButtonPressed()
        {
            if ((player1GamePadState.Buttons.Back == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.Back == ButtonState.Released))
            {
                // Only this field changes, so the method has no effect when no player presses
                // Back.
                lastPlayerIndex = PlayerIndex.One;
                return true;
            }
            else if ((player2GamePadState.Buttons.Back == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.Back == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                return true;
            }
            else if ((player3GamePadState.Buttons.Back == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.Back == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                return true;
            }
            else if ((player4GamePadState.Buttons.Back == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.Back == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for X across players one to four. It records the first matching player
        /// in lastPlayerIndex and calls nothing else.
        /// </summary>
        private bool AllXButtonPressed()
        {
            if ((player1GamePadState.Buttons.X == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.X == ButtonState.Released))
            {
                // Held X returns false, because the previous state is no longer Released.
                lastPlayerIndex = PlayerIndex.One;
                return true;
            }
            else if ((player2GamePadState.Buttons.X == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.X == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                return true;
            }
            else if ((player3GamePadState.Buttons.X == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.X == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                return true;
            }
            else if ((player4GamePadState.Buttons.X == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.X == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for Y with the same player order and lastPlayerIndex update as X.
        /// </summary>
        private bool AllYButtonPressed()
        {
            if ((player1GamePadState.Buttons.Y == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.Y == ButtonState.Released))
            {
                // Player one wins when more than one player presses Y on the same update.
                lastPlayerIndex = PlayerIndex.One;
                return true;
            }
            else if ((player2GamePadState.Buttons.Y == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.Y == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                return true;
            }
            else if ((player3GamePadState.Buttons.Y == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.Y == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                return true;
            }
            else if ((player4GamePadState.Buttons.Y == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.Y == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for the right shoulder button. It sets lastPlayerIndex to the first
        /// matching player.
        /// </summary>
        private bool AllRBPressed()
        {
            if ((player1GamePadState.Buttons.RightShoulder == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                // A press that began on an earlier update is not reported again until the button
                // is released and pressed anew.
                lastPlayerIndex = PlayerIndex.One;
                return true;
            }
            else if ((player2GamePadState.Buttons.RightShoulder == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                return true;
            }
            else if ((player3GamePadState.Buttons.RightShoulder == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                return true;
            }
            else if ((player4GamePadState.Buttons.RightShoulder == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for the left shoulder button, with the same player priority and index
        /// update as the right shoulder.
        /// </summary>
        private bool AllLBPressed()
        {
            if ((player1GamePadState.Buttons.LeftShoulder == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                // Player one's left shoulder just went down.
                lastPlayerIndex = PlayerIndex.One;
                return true;
            }
            else if ((player2GamePadState.Buttons.LeftShoulder == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                return true;
            }
            else if ((player3GamePadState.Buttons.LeftShoulder == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                return true;
            }
            else if ((player4GamePadState.Buttons.LeftShoulder == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Rising-edge test for Start. Like A and B, it stores the pressing player in
        /// lastPlayerIndex and then calls CheckForGoldUser.
        /// </summary>
        private bool AllStartButtonPressed()
        {
            if ((player1GamePadState.Buttons.Start == ButtonState.Pressed) && (previousPlayer1GamePadState.Buttons.Start == ButtonState.Released))
            {
                // Assigned before the CheckForGoldUser call, so that call sees the player who
                // pressed Start.
                lastPlayerIndex = PlayerIndex.One;
                CheckForGoldUser();
                return true;
            }
            else if ((player2GamePadState.Buttons.Start == ButtonState.Pressed) && (previousPlayer2GamePadState.Buttons.Start == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Two;
                CheckForGoldUser();
                return true;
            }
            else if ((player3GamePadState.Buttons.Start == ButtonState.Pressed) && (previousPlayer3GamePadState.Buttons.Start == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Three;
                CheckForGoldUser();
                return true;
            }
            else if ((player4GamePadState.Buttons.Start == ButtonState.Pressed) && (previousPlayer4GamePadState.Buttons.Start == ButtonState.Released))
            {
                lastPlayerIndex = PlayerIndex.Four;
                CheckForGoldUser();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true on the update where any player starts pushing up, on the D-pad or either
        /// thumbstick. It does not set lastPlayerIndex, and unlike the horizontal checks it never
        /// reads isHighScoresMenu.
        /// </summary>
        private bool AllUpPressed()
        {
            // D-pad up rising edge: Pressed now and Released in the previous state.
            if ((player1GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Up == ButtonState.Released))
            {
                return true;
            }
            else if ((player2GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Up == ButtonState.Released))
            {
                return true;
            }
            else if ((player3GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Up == ButtonState.Released))
            {
                return true;
            }
            else if ((player4GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Up == ButtonState.Released))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.Y <= 0.25f))
            {
                // Thumbstick Y is positive when pushed up. It counts when it rises past 0.25: 0.1
                // then 0.4 returns true, while 0.4 then 0.6 does not.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.Y <= 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.Y <= 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.Y <= 0.25f))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.Y <= 0.25f))
            {
                // The right stick is tested the same way as the left and counts as well.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.Y <= 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.Y <= 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.Y <= 0.25f))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true while any player keeps pushing up in both the previous and current states.
        /// It is false on the first update of a push, when AllUpPressed is true instead.
        /// </summary>
        private bool AllUpHeld()
        {
            // D-pad up down in both states.
            if ((player1GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer1GamePadState.DPad.Up == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player2GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer2GamePadState.DPad.Up == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player3GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer3GamePadState.DPad.Up == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player4GamePadState.DPad.Up == ButtonState.Pressed) && (previousPlayer4GamePadState.DPad.Up == ButtonState.Pressed))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Left.Y > 0.25f))
            {
                // Left stick Y above 0.25 in both states, for example 0.4 then 0.5.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Left.Y > 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Left.Y > 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Left.Y > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Left.Y > 0.25f))
            {
                return true;
            }
            else if ((player1GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer1GamePadState.ThumbSticks.Right.Y > 0.25f))
            {
                // The right-stick Y is counted here with no menu condition.
                return true;
            }
            else if ((player2GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer2GamePadState.ThumbSticks.Right.Y > 0.25f))
            {
                return true;
            }
            else if ((player3GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer3GamePadState.ThumbSticks.Right.Y > 0.25f))
            {
                return true;
            }
            else if ((player4GamePadState.ThumbSticks.Right.Y > 0.25f) && (previousPlayer4GamePadState.ThumbSticks.Right.Y > 0.25f))
            {
                // Final source checked, player four's right stick, before the method returns
                // false.
                return true;
            }
            else
                return false;
        }
        #endregion

        #endregion
    }
}
