/*
 * Draws each full-screen view of the game into the shared spriteBatch: the mode-select menu, the
 * in-game speed meter and game-over overlay, the intro sequences, title, credits, help and
 * awardments pages. It also loads a list of local gamer names from a storage container. Every draw
 * method reads fields the update code keeps, such as timers, menu selections and the current
 * level, and never calls Begin or End, so the caller must already have the batch open. Draw order
 * inside each method decides layering, with later draws covering earlier ones. A storage failure
 * sets fileSaveErrorTimer, and while that timer is positive the title and mode screens are
 * darkened and the game-over stats are hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
namespace HyperShip
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Game
    {
        #region Drawing Methods
        
        /// <summary>
        /// Draws the mode-select menu over the dimmed menu background. The mode in currentGameState
        /// is drawn white and the others gray, followed by a two-line red description, the
        /// shoulder-button toggles, trial locks and the animated coin.
        /// </summary>
        private void DrawGameMode()
        {
            DrawMenuBackground();
            // While a save or load error is being shown, the overlay is tinted by
            // LOAD_SCREEN_FRAME_TIME instead of drawn at full white.
            if (fileSaveErrorTimer <= 0)
            {
                spriteBatch.Draw(gameMode, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else // Darken to show error.
            {
                spriteBatch.Draw(gameMode, new Rectangle(0, 0, 1280, 720), new Color(1f, 1f, 1f) * LOAD_SCREEN_FRAME_TIME);
            }
            // The highlight is drawn before the labels so the text sits on top of it; its position
            // comes from gameModeHighlightPosition, not from the switch below.
            spriteBatch.Draw(menuHighlight, gameModeHighlightPosition, Color.White);
            // All five mode rows are shifted down by this amount, so the labels sit at y 250, 300,
            // 350, 400 and 450, and the lock images and wave selector use the same offset to stay
            // lined up.
            int yOffset = 50;
            switch (currentGameState.CurrentGameMode)
            {
                case (GameState.GameMode.Normal):
                    Utilities.DrawCentered(menuSpriteFont, "Normal", 200 + yOffset, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Hardcore", 250 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Super Speed", 300 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Coin Down", 350 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Practice", 400 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "your standard game", 500, Color.Red, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "but much more awesome", 550, Color.Red, spriteBatch);
                    break;
                case (GameState.GameMode.Hardcore):
                    Utilities.DrawCentered(menuSpriteFont, "Normal", 200 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Hardcore", 250 + yOffset, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Super Speed", 300 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Coin Down", 350 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Practice", 400 + yOffset, Color.Gray, spriteBatch);
                    // In trial mode every mode except Normal shows a not-available message in
                    // place of its description.
                    if (!Guide.IsTrialMode)
                    {
                        Utilities.DrawCentered(menuSpriteFont, "One life to live", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "you better be good", 550, Color.Red, spriteBatch);
                    }
                    else
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Not available in trial", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "i could play this great mode all day", 550, Color.Red, spriteBatch);
                    }
                    break;
                case (GameState.GameMode.SuperSpeed):
                    Utilities.DrawCentered(menuSpriteFont, "Normal", 200 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Hardcore", 250 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Super Speed", 300 + yOffset, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Coin Down", 350 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Practice", 400 + yOffset, Color.Gray, spriteBatch);                    
                    if (!Guide.IsTrialMode)
                    {
                        Utilities.DrawCentered(menuSpriteFont, "No max speed limit", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "go fast you will", 550, Color.Red, spriteBatch);
                    }
                    else
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Not available in trial", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "i could play this mode all Tuesday", 550, Color.Red, spriteBatch);
                    }
                    break;
                case (GameState.GameMode.CoinDown):
                    Utilities.DrawCentered(menuSpriteFont, "Normal", 200 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Hardcore", 250 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Super Speed", 300 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Coin Down", 350 + yOffset, Color.White, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Practice", 400 + yOffset, Color.Gray, spriteBatch);
                    if (!Guide.IsTrialMode)
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Coins Count Down", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "Zero Coins Is Game Over", 550, Color.Red, spriteBatch);                        
                    }
                    else
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Not available in trial", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "this mode is too scary for you anyway", 550, Color.Red, spriteBatch);
                    }
                    break;
                case (GameState.GameMode.Practice):
                    Utilities.DrawCentered(menuSpriteFont, "Normal", 200 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Hardcore", 250 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Super Speed", 300 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Coin Down", 350 + yOffset, Color.Gray, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Practice", 400 + yOffset, Color.White, spriteBatch);
                    if (!Guide.IsTrialMode)
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Practice a wave over and over", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "no high scores saved for this mode", 550, Color.Red, spriteBatch);
                    }
                    else
                    {
                        Utilities.DrawCentered(menuSpriteFont, "Not available in trial", 500, Color.Red, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "this mode would really help you", 550, Color.Red, spriteBatch);
                    }
                    // The wave selector is only drawn outside trial mode, with the arrows placed
                    // either side of the wave number on the Practice row.
                    if (!Guide.IsTrialMode)
                    {
                        // Draw arrows and wave count.
                        spriteBatch.DrawString(menuSpriteFont, "Wave", new Vector2(856, 350 + yOffset), Color.Gray);
                        spriteBatch.Draw(arrowLeft, new Rectangle(835, 404 + yOffset, arrowLeft.Width, arrowLeft.Height), Color.White);
                        spriteBatch.Draw(arrowRight, new Rectangle(950, 404 + yOffset, arrowRight.Width, arrowRight.Height), Color.White);
                        // CurrentWave is zero-based, so the number shown is one higher. When
                        // CurrentWave is 9 the shown value is 10, which has two digits, so it
                        // starts 15 pixels further left at x 885 instead of 900 to stay between
                        // the arrows.
                        if (currentLevel.CurrentWave != 9)
                        {
                            spriteBatch.DrawInt32(menuSpriteFont, currentLevel.CurrentWave + 1, new Vector2(900, 400 + yOffset), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawInt32(menuSpriteFont, currentLevel.CurrentWave + 1, new Vector2(885, 400 + yOffset), Color.White);
                        }
                    }
                    break;
            }
            // The left shoulder label reflects currentStars.EnableFunMode, and the right shoulder
            // label below reflects reverseMode.
            spriteBatch.Draw(leftShoulder, new Rectangle(128, 210, leftShoulder.Width, leftShoulder.Height), Color.White);
            if (currentStars.EnableFunMode)
            {
                spriteBatch.DrawString(menuSpriteFont, "Fun", new Vector2(280, 200), Color.White);
                spriteBatch.DrawString(menuSpriteFont, "Stars", new Vector2(280, 230), Color.White);
            }
            else
            {
                spriteBatch.DrawString(menuSpriteFont, "Normal", new Vector2(280, 200), Color.White);
                spriteBatch.DrawString(menuSpriteFont, "Stars", new Vector2(280, 230), Color.White);
            }

            spriteBatch.Draw(rightShoulder, new Rectangle(800, 210, rightShoulder.Width, rightShoulder.Height), Color.White);
            if (reverseMode)
            {
                spriteBatch.DrawString(menuSpriteFont, "Reverse", new Vector2(965, 200), Color.White);
                spriteBatch.DrawString(menuSpriteFont, "Mode", new Vector2(965, 230), Color.White);
            }
            else
            {
                spriteBatch.DrawString(menuSpriteFont, "Normal", new Vector2(965, 200), Color.White);
                spriteBatch.DrawString(menuSpriteFont, "Mode", new Vector2(965, 230), Color.White);
            }
            
            // In trial mode a lock is drawn next to each mode label except Normal, at rows y 304,
            // 354, 404 and 454, plus one ending at x 950 just left of the reverse-mode label at x
            // 965.
            if (Guide.IsTrialMode)
            {
                spriteBatch.Draw(lockImage, new Rectangle(794, 304 + yOffset, lockImage.Width, lockImage.Height), Color.White);
                spriteBatch.Draw(lockImage, new Rectangle(770, 254 + yOffset, lockImage.Width, lockImage.Height), Color.White);
                spriteBatch.Draw(lockImage, new Rectangle(774, 354 + yOffset, lockImage.Width, lockImage.Height), Color.White);
                spriteBatch.Draw(lockImage, new Rectangle(771, 404 + yOffset, lockImage.Width, lockImage.Height), Color.White);
                spriteBatch.Draw(lockImage, new Rectangle(950 - lockImage.Width, 195, lockImage.Width, lockImage.Height), Color.White);
            }
            // The coin is drawn last so it appears above the highlight and the labels.
            gameModeCoin.Draw(spriteBatch, false);
        }

        /// <summary>
        /// Draws the skull particles and either the Try Again / Quit choices or a saving message.
        /// Each frame it also moves gameOverCoin to sit beside the current text, so the coin's
        /// position is set here rather than in update code.
        /// </summary>
        private void DrawGameOverMenu()
        {
            skullParticles.Draw(spriteBatch);
            // Before drawing menu options, wait until the high scores have been saved.
            if (gameOverSaveComplete)
            {
                // The highlight rectangle is placed 2 pixels below the text row, at 502 for text
                // at 500 and 552 for text at 550, and the coin sits at x 456 on the same row.
                switch (currentMenu.CurrentGameOverMenuOption)
                {
                    case (GameOverMenuOption.TryAgain):
                        gameOverCoin.Position = new Vector2(456, 510);
                        spriteBatch.Draw(menuHighlight, new Rectangle(450, 502, menuHighlight.Width, menuHighlight.Height), Color.White);
                        gameOverCoin.Draw(spriteBatch, false);
                        Utilities.DrawCentered(menuSpriteFont, "Try Again", 500, Color.White, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "Quit", 550, Color.Gray, spriteBatch);
                        break;
                    case (GameOverMenuOption.Quit):
                        gameOverCoin.Position = new Vector2(456, 560);
                        spriteBatch.Draw(menuHighlight, new Rectangle(450, 552, menuHighlight.Width, menuHighlight.Height), Color.White);
                        gameOverCoin.Draw(spriteBatch, false);
                        Utilities.DrawCentered(menuSpriteFont, "Try Again", 500, Color.Gray, spriteBatch);
                        Utilities.DrawCentered(menuSpriteFont, "Quit", 550, Color.White, spriteBatch);
                        break;
                }
            }
            else
            {
                // While saving, the coin moves left to x 356 because the centred saving message is
                // wider than the menu labels.
                gameOverCoin.Position = new Vector2(356, 510);
                gameOverCoin.Draw(spriteBatch, false);
                Utilities.DrawCentered(menuSpriteFont, "Saving high scores", 500, Color.Red, spriteBatch);
            }
        }

        /// <summary>
        /// Draws the side borders, the speed meter, the ship UI and the game-over, end-of-game and
        /// upsell overlays, in that order. Inside this method the currentGameState parameter hides
        /// the field of the same name used by DrawGameMode. The fields speedPosition, amountPer,
        /// tally, itemCount, speedColor and maxSource are rewritten on every call.
        /// </summary>
        private void DrawNormalGameUI(GameState currentGameState)
        {
            // The right border is placed at x 1152, which leaves 128 pixels to the right edge of a
            // 1280-wide screen.
            spriteBatch.Draw(leftBorder, new Rectangle(0, 0, leftBorder.Width, leftBorder.Height), Color.White);
            spriteBatch.Draw(rightBorder, new Rectangle(1152, 0, rightBorder.Width, rightBorder.Height), Color.White);

            if (!isGameOver)
            {
                // Draw speed meter.
                // The speed text position depends on how many digits the speed has.
                if (Program.LevelSpeed > 99 && Program.LevelSpeed <= 999)
                {
                    // Branch order matters: three-digit and four-digit speeds are tested first, so
                    // the last two branches only see speeds of 99 or less. Wider numbers start
                    // further left, at 1016 and 997, to stay inside the meter.
                    speedPosition = 1016;
                }
                else if (Program.LevelSpeed > 999)
                {
                    speedPosition = 997;
                }
                else if (Program.LevelSpeed < Game1.MAX_SPEED_INCREASE)
                {
                    speedPosition = 1055;
                }
                else
                {
                    speedPosition = 1040;
                }
                // The meter has 11 segments, each worth one eleventh of the level's maximum speed.
                // tally and itemCount must be reset here or the loop below would keep counting
                // from the previous frame.
                amountPer = currentLevel.MaxYSpeed / 11;
                tally = 0;
                itemCount = 0;
                // A different border is drawn depending on current speed.
                if (Program.LevelSpeed > amountPer * 6)
                {
                    // Above 6 segments' worth the border and text turn red, above 3 they turn
                    // yellow, otherwise green, each at half strength. For example, with MaxYSpeed
                    // 1100 the step is 100, so a speed of 450 falls in the yellow band.
                    speedColor = new Color(1f, 0f, 0f) * .5f;
                    spriteBatch.Draw(speedBorder3, speedBorderRectangle, Color.White);
                }
                else if (Program.LevelSpeed > amountPer * 3)
                {
                    speedColor = new Color(1f, 1f, 0f) * .5f;
                    spriteBatch.Draw(speedBorder2, speedBorderRectangle, Color.White);
                }
                else
                {
                    speedColor = new Color(0f, 1f, 0f) * .5f;
                    spriteBatch.Draw(speedBorder1, speedBorderRectangle, Color.White);
                }

                // Draws one 8-pixel-wide bar every 10 pixels from x 1012 for each whole or partial
                // step the speed covers. Tracing speed 450 with a step of 100, tally goes 0, 100,
                // 200, 300, 400, giving 5 bars: three speedMeter1 and two speedMeter2. The
                // itemCount cap of 11 ends the loop even when the step is zero.
                while (tally < Program.LevelSpeed && Program.LevelSpeed > 0 && itemCount < 11)
                {
                    // A different color speed meter is drawn for each section of the meter.
                    if (itemCount < 3)
                    {
                        spriteBatch.Draw(speedMeter1, new Rectangle(1012 + (itemCount * 10), 90, 8, 12), Color.White);
                    }
                    else if (itemCount < 6)
                    {
                        spriteBatch.Draw(speedMeter2, new Rectangle(1012 + (itemCount * 10), 90, 8, 12), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(speedMeter3, new Rectangle(1012 + (itemCount * 10), 90, 8, 12), Color.White);
                    }
                    tally += amountPer;
                    itemCount++;
                }
                // Only an exact match with MaxYSpeed shows the pulsing max image; any lower speed
                // shows a number.
                if (Program.LevelSpeed == currentLevel.MaxYSpeed)
                {
                    // Max image grows & shrinks to alert user that they are going at maximum speed.
                    maxSource = new Rectangle(0, 0, max.Width, max.Height);
                    // Subtracting half the scaled size keeps the image centred on (1073, 132) as
                    // maxImageScale changes. For example, a 100-pixel-wide image at scale 1.2
                    // gives newWidth 60, so it is drawn from x 1013 to 1133.
                    int newWidth = Convert.ToInt32(maxImageScale * max.Width / 2);
                    int newHeight = Convert.ToInt32(maxImageScale * max.Height / 2);
                    spriteBatch.Draw(max, new Vector2(1073 - newWidth, 132 - newHeight), maxSource, Color.White, 0f, Vector2.Zero, maxImageScale, SpriteEffects.None, 0f);
                }
                else if (Program.LevelSpeed > 1)
                {
                    // Convert.ToInt32 rounds the speed to the nearest whole number. Speeds of 1 or
                    // less fall through to the literal zero below.
                    spriteBatch.DrawInt32(speedSpriteFont, Convert.ToInt32(Program.LevelSpeed), new Vector2(speedPosition, 93), speedColor);
                }
                else
                {
                    spriteBatch.DrawString(speedSpriteFont, "0", new Vector2(speedPosition, 93), speedColor);
                }
            }

            // The ship UI is hidden while an awardment notice is on screen, but it is always drawn
            // once the game is over.
            if (currentAwardments.AwardmentDisplayTimer <= 0 || isGameOver)
            {
                currentShips.DrawUI(spriteBatch, currentLevel, currentGameState.CurrentGameMode);
            }
            if (isGameOver)
            {
                // A 75% black layer dims the playfield. The menu, then the game-over artwork, then
                // the ship stats are drawn over it in that order.
                spriteBatch.Draw(black, new Rectangle(0, 0, 1280, 720), new Color(1f, 1f, 1f) * .75f);
                // Draw menu options for game over screen.
                DrawGameOverMenu();
                spriteBatch.Draw(gameOver, new Rectangle(0, 0, 1280, 720), Color.White);
                // Draw game over UI unless a file save error is being shown.
                if (fileSaveErrorTimer <= 0)
                {
                    currentShips.DrawGameOverUI(spriteBatch);
                }
            }
            else if (endMessageTimer > 0)
            {
                // With more than two waves the normal end message is used; otherwise the trial
                // version is drawn.
                if (maxWaves > 2)
                {
                    spriteBatch.Draw(endMessage, new Rectangle(0, 0, 1280, 720), Color.White);
                }
                else
                {
                    spriteBatch.Draw(trialEndMessage, new Rectangle(0, 0, 1280, 720), Color.White);
                }
            }
            // Draw upsell nagging during trial mode.
            if (upsellTimer > 0)
            {
                // The upsell lines are drawn last in this method, 40 pixels apart from y 220 to
                // 380, so they cover everything above them while upsellTimer runs.
                Utilities.DrawCentered(menuSpriteFont, "Trial of Hypership includes all waves.", 220, Color.Orange, spriteBatch);
                Utilities.DrawCentered(menuSpriteFont, "Full version contains 4 extra modes", 260, Color.Orange, spriteBatch);
                Utilities.DrawCentered(menuSpriteFont, "and no annoying messages like this.", 300, Color.Orange, spriteBatch);
                Utilities.DrawCentered(menuSpriteFont, "You should buy the full version right now.", 340, Color.Orange, spriteBatch);
                Utilities.DrawCentered(menuSpriteFont, "Only 80 Microsoft Points!!!", 380, Color.Orange, spriteBatch);
            }
        }

        /// <summary>
        /// Rebuilds localGamers from a text file in the storage container, adding one name per
        /// line. The list is replaced first, so it stays empty when no device is set or the file
        /// does not exist.
        /// </summary>
        void LoadLocalGamersOnThisXbox()
        {
            localGamers = new List<string>();
            try{
            if (Program.Device != null)
            {
                // Both the container and the file stream are opened in using blocks, so they are
                // released even if reading throws.
                using (StorageContainer container = OpenContainer(Program.Device, "HypershipT2"))
                {
                    string filename = "LocalLocalGamerList.sav";
                    if (container.FileExists(filename))
                    {
                        using (Stream file = container.OpenFile(filename, FileMode.Open))
                        {
                            var sr = new StreamReader(file);
                            // Peek returns -1 at the end of the stream, so every remaining line is
                            // added, including blank ones.
                            while (sr.Peek() > -1)
                            {
                                localGamers.Add(sr.ReadLine());
                            }
                        }
                    }
                }
            }
            }
            catch(Exception)
            {
                // Any failure while opening or reading sets the message and restarts the error
                // timer, which darkens the title and mode screens. Names read before the failure
                // stay in the list.
                fileSaveMessage = "Unable to load data from storage device";
                fileSaveErrorTimer = Game1.FILE_SAVE_INITIAL_TIME;
            }
        }        
        
        /// <summary>
        /// Draws the studio logo intro. The background brightness follows elnoRiaIntroTimer
        /// measured in units of FILE_SAVE_INITIAL_TIME.
        /// </summary>
        private void DrawElnoRiaIntro()
        {
            // Logo color starts colorless and increases over time.
            if (elnoRiaIntroTimer <= (Game1.FILE_SAVE_INITIAL_TIME * 1.4f))
            {
                // During fade-in the brightness is the timer divided by FILE_SAVE_INITIAL_TIME, so
                // it reaches 1 when the timer equals one unit and keeps rising until 1.4 units.
                logoColor = Color.White * (elnoRiaIntroTimer / Game1.FILE_SAVE_INITIAL_TIME);
            }
            // After time, make the logo go colorless.
            else if (elnoRiaIntroTimer <= Game1.FILE_SAVE_INITIAL_TIME * 2.8f)
            {
                // The factor works out to 2 minus the timer in units, so it is 0.6 at 1.4 units
                // and reaches zero at 2 units.
                float newLogoColor = 1f - ((elnoRiaIntroTimer / Game1.FILE_SAVE_INITIAL_TIME) - 1);
                logoColor = Color.White * newLogoColor;
            }
            else
            {
                logoColor = Color.White;
            }
            currentStars.Draw(spriteBatch);
            // From 2.8 units onward the background is no longer drawn, but the logo block and the
            // ship with its shots are still drawn every frame.
            if (elnoRiaIntroTimer < (Game1.FILE_SAVE_INITIAL_TIME * 2.8f))
            {
                spriteBatch.Draw(elnoRiaBackground, new Rectangle(0, 0, elnoRiaBackground.Width, elnoRiaBackground.Height), logoColor);
            }
            introBlocks.ListOfBlocks[0].DrawLogo(spriteBatch);
            introShip.CurrentShots.Draw(spriteBatch);
            introShip.Draw(spriteBatch);
        }

        /// <summary>
        /// Shows three full-screen intro images in turn as introTimer passes 4, 8 and 12, then a
        /// scaled image centred on the screen.
        /// </summary>
        private void DrawIntro()
        {
            currentStars.Draw(spriteBatch);
            if (introTimer < 4)
            {
                // Before introTimer passes LOAD_SCREEN_FRAME_TIME, only the stars are drawn.
                if (introTimer > Game1.LOAD_SCREEN_FRAME_TIME)
                {
                    spriteBatch.Draw(intro1, new Rectangle(0, 0, 1280, 720), Color.White);
                }
            }
            else if (introTimer < 8)
            {
                spriteBatch.Draw(intro2, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else if (introTimer < 12)
            {
                spriteBatch.Draw(intro3, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else
            {
                // Half the scaled size is subtracted from (640, 360), the centre of a 1280 by 720
                // screen, so the image stays centred as ohNoScale changes.
                Rectangle intro4Source = new Rectangle(0, 0, intro4.Width, intro4.Height);
                int newWidth = Convert.ToInt32(ohNoScale * intro4.Width / 2);
                int newHeight = Convert.ToInt32(ohNoScale * intro4.Height / 2);
                spriteBatch.Draw(intro4, new Vector2(640 - newWidth, 360 - newHeight), intro4Source, Color.White, 0f, Vector2.Zero, ohNoScale, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Draws the title screen with a prompt band, a credit line, a version label and the title
        /// ships, which are drawn last so they fly over everything else.
        /// </summary>
        private void DrawTitle()
        {
            currentStars.Draw(spriteBatch);
            if (fileSaveErrorTimer <= 0)
            {
                spriteBatch.Draw(title, new Rectangle(0, 0, title.Width, title.Height), Color.White);
            }
            else // Darken to show error.
            {
                // As on the mode screen, a running file error tints the title image by
                // LOAD_SCREEN_FRAME_TIME.
                spriteBatch.Draw(title, new Rectangle(0, 0, title.Width, title.Height), new Color(1f, 1f, 1f) * Game1.LOAD_SCREEN_FRAME_TIME);
            }
            // A 75% black band from y 490 to 610 sits behind the prompt and the credit line so
            // they stay readable over the artwork.
            spriteBatch.Draw(black, new Rectangle(0, 490, 1280, 120), Color.White * .75f);
            Utilities.DrawCentered(menuSpriteFont, "Press Start or A", 510, pressStartColor, spriteBatch);
            Utilities.DrawCentered(scoreSpriteFont, "Copyright 2012 Bright Pixel Studio", 560, Color.White, spriteBatch);
            spriteBatch.DrawString(scoreSpriteFont, "v2.0", new Vector2(1000, 560), Color.White);
            for (int i = 0; i < titleShips.Count; i++)
            {
                titleShips[i].Draw(spriteBatch);
            }
        }

        private void DrawCredits()
        {
            DrawMenuBackground();
            // Page 1 shows credits1; any other page value shows credits2.
            if (creditsPage == 1)
            {
                spriteBatch.Draw(credits1, new Rectangle(0, 0, credits1.Width, credits1.Height), Color.White);
            }
            else
            {
                spriteBatch.Draw(credits2, new Rectangle(0, 0, credits2.Width, credits2.Height), Color.White);
            }
        }

        /// <summary>
        /// Shared backdrop for the menu pages: the title art covered by 85% black. Callers draw it
        /// first so their own content lands on top.
        /// </summary>
        private void DrawMenuBackground()
        {
            spriteBatch.Draw(title, new Rectangle(0, 0, title.Width, title.Height), Color.White);
            spriteBatch.Draw(black, new Rectangle(0, 0, 1280, 720), Color.White * .85f);
        }

        private void DrawHelp()
        {
            DrawMenuBackground();
            // Help pages 1 to 4 each map to one image; any other value leaves only the backdrop.
            switch (currentMenu.HelpScreen)
            {
                case (1):
                    spriteBatch.Draw(help1, new Rectangle(0, 0, help1.Width, help1.Height), Color.White);
                    break;
                case (2):
                    spriteBatch.Draw(help2, new Rectangle(0, 0, help2.Width, help2.Height), Color.White);
                    break;
                case (3):
                    spriteBatch.Draw(help3, new Rectangle(0, 0, help3.Width, help3.Height), Color.White);
                    break;
                case (4):
                    spriteBatch.Draw(help4, new Rectangle(0, 0, help4.Width, help4.Height), Color.White);
                    break;
            }
        }

        private void DrawAwardments()
        {
            DrawMenuBackground();
            spriteBatch.Draw(awardments, new Rectangle(0, 0, awardments.Width, awardments.Height), Color.White);
            // awardmentScrollPosition is passed through so the list itself decides which entries
            // are visible; the header image is drawn before it and the scroll hint after.
            currentAwardments.DrawList(spriteBatch, awardmentScrollPosition);
            spriteBatch.DrawString(scoreSpriteFont, "UP / DOWN - SCROLL AWARDMENTS", new Vector2(600, 620), Color.Red);
        }
        #endregion
    }
}
