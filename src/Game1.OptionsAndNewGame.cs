/*
 * Renders the options menu and resets every ship when a new game is prepared. DrawOptions paints
 * the menu background, the options image, the highlight and the coin. It then draws three option
 * labels, showing in white only the one held in currentGameState.CurrentOptionMenuOption. Last it
 * draws the rumble text and two five-pip volume bars read from currentMusic. SetupNewGame clears
 * the award flag and counters, resets the camera field, then walks every entry in
 * currentShips.CurrentShips, calling ResetShip and overwriting score, coins, statistics and lives
 * according to the current game mode.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace HyperShip
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Items are drawn in the order background, options image, highlight, coin, labels and
        /// indicators. The options image is placed at the top-left corner at its own pixel size,
        /// and every later row is positioned from the shared offsets below.
        /// </summary>
        private void DrawOptions()
        {
            // Draw the background. 
            DrawMenuBackground();

            // Draw the background image first
            spriteBatch.Draw(options, new Rectangle(0, 0, options.Width, options.Height), Color.White);

            // Draw the highlight
            spriteBatch.Draw(menuHighlightLong, menuHighlightPosition, Color.White);

            // Shifts every row up by 30 pixels. The label, pip and rumble rows, nominally at 300,
            // 350 and 400, end up at 270, 320 and 370, with the arrows at 374. Changing this value
            // moves the whole block together.
            float heightOffset = -30f;

            // Draw the coin first
            menuCoin.Draw(spriteBatch, false);

            // This source rectangle is sized from toggleOn and reused for toggleOff too, so both
            // pip textures are expected to be the same size. A larger toggleOff would be cropped
            // to toggleOn's width and height.
            Rectangle toggleRectangle = new Rectangle(0, 0, toggleOn.Width, toggleOn.Height);

            // Draw the cursor/pointer
            switch (currentGameState.CurrentOptionMenuOption)
            {
                // Each case draws all three labels at x 230, 50 pixels apart, in white for the
                // selected option and gray for the other two. A value matching no case draws no
                // labels at all.
                case GameState.OptionsMenuOption.SoundEffectVolume:
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Sound Volume", new Vector2(230f, 300f + heightOffset), Color.White, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Music Volume", new Vector2(230f, 350f + heightOffset), Color.Gray, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Rumble", new Vector2(230f, 400f + heightOffset), Color.Gray, spriteBatch);
                    break;
                case GameState.OptionsMenuOption.MusicVolume:
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Sound Volume", new Vector2(230f, 300f + heightOffset), Color.Gray, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Music Volume", new Vector2(230f, 350f + heightOffset), Color.White, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Rumble", new Vector2(230f, 400f + heightOffset), Color.Gray, spriteBatch);
                    break;
                // Only the Rumble row gets left and right arrows, at x 685 and 800, bracketing the
                // On/Off text at x 720. The arrows sit 4 pixels lower than the label row: 374
                // against 370 after the offset.
                case GameState.OptionsMenuOption.Rumble:
                    spriteBatch.Draw(arrowLeft, new Rectangle(685, Convert.ToInt32(404f + heightOffset), arrowLeft.Width, arrowLeft.Height), Color.White);
                    spriteBatch.Draw(arrowRight, new Rectangle(800, Convert.ToInt32(404f + heightOffset), arrowRight.Width, arrowRight.Height), Color.White);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Sound Volume", new Vector2(230f, 300f + heightOffset), Color.Gray, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Music Volume", new Vector2(230f, 350f + heightOffset), Color.Gray, spriteBatch);
                    Utilities.DrawFontWithShadow(menuSpriteFont, @"Rumble", new Vector2(230f, 400f + heightOffset), Color.White, spriteBatch);
                    break;
            }

            // Added to every indicator x position, so the rumble text and the first pip start at
            // 720. The five pips then follow at 30-pixel steps: 720, 750, 780, 810 and 840.
            float toggleOffset = 70f;

            // Draw the rumble indicator
            if (currentGameState.EnableRumble)
            {
                // The On/Off text is drawn gray in both states, whichever option is selected.
                Utilities.DrawFontWithShadow(menuSpriteFont, @"On", new Vector2(toggleOffset + 650f, 400f + heightOffset), Color.Gray, spriteBatch);
            }
            else
            {
                Utilities.DrawFontWithShadow(menuSpriteFont, @"Off", new Vector2(toggleOffset + 650f, 400f + heightOffset), Color.Gray, spriteBatch);
            }

            // Draw the sound effect indicator
            int soundEffectHeight = 300;
            // The level is converted to an int and picks how many of the five pips are lit,
            // counting from the left. Values outside 0 to 5 match no case and leave this row
            // without pips.
            switch (Convert.ToInt32(currentMusic.CurrentSoundEffectVolumeLevel))
            {
                // At level 0 all five pips use the unlit texture, so the row still shows an empty
                // bar rather than nothing.
                case 0:
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                // Each higher case swaps one more leftmost pip from toggleOff to toggleOn. Any
                // change to pip count, spacing or texture must be repeated in every case here and
                // in the music switch below.
                case 1:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                case 2:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                // Example: level 3 lights the pips at 720, 750 and 780 and leaves 810 and 840
                // unlit.
                case 3:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                // Level 4 lights 720 through 810 and leaves only the pip at 840 unlit.
                case 4:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                // Level 5 is the highest level this bar can show, with all five pips lit.
                case 5:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 740f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 770f, soundEffectHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
            }

            // Draw the music level indicator
            int musicHeight = 350;
            // Uses the same five-pip layout as the sound row, drawn 50 pixels lower at y 320 after
            // the offset, from the music volume level. Out-of-range values likewise draw no pips.
            switch (Convert.ToInt32(currentMusic.CurrentMusicVolumeLevel))
            {
                case 0:
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                case 1:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                case 2:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                case 3:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                case 4:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOff, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
                // Full music bar, matching the sound row's level 5.
                case 5:
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 650f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 680f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 710f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 740f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(toggleOn, new Vector2(toggleOffset + 770f, musicHeight + heightOffset), toggleRectangle, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
            }
        }

        // Setup to reset after a player has died
        private void SetupNewGame(bool resetSelected, Camera currentCamera)
        {
            // Clears the all-waves award flag and its counter so a new run starts with no credit
            // carried over from the previous one.
            currentAwardments.CompleteAllWaves = false;
            completedAllWavesCount = 0;

            // Reset the camera
            this.currentCamera.Reset();

            // Both flags start false for the new run, before any ship state is rebuilt.
            gameOverSaveComplete = false;
            updateShotPositions = false;

            // Reset all the active ships
            for (int i = 0; i < currentShips.CurrentShips.Count(); i++)
            {
                // Records whether the ship was sitting out before ResetShip runs, because its
                // status is restored from this value afterwards.
                bool shipWasAlreadyInActive = false;

                if (currentShips.CurrentShips[i].CurrentStatus == Ship.Status.InActive)
                {
                    shipWasAlreadyInActive = true;
                }

                // ResetShip receives the camera parameter, while the reset just above targets the
                // field through this. The active player count and game mode are also passed in, so
                // they must already hold their new values when SetupNewGame is called.
                currentShips.CurrentShips[i].ResetShip(currentShips.CurrentActivePlayers, currentCamera, currentGameState.CurrentGameMode);

                // Puts an inactive ship back to InActive whatever status ResetShip left, so a
                // player who was not in the game stays out of the new one.
                if (shipWasAlreadyInActive)
                {
                    currentShips.CurrentShips[i].CurrentStatus = Ship.Status.InActive;
                }
                
                // Clears any respawn invulnerability time and sets the speed straight along the y
                // axis at Program.LevelSpeed, overriding whatever ResetShip set.
                currentShips.CurrentShips[i].InvunerableOnRespawnTimer = 0f;
                currentShips.CurrentShips[i].Speed = new Vector2(0f, Program.LevelSpeed);

                // Reset the score to 0
                currentShips.CurrentShips[i].Score = 0f;

                // Reset the coins collected to 0
                currentShips.CurrentShips[i].Coins = 0;

                // Per-run statistics are zeroed here alongside score and coins.
                currentShips.CurrentShips[i].HighSpeedReached = 0f;
                currentShips.CurrentShips[i].SpaceMinesDetroyed = 0;

                // Setting Length to 0 empties the StringBuilder in place before the eight zeros
                // are appended. The score text then reads 00000000 instead of growing longer with
                // each reset.
                currentShips.CurrentShips[i].ScoreDisplayString.Length = 0;
                currentShips.CurrentShips[i].ScoreDisplayString.Append(@"00000000");

                // The green coin count, wave count and the collected and fired flags all restart
                // for the new game.
                currentShips.CurrentShips[i].GreenCoinCount = 0;
                currentShips.CurrentShips[i].WavesCompleted = 0;

                currentShips.CurrentShips[i].CollectedSloth = false;
                currentShips.CurrentShips[i].HasFiredThisWave = false;

                // When resetSelected is true, every ship becomes InActive regardless of the status
                // restored above, so no ship stays active.
                if (resetSelected)
                {
                    currentShips.CurrentShips[i].CurrentStatus = Ship.Status.InActive;
                }

                // How many lives does the player get
                if (currentGameState.CurrentGameMode != GameState.GameMode.Hardcore && currentGameState.CurrentGameMode != GameState.GameMode.CoinDown)
                {
                    // Every mode other than Hardcore and CoinDown gives three lives. The two
                    // branches below cover those modes, and both set 0.
                    currentShips.CurrentShips[i].Lives = 3;
                }
                else if (currentGameState.CurrentGameMode == GameState.GameMode.Hardcore)
                {
                    // 1 life only for hardcore
                    currentShips.CurrentShips[i].Lives = 0;
                }
                else if (currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
                {
                    // No lives for coin down
                    currentShips.CurrentShips[i].Lives = 0;
                    // CoinDown overrides the Coins value of 0 set earlier in this loop, so this
                    // branch must stay after that line. Both Coins and CurrentCoinCount start at
                    // 50.
                    currentShips.CurrentShips[i].Coins = 50;
                    currentShips.CurrentShips[i].CurrentCoinCount = 50;
                }

                // Reset previous positions for trails
                currentShips.CurrentShips[i].PreviousPosition1 = currentShips.CurrentShips[i].Position;
                // Position is read after ResetShip, so all three trail points collapse onto the
                // ship's new position. No trail then stretches back to where the ship was before
                // the reset.
                currentShips.CurrentShips[i].PreviousPosition2 = currentShips.CurrentShips[i].Position;
                currentShips.CurrentShips[i].PreviousPosition3 = currentShips.CurrentShips[i].Position;
            }
        }
    }
}
