/*
 * Advances the wave loop, records the results of a finished game, and handles each frame's input
 * for the game-over, credits, help, awardment, high-score and options screens. Each Update method
 * polls the held and pressed checks. A held direction becomes one repeat step once its timer
 * passes MENU_SCROLL_TIME, and changing currentGameState moves between screens. The held timers
 * menuUpHeld, menuDownHeld, menuLeftHeld and menuRightHeld are fields shared by these screens.
 * OnGameOver only raises doGameOverSave, GameOverSave writes awardments and high scores, and the
 * game-over menu ignores input until gameOverSaveComplete is true. Options are written to the
 * "HypershipT2" storage container on a separate thread through the blocking OpenContainer helper.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace HyperShip
{
    public partial class Game1 : Game
    {
        //Go to the next wave
        private void GoToNextWave()
        {
            // The distance travelled is taken as the negated camera Y. Once it passes the wave's
            // LevelSize the wave is finished, and everything below runs once before the camera is
            // reset. Example: LevelSize 5000 and camera Y -5001 give 5001 > 5000.
            if (currentCamera.Position.Y * -1 > currentLevel.Waves[currentLevel.CurrentWave].LevelSize)
            {
                //Reset the player's shot positions.  If this isn't done, the ships' shots 
                //will be floating in empty space when the level is reset.
                updateShotPositions = true;
                // Captured before the Reset call below, which would otherwise lose the Y the
                // camera had when the wave ended.
                oldCameraYPosition = currentCamera.Position.Y;

                //Reset the camera to it's original position
                currentCamera.Reset();

                //Make the game faster
                if (currentLevel.CurrentWave < 10 && currentGameState.CurrentGameMode != GameState.GameMode.SuperSpeed)
                {
                    // MaxYSpeed grows by MAX_SPEED_INCREASE for each wave finished while
                    // CurrentWave is still below 10, checked before the increment further down. In
                    // SuperSpeed mode the speed is never raised here.
                    currentLevel.MaxYSpeed += MAX_SPEED_INCREASE;
                    // Starts the 1.5 second "Max Speed Increased!" notice.
                    currentLevel.MaxSpeedIncreaseTimer = 1.5f;
                    soundBank.PlayCue("SpeedIncrease");
                }

                //Move the wave back up to the starting position
                currentLevel.Waves[currentLevel.CurrentWave].Position = Vector2.Zero;

                //Clear all the items and the blocks from the wave.
                currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.Reset();
                // The block and item collections of the finished wave are both reset before the
                // wave index changes, so the same wave object starts clean if it is played again.
                currentLevel.Waves[currentLevel.CurrentWave].CurrentItems.Reset();

                //Move the wave texture back above the screen
                currentLevel.Waves[currentLevel.CurrentWave].WaveTexturePosition = new Vector2(0, -currentLevel.Waves[currentLevel.CurrentWave].Height - 10);

                // Practice mode never advances the wave, so the same wave repeats and HighestWave
                // is not raised.
                if (currentGameState.CurrentGameMode != GameState.GameMode.Practice)
                {
                    currentLevel.CurrentWave++;
                    //Set the highest wave to the current wave 
                    if (currentLevel.CurrentWave > currentLevel.HighestWave)
                        currentLevel.HighestWave = currentLevel.CurrentWave;
                }

                #region Check for no shots fired awardments

                //Check to see if the player has receive any NoShotsFired awardments
                //If so, give him the awardment
                if (!currentAwardments.NoShotsFired)
                {
                    // The per-wave HasFiredThisWave flags are cleared inside this loop, which only
                    // runs while NoShotsFired is still false. One qualifying ship is enough: any
                    // ship that is neither GameOver nor InActive and fired no shot this wave sets
                    // the awardment.
                    for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                    {
                        //Make sure that no shot has been fired this wave, and that the ship is active
                        if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.GameOver && currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive && !currentShips.CurrentShips[i].HasFiredThisWave)
                        {
                            currentAwardments.NoShotsFired = true;
                        }

                        currentShips.CurrentShips[i].HasFiredThisWave = false;
                    }
                }

                #endregion

                // CurrentWave has already been incremented, so subtracting one gives the wave just
                // finished, and a match with maxWaves means the last wave was cleared. The wrap
                // from index 11 back to 0 is only checked when this test fails.
                if (currentLevel.CurrentWave - 1 == maxWaves)
                {
                    //Reward player with the CompleteAllWaves awardment
                    currentAwardments.CompleteAllWaves = true;
                    completedAllWavesCount++;

                    // completedAllWavesCount was incremented just above, so the second completion
                    // (count 2) is the first to grant CompleteTwice.
                    if (completedAllWavesCount > 1)
                        currentAwardments.CompleteTwice = true;

                    // For each ship, the green coin count is zeroed and SpeedScoreMultiplier rises
                    // by one up to a cap of 5. A multiplier of 4 becomes 5, and 5 stays 5 on later
                    // completions.
                    for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                    {
                        //Reset current player coin counts - start over
                        currentShips.CurrentShips[i].GreenCoinCount = 0;

                        //Give player a bonus multiplier
                        if (currentShips.CurrentShips[i].SpeedScoreMultiplier < 5)
                            currentShips.CurrentShips[i].SpeedScoreMultiplier++;
                    }

                    //Show the END message
                    endMessageTimer = END_MESSAGE_TIME;
                }
                else if (currentLevel.CurrentWave == 11)
                    currentLevel.CurrentWave = 0;

            }
        }

        /// <summary>
        /// Starts the skull explosion and the laugh cue and only flags doGameOverSave. Writing to
        /// storage is done in GameOverSave, not here.
        /// </summary>
        private void OnGameOver()
        {
            //Explode the skull
            skullParticles.StartExplosion(skullLocation);
            soundBank.PlayCue("HaHaHa");

            doGameOverSave = true;
        }

        /// <summary>
        /// Awardments are saved in every mode, and high scores in every mode but Practice.
        /// </summary>
        private void GameOverSave()
        {
            bool result = currentAwardments.SaveAwardments(Program.Device);
            // A failed awardment save does not stop the high-score part. It only sets
            // fileSaveMessage and restarts fileSaveErrorTimer at FILE_SAVE_INITIAL_TIME.
            if (!result)
            {
                fileSaveMessage = "Unable to save awardments to storage device";
                fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
            }

            if (currentGameState.CurrentGameMode != GameState.GameMode.Practice)
            {
                for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                {
                    // A ship gets an entry only if it is not InActive and scored more than zero. A
                    // ship in GameOver status with points is still recorded, while a zero score
                    // never is.
                    if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive && currentShips.CurrentShips[i].Score > 0)
                    {
                        string name = "*Guest*";
                        // SignedInGamers is indexed by the ship's controller. When nobody is
                        // signed in on that controller the entry is null and the name stays
                        // "*Guest*".
                        SignedInGamer gamer = Gamer.SignedInGamers[currentShips.CurrentShips[i].CurrentPlayerIndex];
                        if (gamer != null)
                            name = gamer.Gamertag;

                        // Reverse runs are filed under a separate mode value, which
                        // SetFilteredScores later matches on. Normal becomes NormalReverse,
                        // Hardcore becomes HardcoreReverse, SuperSpeed becomes SuperSpeedReverse
                        // and CoinDown becomes CoinDownReverse. Any other mode is kept as it is.
                        GameState.GameMode gameModeFinished = currentGameState.CurrentGameMode;

                        if (reverseMode)
                        {
                            if (currentGameState.CurrentGameMode == GameState.GameMode.Normal)
                                gameModeFinished = GameState.GameMode.NormalReverse;
                            else if (currentGameState.CurrentGameMode == GameState.GameMode.Hardcore)
                                gameModeFinished = GameState.GameMode.HardcoreReverse;
                            else if (currentGameState.CurrentGameMode == GameState.GameMode.SuperSpeed)
                                gameModeFinished = GameState.GameMode.SuperSpeedReverse;
                            else if (currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
                                gameModeFinished = GameState.GameMode.CoinDownReverse;
                        }

                        // Each field is copied from the ship at game-over time. ScoreDate uses
                        // local time from DateTime.Now.
                        HighScore hs = new HighScore();
                        hs.Name = name;
                        hs.Score = currentShips.CurrentShips[i].Score;
                        hs.MaxSpeed = currentShips.CurrentShips[i].HighSpeedReached;
                        hs.ScoreDate = DateTime.Now;
                        hs.Waves = currentShips.CurrentShips[i].WavesCompleted;
                        hs.GameMode = gameModeFinished;

                        Program.CurrentHighScores.Add(hs);
                    }
                }

                // Written once, after every qualifying ship has been added, rather than once per
                // entry.
                Program.CurrentHighScores.SaveHighScores();
            }
        }

        /// <summary>
        /// Turns the asynchronous BeginOpenContainer/EndOpenContainer pair into a blocking call:
        /// the calling thread waits on the wait handle until the container is open. SaveOptions
        /// disposes the returned container with a using block.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);

            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            // The handle is closed only after EndOpenContainer has returned, once the result is no
            // longer needed.
            result.AsyncWaitHandle.Close();

            return container;
        }

        /// <summary>
        /// The coin and skull animations keep running every frame, but menu input is ignored until
        /// gameOverSaveComplete is true.
        /// </summary>
        private void UpdateGameOver(GameTime gameTime)
        {
            #region Update

            gameOverCoin.Update(gameTime, Vector2.Zero);
            skullParticles.Update();

            #endregion

            if (gameOverSaveComplete)
            {
                #region Trigger menu scrolling
                // With only two options, both the held and the pressed up/down paths simply toggle
                // between TryAgain and Quit. The coin moves between y 510 and y 560 at x 456.
                if (AllUpHeld())
                    menuUpHeld += Program.ElapsedTime;
                else
                    menuUpHeld = 0;

                if (AllDownHeld())
                    menuDownHeld += Program.ElapsedTime;
                else
                    menuDownHeld = 0;

                // Either held timer passing MENU_SCROLL_TIME produces one toggle and zeroes both
                // timers. A long hold therefore repeats once per MENU_SCROLL_TIME rather than
                // every frame.
                if (menuDownHeld > MENU_SCROLL_TIME || menuUpHeld > MENU_SCROLL_TIME)
                {
                    //Reset
                    menuDownHeld = 0;
                    menuUpHeld = 0;

                    soundBank.PlayCue("MenuClick");

                    if (currentMenu.CurrentGameOverMenuOption == GameOverMenuOption.TryAgain)
                    {
                        currentMenu.CurrentGameOverMenuOption = GameOverMenuOption.Quit;
                        gameOverCoin.Position = new Vector2(456, 560);
                    }
                    else
                    {
                        currentMenu.CurrentGameOverMenuOption = GameOverMenuOption.TryAgain;
                        gameOverCoin.Position = new Vector2(456, 510);
                    }
                }
                #endregion

                #region Check new option selection
                if (AllUpPressed() || AllDownPressed())
                {
                    soundBank.PlayCue("MenuClick");

                    if (currentMenu.CurrentGameOverMenuOption == GameOverMenuOption.TryAgain)
                    {
                        currentMenu.CurrentGameOverMenuOption = GameOverMenuOption.Quit;
                        gameOverCoin.Position = new Vector2(456, 560);
                    }
                    else
                    {
                        currentMenu.CurrentGameOverMenuOption = GameOverMenuOption.TryAgain;
                        gameOverCoin.Position = new Vector2(456, 510);
                    }
                }

                // The choice is acted on, and then the option is put back to TryAgain so the next
                // game-over screen opens on it.
                if (AllAButtonPressed() || AllStartButtonPressed())
                {
                    soundBank.PlayCue("Select");

                    if (currentMenu.CurrentGameOverMenuOption == GameOverMenuOption.TryAgain)
                    {
                        // Try again goes to the Join state and calls SetupNewGame with the current
                        // camera.
                        currentGameState.CurrentGameState = GameState.GameStateType.Join;

                        SetupNewGame(false, currentCamera);
                    }
                    else
                    {
                        // Quit returns to the main menu. InGame is cleared, the menu coin and
                        // highlight are placed on the top entry (456,210 and 450,202), and the
                        // star field leaves max-speed mode.
                        currentGameState.CurrentGameState = GameState.GameStateType.Menu;
                        currentGameState.InGame = false;
                        menuCoin.Position = new Vector2(456, 210);
                        menuHighlightPosition = new Vector2(450, 202);

                        currentStars.MaxSpeed = false;
                    }

                    currentMenu.CurrentGameOverMenuOption = GameOverMenuOption.TryAgain;

                    // Whichever option was chosen, ship and skull explosions are stopped, and the
                    // music is stopped, set to song 0 and played again.
                    for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                        currentShips.CurrentShips[i].ShipParticles.StopExplosion();

                    currentMusic.Stop();
                    currentMusic.SetSong(0);
                    currentMusic.Play();

                    skullParticles.StopExplosion();
                }
                #endregion
            }
        }

        /// <summary>
        /// Credits cycle through pages 1 and 2, and A or Start on page 2 wraps back to 1. B or Back
        /// returns to the menu and resets to page 1, so the next visit starts there.
        /// </summary>
        private void UpdateCredits(GameTime gameTime)
        {
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                soundBank.PlayCue("Select");

                creditsPage++;

                if (creditsPage > 2)
                    creditsPage = 1;
            }

            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
                creditsPage = 1;
            }
        }

        /// <summary>
        /// Help screens cycle from 1 to MaxHelpScreen and wrap back to 1. B or Back returns to the
        /// running game when InGame is set, otherwise to the main menu. HelpScreen is not reset, so
        /// a later visit resumes on the same screen.
        /// </summary>
        private void UpdateHelp(GameTime gameTime)
        {
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                soundBank.PlayCue("Select");

                currentMenu.HelpScreen++;

                if (currentMenu.HelpScreen > currentMenu.MaxHelpScreen)
                    currentMenu.HelpScreen = 1;
            }

            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                if (currentGameState.InGame)
                    currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
                else
                    currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }
        }

        /// <summary>
        /// awardmentScrollPosition is kept between 0 and Count() - 5. Holding a direction moves it
        /// by AWARDMENT_SCROLL_AMOUNT once per MENU_SCROLL_TIME and plays "Ting" only when the step
        /// was not clamped, while a press always plays "Ting". A, Start, B and Back all return to
        /// the menu; only the cue differs.
        /// </summary>
        private void UpdateAwardments(GameTime gameTime)
        {
            #region Check Holding Buttons
            //Check Holding buttons
            if (AllUpHeld())
            {
                menuUpHeld += Program.ElapsedTime;
            }
            else
            {
                menuUpHeld = 0;
            }

            if (AllDownHeld())
            {
                menuDownHeld += Program.ElapsedTime;
            }
            else
            {
                menuDownHeld = 0;
            }
            #endregion

            if (menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0;

                awardmentScrollPosition += AWARDMENT_SCROLL_AMOUNT;

                // With 20 awardments the upper bound is 15. A held step that would pass it is
                // pinned to 15 and stays silent.
                if (awardmentScrollPosition > currentAwardments.Count() - 5)
                {
                    awardmentScrollPosition = currentAwardments.Count() - 5;
                }
                else
                    soundBank.PlayCue("Ting");
            }

            if (menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0;

                awardmentScrollPosition -= AWARDMENT_SCROLL_AMOUNT;

                // The lower bound is 0. A held step that would go negative is pinned to 0 without
                // a cue.
                if (awardmentScrollPosition < 0)
                {
                    awardmentScrollPosition = 0;
                }
                else
                    soundBank.PlayCue("Ting");
            }

            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                soundBank.PlayCue("Select");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }

            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }

            if (AllUpPressed())
            {
                soundBank.PlayCue("Ting");

                awardmentScrollPosition -= AWARDMENT_SCROLL_AMOUNT;

                if (awardmentScrollPosition < 0)
                {
                    awardmentScrollPosition = 0;
                }
            }

            if (AllDownPressed())
            {
                soundBank.PlayCue("Ting");

                awardmentScrollPosition += AWARDMENT_SCROLL_AMOUNT;

                if (awardmentScrollPosition > currentAwardments.Count() - 5)
                {
                    awardmentScrollPosition = currentAwardments.Count() - 5;
                }
            }
        }

        /// <summary>
        /// Only B or Back is handled here, returning to the high-score screen, whose Y button opens
        /// this one.
        /// </summary>
        private void UpdateNoOnlineScores()
        {
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.HighScores;
            }
        }

        /// <summary>
        /// A or Start steps currentOtherGame through 1 to 5, wrapping 5 back to 1. B or Back
        /// returns to the menu.
        /// </summary>
        private void UpdateOtherGames(GameTime gameTime)
        {
            #region Update
            //Check Button Presses
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                soundBank.PlayCue("Select");

                currentOtherGame++;

                if (currentOtherGame > 5)
                    currentOtherGame = 1;
            }

            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }
            #endregion
        }

        /// <summary>
        /// gameTypeFilter selects which scores are shown by the integer value of their GameMode.
        /// Left and right, pressed or held past MENU_SCROLL_TIME, cycle it through 1 to 9 with 5
        /// skipped in both directions. Each change resets the list to its top and rebuilds
        /// FilteredHighScores. Up and down page the list by eight entries.
        /// </summary>
        private void UpdateHighScores(GameTime gameTime)
        {
            // Set only around the left/right held checks, so that AllLeftButtonHeld ignores the
            // right stick on this screen.
            isHighScoresMenu = true;
            #region Trigger menu scrolling
            if (AllLeftButtonHeld())
                menuLeftHeld += Program.ElapsedTime;
            else
                menuLeftHeld = 0;

            if (AllRightButtonHeld())
                menuRightHeld += Program.ElapsedTime;
            else
                menuRightHeld = 0;

            isHighScoresMenu = false;

            if (menuLeftHeld > MENU_SCROLL_TIME)
            {
                menuLeftHeld = 0;
                gameTypeFilter--;

                soundBank.PlayCue("Select");
                startingDisplayScore = 0;

                // Going left, 1 wraps to 9, and 6 steps to 5, which is then moved on to 4.
                if (gameTypeFilter < 1)
                    gameTypeFilter = 9;

                if (gameTypeFilter == 5)
                    gameTypeFilter = 4;

                SetFilteredScores();
            }

            if (menuRightHeld > MENU_SCROLL_TIME)
            {
                menuRightHeld = 0;
                gameTypeFilter++;

                soundBank.PlayCue("Select");
                startingDisplayScore = 0;

                // Going right, 9 wraps to 1, and 4 steps to 5, which is then moved on to 6.
                if (gameTypeFilter > 9)
                    gameTypeFilter = 1;

                if (gameTypeFilter == 5)
                    gameTypeFilter = 6;

                SetFilteredScores();
            }

            if (AllUpHeld())
                menuUpHeld += Program.ElapsedTime;
            else
                menuUpHeld = 0;

            if (AllDownHeld())
                menuDownHeld += Program.ElapsedTime;
            else
                menuDownHeld = 0;

            if (menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0;

                ScrollScoresDown();
            }

            if (menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0;

                ScrollScoresUp();
            }
            #endregion

            #region Check new option selection
            if (AllRightButtonPressed())
            {
                startingDisplayScore = 0;

                soundBank.PlayCue("Select");
                gameTypeFilter++;

                if (gameTypeFilter > 9)
                    gameTypeFilter = 1;

                if (gameTypeFilter == 5)
                    gameTypeFilter = 6;

                SetFilteredScores();
            }

            if (AllLeftButtonPressed())
            {
                soundBank.PlayCue("Select");
                startingDisplayScore = 0;
                gameTypeFilter--;

                if (gameTypeFilter < 1)
                    gameTypeFilter = 9;

                if (gameTypeFilter == 5)
                    gameTypeFilter = 4;

                SetFilteredScores();
            }

            //Check Button Presses
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }

            if (AllUpPressed())
            {
                ScrollScoresUp();
            }

            if (AllDownPressed())
            {
                ScrollScoresDown();
            }

            // Y opens the no-online-scores screen, which comes back here with B or Back.
            if (AllYButtonPressed())
                currentGameState.CurrentGameState = GameState.GameStateType.NoOnlineScores;

            #endregion
        }

        /// <summary>
        /// Rebuilds FilteredHighScores as a new list of every score whose GameMode, cast to int,
        /// equals gameTypeFilter. The list is a snapshot, so it must be rebuilt whenever
        /// gameTypeFilter changes, as each filter change in UpdateHighScores does.
        /// </summary>
        private void SetFilteredScores()
        {
            Program.CurrentHighScores.FilteredHighScores = Program.CurrentHighScores.Where(score => (int)score.GameMode == gameTypeFilter).ToList();
        }

        /// <summary>
        /// Pages back by eight. Example: startingDisplayScore 16 becomes 8 with a "Ting"; from 0 it
        /// would become -8, is clamped to 0 and stays silent. Nothing happens when the filtered
        /// list is empty.
        /// </summary>
        private void ScrollScoresUp()
        {
            if (Program.CurrentHighScores.FilteredHighScores.Count > 0)
            {
                startingDisplayScore -= 8;

                if (startingDisplayScore < 0)
                {
                    startingDisplayScore = 0;
                }
                else
                    soundBank.PlayCue("Ting");
            }
        }

        /// <summary>
        /// Pages forward only when entries exist past the current page. Example: with 20 filtered
        /// scores, start 8 moves to 16 because 20 &gt; 16. From 16 it stays put, since 20 &gt; 24
        /// is false.
        /// </summary>
        private void ScrollScoresDown()
        {
            if (Program.CurrentHighScores.FilteredHighScores.Count > 0 && Program.CurrentHighScores.FilteredHighScores.Count > startingDisplayScore + 8)
            {
                startingDisplayScore += 8;

                if (startingDisplayScore > Program.CurrentHighScores.FilteredHighScores.Count - 1)
                {
                    startingDisplayScore = Program.CurrentHighScores.FilteredHighScores.Count - 1;
                }
                else
                    soundBank.PlayCue("Ting");
            }
        }

        /// <summary>
        /// The entries handled are sound effect volume, music volume and rumble. Up and down move
        /// between them and wrap at both ends, while left and right change the selected setting.
        /// Leaving with A, Start, Space, Enter, B or Back starts a thread that writes the options
        /// file and resets the selection to the first entry. It then returns to the running game if
        /// InGame is set, otherwise to the menu.
        /// </summary>
        private void UpdateOptions(GameTime gameTime)
        {
            #region Update
            menuCoin.Update(gameTime, Vector2.Zero);

            // All four held timers are updated first, so the left and right timers can drive a
            // setting change further down in the same frame.
            if (AllLeftButtonHeld())
            {
                menuLeftHeld += Program.ElapsedTime;
            }
            else
            {
                menuLeftHeld = 0;
            }

            if (AllRightButtonHeld())
            {
                menuRightHeld += Program.ElapsedTime;
            }
            else
            {
                menuRightHeld = 0;
            }

            if (AllUpHeld())
            {
                menuUpHeld += Program.ElapsedTime;
            }
            else
            {
                menuUpHeld = 0;
            }

            if (AllDownHeld())
            {
                menuDownHeld += Program.ElapsedTime;
            }
            else
            {
                menuDownHeld = 0;
            }

            // Held up or down steps the selection once per MENU_SCROLL_TIME. Stepping past either
            // end is wrapped by the range check after the pressed up/down handling.
            if (menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0;

                currentGameState.CurrentOptionMenuOption++;
                soundBank.PlayCue("MenuClick");
            }

            if (menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0;

                currentGameState.CurrentOptionMenuOption--;
                soundBank.PlayCue("MenuClick");
            }

            //Check Button Presses
            if (AllAButtonPressed() || AllStartButtonPressed() || SpaceBarPressed() || EnterPressed())
            {
                //Along with saving, save the menu
                new System.Threading.Thread(SaveOptionsWorkerThread).Start();

                // SaveOptions runs on the new thread, so the blocking wait in OpenContainer does
                // not hold up this update, and the screen is left without waiting for the write.
                soundBank.PlayCue("Select");

                //Reset Selected Menu Option
                currentGameState.CurrentOptionMenuOption = GameState.OptionsMenuOption.SoundEffectVolume;

                if (currentGameState.InGame)
                    currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
                else
                    currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }

            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                //Save options before backing out
                new System.Threading.Thread(SaveOptionsWorkerThread).Start();
                soundBank.PlayCue("MenuBack");

                //Reset Selected Menu Option
                currentGameState.CurrentOptionMenuOption = GameState.OptionsMenuOption.SoundEffectVolume;

                if (currentGameState.InGame)
                    currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
                else
                    currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }

            //Check Up and Down
            if (AllUpPressed())
            {
                // The wrap below relies on the enum's order: values above Rumble wrap to
                // SoundEffectVolume, and values below SoundEffectVolume wrap to Rumble.
                currentGameState.CurrentOptionMenuOption--;
                soundBank.PlayCue("MenuClick");
            }
            if (AllDownPressed())
            {
                currentGameState.CurrentOptionMenuOption++;
                soundBank.PlayCue("MenuClick");
            }

            //Make sure player doesn't go too far down
            if (currentGameState.CurrentOptionMenuOption > GameState.OptionsMenuOption.Rumble)
                currentGameState.CurrentOptionMenuOption = GameState.OptionsMenuOption.SoundEffectVolume;
            else if (currentGameState.CurrentOptionMenuOption < GameState.OptionsMenuOption.SoundEffectVolume)
                currentGameState.CurrentOptionMenuOption = GameState.OptionsMenuOption.Rumble;

            #region Options
            // Sound effect and music levels run from 0 to 5, and a step is ignored at either
            // limit. A held direction repeats once per MENU_SCROLL_TIME because its timer is
            // zeroed after each applied step.
            switch (currentGameState.CurrentOptionMenuOption)
            {
                case GameState.OptionsMenuOption.SoundEffectVolume:
                    {
                        // The new sound-effect level is applied through the XACT "Default" audio
                        // category.
                        AudioCategory audioCategory = audioEngine.GetCategory("Default");

                        if ((menuLeftHeld > MENU_SCROLL_TIME || AllLeftButtonPressed()) && (int)currentMusic.CurrentSoundEffectVolumeLevel > 0)
                        {
                            currentMusic.CurrentSoundEffectVolumeLevel--;

                            currentMusic.SetSoundEffectVolume(audioCategory);

                            soundBank.PlayCue("Blip");

                            menuLeftHeld = 0;
                        }

                        if ((menuRightHeld > MENU_SCROLL_TIME || AllRightButtonPressed()) && (int)currentMusic.CurrentSoundEffectVolumeLevel < 5)
                        {
                            currentMusic.CurrentSoundEffectVolumeLevel++;

                            currentMusic.SetSoundEffectVolume(audioCategory);

                            soundBank.PlayCue("Blip");

                            menuRightHeld = 0;
                        }
                        break;
                    }
                case GameState.OptionsMenuOption.MusicVolume:
                    {
                        if ((menuLeftHeld > MENU_SCROLL_TIME || AllLeftButtonPressed()) && (int)currentMusic.CurrentMusicVolumeLevel > 0)
                        {
                            currentMusic.CurrentMusicVolumeLevel--;

                            currentMusic.SetMusicVolume();

                            soundBank.PlayCue("Blip");
                            menuLeftHeld = 0;
                        }
                        if ((menuRightHeld > MENU_SCROLL_TIME || AllRightButtonPressed()) && (int)currentMusic.CurrentMusicVolumeLevel < 5)
                        {
                            currentMusic.CurrentMusicVolumeLevel++;

                            currentMusic.SetMusicVolume();

                            soundBank.PlayCue("Blip");
                            menuRightHeld = 0;
                        }
                        break;
                    }
                case GameState.OptionsMenuOption.Rumble:
                    {
                        // Any left or right input flips EnableRumble. Both held timers are
                        // cleared, so a held direction toggles it once per MENU_SCROLL_TIME.
                        if (menuLeftHeld > MENU_SCROLL_TIME || AllLeftButtonPressed() || menuRightHeld > MENU_SCROLL_TIME || AllRightButtonPressed())
                        {
                            currentGameState.EnableRumble = !currentGameState.EnableRumble;
                            soundBank.PlayCue("Blip");
                            menuLeftHeld = 0;
                            menuRightHeld = 0;
                        }
                        break;
                    }
            }
            #endregion

            // Entries sit 50 pixels apart from a base y of 310, all lifted by a yMovementDrop of
            // -30. The coin therefore lands at y 280, 330 or 380 at x 176, and the highlight sits
            // 6 pixels left of and 8 pixels above the coin.
            const int XMoveLocation = 176;
            float yMovementDrop = -30;

            #region Move Location
            switch (currentGameState.CurrentOptionMenuOption)
            {
                case GameState.OptionsMenuOption.SoundEffectVolume:
                    {
                        menuCoin.Position = new Vector2(XMoveLocation, 310 + yMovementDrop);
                        menuHighlightPosition = new Vector2(170, 302 + yMovementDrop);
                        break;
                    }
                case GameState.OptionsMenuOption.MusicVolume:
                    {
                        menuCoin.Position = new Vector2(XMoveLocation, 360 + yMovementDrop);
                        menuHighlightPosition = new Vector2(170, 352 + yMovementDrop);
                        break;
                    }
                case GameState.OptionsMenuOption.Rumble:
                    {
                        menuCoin.Position = new Vector2(XMoveLocation, 410 + yMovementDrop);
                        menuHighlightPosition = new Vector2(170, 402 + yMovementDrop);
                        break;
                    }
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// Thread entry point for SaveOptions, started by UpdateOptions each time the options
        /// screen is left.
        /// </summary>
        private void SaveOptionsWorkerThread()
        {
            SaveOptions();
        }

        /// <summary>
        /// Writes three lines to Options.sav: the sound-effect level, the music level, and rumble
        /// as 1 or 0, each as an integer. With no storage device nothing is written and no message
        /// is shown. Any exception, from opening the container through writing, sets
        /// fileSaveMessage and restarts fileSaveErrorTimer.
        /// </summary>
        private void SaveOptions()
        {
            try
            {
                if (Program.Device != null)
                {
                    // OpenContainer blocks this worker thread until the container is open. The
                    // using block disposes the container after the file stream is closed.
                    using (StorageContainer container = OpenContainer(Program.Device, "HypershipT2"))
                    {
                        const string fileName = "Options.sav";
                        string fileContents = String.Empty;
                        fileContents += Convert.ToInt32(currentMusic.CurrentSoundEffectVolumeLevel) + Environment.NewLine;
                        fileContents += Convert.ToInt32(currentMusic.CurrentMusicVolumeLevel) + Environment.NewLine;
                        fileContents += Convert.ToInt32(currentGameState.EnableRumble) + Environment.NewLine;

                        // FileMode.Create replaces any existing Options.sav rather than appending
                        // to it.
                        using (Stream stream = container.OpenFile(fileName, FileMode.Create))
                        {
                            using (StreamWriter sw = new StreamWriter(stream))
                            {
                                sw.Write(fileContents);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                fileSaveMessage = "Unable to save options.";
                fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
            }
        }
    }
}
