/*
 * Runs the game's non-gameplay states: the pause menu, the exit, restart and quit confirmations,
 * the threaded load step, the two intro sequences and the title screen. Most Update methods read
 * combined pad and keyboard input, play a cue and switch currentGameState.CurrentGameState to the
 * next state. Loading blocks the main thread while a background worker advances the load-screen
 * animation until an event is set and the worker is joined. Three worker loops each run one batch
 * of level, item, star or ship work whenever their completion flag is false, then set it; a helper
 * loop saves on game over when doGameOverSave is raised. All these loops end once the state
 * becomes DisposeGame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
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
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Update Related
        /// <summary>
        /// Update game when paused
        /// </summary>
        /// <param name="gameTime">game time</param>
        private void UpdatePaused(GameTime gameTime)
        {
            //update coin
            menuCoin.Update(gameTime, Vector2.Zero);
            // The decrement and increment step through InGameMenuOption by numeric value, so the
            // menu order is the enum order from Resume to Quit; moving up from Resume wraps to
            // Quit, and moving down from Quit wraps to Resume.
            if (AllUpPressed())
            {
				soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentInGameMenuOption != InGameMenuOption.Resume)
                {
                    currentMenu.CurrentInGameMenuOption--;
                }
                else
                {
                    currentMenu.CurrentInGameMenuOption = InGameMenuOption.Quit;
                }
            }
            if (AllDownPressed())
            {
				soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentInGameMenuOption != InGameMenuOption.Quit)
                {
                    currentMenu.CurrentInGameMenuOption++;
                }
                else
                {
                    currentMenu.CurrentInGameMenuOption = InGameMenuOption.Resume;
                }
            }
            // B or Back closes the menu like Resume does, and also resets the selection so the
            // next pause opens on Resume.
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
				soundBank.PlayCue("MenuBack");
                currentGameState.Paused = false;
                currentMenu.CurrentInGameMenuOption = InGameMenuOption.Resume;

                // Pad states are reread on unpause, so that the button that closed the menu is not
                // also taken as game input.
                for (int i = 0; i < currentShips.CurrentShips.Count(); ++i)
                {
                    //get player controls
                    currentShips.CurrentShips[i].SetGamePadStates();
                }
            }
            // A, Start, space or Enter confirm the highlighted option. Only Resume clears Paused;
            // the other options change CurrentGameState and leave Paused as it is.
            if (AllAButtonPressed() || AllStartButtonPressed() || SpaceBarPressed() || EnterPressed())
            {
                soundBank.PlayCue("Select");
                switch (currentMenu.CurrentInGameMenuOption)
                {
                    case InGameMenuOption.Resume:
                        {
                            currentGameState.Paused = false;
                            currentMenu.CurrentInGameMenuOption = InGameMenuOption.Resume;

                            // Rereads the pad states, as the B and Back path does.
                            for (int i = 0; i < currentShips.CurrentShips.Count(); ++i)
                            {
                                //get player controls
                                currentShips.CurrentShips[i].SetGamePadStates();
                            }
                            break;
                        }
                    case InGameMenuOption.Restart:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Restart;
                            break;
                        }
                    case InGameMenuOption.Options:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Options;
                            break;
                        }
                    case InGameMenuOption.Help:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Help;
                            break;
                        }
                    case InGameMenuOption.Quit:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.QuitConfirmation;
                            break;
                        }
                    default: break;
                }

            }
            // The coin and highlight follow the selection in rows 50 pixels apart, with the
            // highlight 6 to the left and 8 above the coin; for example, Options puts the coin at
            // (456, 410) and the highlight at (450, 402).
            int horizTextEdge = 456;
            // This runs on every paused frame, not only when the selection changes, so the coin
            // also matches a selection that was set elsewhere, such as the reset to Resume above.
            switch (currentMenu.CurrentInGameMenuOption)
            {
                case InGameMenuOption.Resume:
                    {
                        menuCoin.Position = new Vector2(horizTextEdge, 310);
                        menuHighlightPosition = new Vector2(450, 302);
                        break;
                    }
                case InGameMenuOption.Restart:
                    {
                        menuCoin.Position = new Vector2(horizTextEdge, 360);
                        menuHighlightPosition = new Vector2(450, 352);
                        break;
                    }
                case InGameMenuOption.Options:
                    {
                        menuCoin.Position = new Vector2(horizTextEdge, 410);
                        menuHighlightPosition = new Vector2(450, 402);
                        break;
                    }
                case InGameMenuOption.Help:
                    {
                        menuCoin.Position = new Vector2(horizTextEdge, 460);
                        menuHighlightPosition = new Vector2(450, 452);
                        break;
                    }
                case InGameMenuOption.Quit:
                    {
                        menuCoin.Position = new Vector2(horizTextEdge, 510);
                        menuHighlightPosition = new Vector2(450, 502);
                        break;
                    }
                default: break;
            }
        }

        /// <summary>
        /// update game when exiting
        /// </summary>
        /// <param name="gameTime">game time</param>
        private void UpdateExit(GameTime gameTime)
        {
            // DisposeGame is set before Exit; the worker loops in this class poll for that state,
            // so setting it is what ends them.
            if (AllAButtonPressed() || APressed())
            {
				soundBank.PlayCue("Select");
                currentGameState.CurrentGameState = GameState.GameStateType.DisposeGame;
                this.Exit();
            }
            // Cancelling returns to the main menu, not to the game.
            if (AllBButtonPressed() || AllBackButtonPressed() || BPressed())
            {
				soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }
        }

        /// <summary>
        /// update game when restarting
        /// </summary>
        /// <param name="gameTime">game time</param>
        private void UpdateRestart(GameTime gameTime)
        {
            // Only the pad A button confirms here. Confirming clears the pause, resets the in-game
            // menu, moves to Join, rebuilds the game through SetupNewGame, restarts the music from
            // song 0 and turns off the stars' max speed.
            if (AllAButtonPressed())
            {
				soundBank.PlayCue("Select");
                currentGameState.Paused = false;
                currentMenu.CurrentInGameMenuOption = InGameMenuOption.Resume;
                currentGameState.CurrentGameState = GameState.GameStateType.Join;
                SetupNewGame(false, currentCamera);
                currentMusic.Stop();
                currentMusic.SetSong(0);
                currentMusic.Play();
                currentStars.MaxSpeed = false;
            }
            // Cancelling returns to NormalGame without touching Paused.
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
				soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
            }
        }

        /// <summary>
        /// update game when confirming quit
        /// </summary>
        /// <param name="gameTime">game time</param>
        private void UpdateQuitConfirmation(GameTime gameTime)
        {
            // Confirming leaves the game for the main menu: ships are made inactive, InGame is
            // cleared, the music restarts from song 0, and the coin goes to (456, 210), the
            // position the title screen uses with MenuOption.NewGame.
            if (AllAButtonPressed() || APressed())
            {
				soundBank.PlayCue("Select");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
                currentMenu.CurrentInGameMenuOption = InGameMenuOption.Resume;
                currentShips.MakeInactive();
                currentGameState.InGame = false;
                currentMusic.Stop();
                currentMusic.SetSong(0);
                currentMusic.Play();
                currentStars.MaxSpeed = false;

                menuCoin.Position = new Vector2(456, 210);
                menuHighlightPosition = new Vector2(450, 202);

                // Awardments are written to Program.Device on each quit. A false result only sets
                // the message and starts fileSaveErrorTimer; the move to the menu still happens.
                bool fileSaveStatus = currentAwardments.SaveAwardments(Program.Device);

                if (fileSaveStatus == false)                                    //problem saving file
                {
                    fileSaveMessage = "Unable to save awardments to storage device.";
                    fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
                }
            }
            // Cancelling returns to NormalGame.
            if (AllBButtonPressed() || AllBackButtonPressed() || BPressed())
            {
				soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
            }
        }

        /// <summary>
        /// Load the different items of the game
        /// </summary>
        /// <param name="gameTime">the game time</param>
        private void UpdateLoadGame(GameTime gameTime)
        {
            // The worker must start before the asset and wave loading below. That loading blocks
            // the main thread until the end of this method, and only the worker keeps the load
            // screen timers running in the meantime.
            loadingScreenThread = new Thread(this.BackgroundWorkerThread);
            // A manual-reset event stays signalled once Set, so the worker's next WaitOne returns
            // true however late it checks.
            loadingScreenThreadExit = new EventWaitHandle(false, EventResetMode.ManualReset);

            //if loading thread isn't null, start it
            if (loadingScreenThread != null)
            {
                // loadStartTime is the base that GetGameTime adds each worker interval to.
                loadStartTime = gameTime;
                loadingScreenThread.Start();
            }

            // Asset loading runs here on the main thread and blocks it until done.
            LoadGameAssets();

            // percentComplete is one StringBuilder reused for each progress label: setting Length
            // to 0 empties it before the next text is appended. loadingLength is the progress
            // value that goes with the label.
            percentComplete.Length = 0;
            percentComplete.Append("Generating Static Levels");
            loadingLength = 30;

            // The waves are cleared first so that loading does not add to waves left from an
            // earlier load. LoadWaves updates the label itself and hands back its own progress
            // value.
            currentLevel.Waves.Clear();
            currentLevel.LoadWaves(Content, percentComplete, out loadingLength);
            // The state is switched before the loading screen thread is stopped. The worker keeps
            // running until the Join below returns.
            currentGameState.CurrentGameState = Program.StartInEditor ? GameState.GameStateType.Editor : GameState.GameStateType.ElnoRiaIntro;

            // Progress is set to 95 before the music starts and to 100 once loading is complete.
            percentComplete.Length = 0;
            percentComplete.Append("Starting Music");
            loadingLength = 95;
            currentMusic.Play();

            percentComplete.Length = 0;
            percentComplete.Append("Loading Complete");
            loadingLength = 100;

            //if loading thread isn't null, end it
            if (loadingScreenThread != null)
            {
                // Set makes the worker's wait return true, ending its loop; Join then blocks until
                // that thread has left BackgroundWorkerThread.
                loadingScreenThreadExit.Set();

                //after we've signaled the loading thread it's time to end, call join() so we wait
                //for the loading thread to officially finish executing.
                loadingScreenThread.Join();
            }
        }

        /// <summary>
        /// used for loading screen only, so other threads can be running already
        /// 
        /// user thread -- one thread where game timer is updated
        /// </summary>
        private void BackgroundWorkerThread()
        {
            // On XNA for Xbox 360, SetProcessorAffinity pins this thread to hardware thread 1, the
            // same one the game-over helper uses.
            Thread.CurrentThread.SetProcessorAffinity(1);

            // The local timestamp is seeded at thread start so the first interval is measured from
            // here. WaitOne(33) returns false on each 33 ms timeout, so the loop ticks about 30
            // times a second until the event is set.
            Int64 currentTime = Stopwatch.GetTimestamp();

            // Continue until the exit event fires
            while (!loadingScreenThreadExit.WaitOne(33))
            {
                //connect to game timer
                GameTime gameTime = GetGameTime(ref currentTime);

                // The device draws only on the main thread, so the load screen drawn there before
                // loading began stays up; this thread only advances its timers.
                // Update game
                UpdateLoadScreen(gameTime);
            }
        }

        /// <summary>
        /// gets the game time
        /// </summary>
        /// <param name="lastTime">timestamp of the last calculation</param>
        /// <returns>gametime obj</returns>
        GameTime GetGameTime(ref Int64 lastTime)
        {
            // Calculate the time since we last calculated gametime, this will be 
            // normally be quite consistent
            currentTime = Stopwatch.GetTimestamp();
            // elapsedTicks is in Stopwatch counts. lastTime is passed by ref, so the caller's
            // timestamp advances and the next call measures only the time since this one.
            elapsedTicks = currentTime - lastTime;
            lastTime = currentTime;

            // Stopwatch counts are converted to TimeSpan ticks: with a frequency of 1,000,000 and
            // 33,000 counts, 33,000 * 10,000,000 / 1,000,000 = 330,000 ticks, which is 33 ms.
            // Multiplying before dividing keeps the integer precision.
            elapsedTime = TimeSpan.FromTicks(elapsedTicks * TimeSpan.TicksPerSecond / Stopwatch.Frequency);

            // Now just add onto the TotalGameTime based on the the time this loop cycle is running slow and fast
            return new GameTime(loadStartTime.TotalGameTime + elapsedTime, elapsedTime);
        }
        #endregion

        #region Other Thread Related Methods
        /// <summary>
        /// Runs UpdateThread3CPU once each time updateThread3Complete is found false, then sets it
        /// back to true. This loop only ever sets the flag, so another batch needs the flag cleared
        /// from outside.
        /// </summary>
        private void UpdateThread3()
        {
            Thread.CurrentThread.SetProcessorAffinity(5); //use this to get the 3rd processor
            Thread.CurrentThread.Name = "Thread3";

            // The loop polls the game state, so this thread runs until the state becomes
            // DisposeGame.
            while (currentGameState.CurrentGameState != GameState.GameStateType.DisposeGame)
            {
                if (!updateThread3Complete)
                {
                    UpdateThread3CPU();
                    updateThread3Complete = true;
                }
                // Sleeping 1 ms between polls keeps the wait for the next batch from spinning the
                // core.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Same handshake as UpdateThread3, using updateThread4Complete and UpdateThread4CPU.
        /// </summary>
        private void UpdateThread4()
        {
            Thread.CurrentThread.SetProcessorAffinity(4); //use to get the 4th (and below) processor
            Thread.CurrentThread.Name = "Thread4";

            while (currentGameState.CurrentGameState != GameState.GameStateType.DisposeGame)
            {
                if (!updateThread4Complete)
                {
                    this.UpdateThread4CPU();

                    this.updateThread4Complete = true;
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Same handshake as UpdateThread3, using updateThread5Complete and UpdateThread5CPU.
        /// </summary>
        private void UpdateThread5()
        {
            Thread.CurrentThread.SetProcessorAffinity(3); //use this to get the 2nd processor
            Thread.CurrentThread.Name = "Thread5";

            while (currentGameState.CurrentGameState != GameState.GameStateType.DisposeGame)
            {
                if (!updateThread5Complete)
                {
                    UpdateThread5CPU();
                    updateThread5Complete = true;
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Updates the level against the current wave's blocks, then the wave's items, using the
        /// speed of the first star. CurrentWave must index an existing wave and ListOfStars must
        /// not be empty.
        /// </summary>
        private void UpdateThread3CPU()
        {
            //do all work for this iteration
            this.currentLevel.Update(this.currentLevel.Waves[this.currentLevel.CurrentWave].CurrentBlocks,
                this.currentStars,shipAlive, this.soundBank, this.currentGameState.CurrentGameMode);
            this.currentLevel.Waves[this.currentLevel.CurrentWave].CurrentItems.Update(
                this.currentStars.ListOfStars[0].Speed, this.currentCamera,this.currentShips, this.soundBank, 
                this.currentGameState.CurrentGameMode);
        }

        /// <summary>
        /// Checks the current wave's items for collisions with the ships, then moves that wave's
        /// blocks at the first star's speed.
        /// </summary>
        private void UpdateThread4CPU()
        {
            //do all work for this iteration
            this.currentLevel.Waves[this.currentLevel.CurrentWave].CurrentItems.CheckForCollissions(
                this.currentShips, this.currentCamera, this.soundBank,this.currentGameState.CurrentGameMode);
            this.currentLevel.Waves[this.currentLevel.CurrentWave].CurrentBlocks.Update(
                this.currentStars.ListOfStars[0].Speed,this.currentCamera, this.currentShips,this.currentLevel);
        }

        /// <summary>
        /// Updates the stars with isMaxSpeed, then item animation and particles, ship particles
        /// timed by gameTimeForThreads, and finally ship shots against the current wave's blocks,
        /// which also receives the awardments.
        /// </summary>
        private void UpdateThread5CPU()
        {
            //do all work for this iteration
            this.currentStars.Update(isMaxSpeed);
            this.currentLevel.Waves[this.currentLevel.CurrentWave].CurrentItems.UpdateAnimationAndParticles(
                this.currentLevel,this.currentCamera);
            this.currentShips.UpdateParticles(this.gameTimeForThreads,this.currentLevel);
            this.currentShips.CheckShotCollissions(currentCamera, currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks,
                currentLevel, soundBank, currentAwardments);
        }

        /// <summary>
        /// Runs GameOverSave when doGameOverSave is raised. gameOverSaveComplete is set before the
        /// request is cleared, so a reader never sees no request and no completion while a save has
        /// just finished.
        /// </summary>
        private void UpdateGameOverHelperThread()
        {
            Thread.CurrentThread.SetProcessorAffinity(1);
            Thread.CurrentThread.Name = "GameOverHelperThread";

            while (currentGameState.CurrentGameState != GameState.GameStateType.DisposeGame)
            {
                if (doGameOverSave)
                {
                    GameOverSave();
                    gameOverSaveComplete = true;
                    doGameOverSave = false;
                }
                else
                {
                    // The 24 ms sleep happens only when there is no request, so a new request
                    // right after a save is picked up at once.
                    Thread.Sleep(24);
                }
            }
        }
        #endregion

        #region Load Related
        /// <summary>
        /// Draw load screen
        /// </summary>
        /// <param name="gameTime">game timer</param>
        private void DrawLoadScreen(GameTime gameTime)
        {
            // The load screen is drawn by the normal Draw path.
            Draw(gameTime);
        }

        /// <summary>
        /// Update load screen
        /// </summary>
        /// <param name="gameTime">game timer</param>
        private void UpdateLoadScreen(GameTime gameTime)
        {
            isUpdate = true;

            // The frame timer counts down in seconds.
            loadingElapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // When the timer runs out, the frame advances and the timer restarts at
            // LOAD_SCREEN_FRAME_TIME; frames cycle 1, 2, 3, 4, and a step from 4 to 5 goes back to
            // 1. Any overshoot below zero is dropped.
            if (loadScreenTimer > 0)
            {
                loadScreenTimer -= loadingElapsedTime;
            }
            else
            {
                loadScreenFrame += 1;
                loadScreenTimer = LOAD_SCREEN_FRAME_TIME;

                if (loadScreenFrame > 4)
                {
                    loadScreenFrame = 1;
                }
            }
        }
        #endregion

        #region Init Game States
        /// <summary>
        /// Plays the first intro. The ship climbs into place, fires a run of shots at the first
        /// intro block, then leaves upward; the state moves on after UPSELL_TIME or when A or Start
        /// is pressed.
        /// </summary>
        private void UpdateElnoRiaIntro(GameTime gameTime)
        {
            //increment intro timer
            elnoRiaIntroTimer += Program.ElapsedTime;

            //amimate
            introShip.EngineParticles.Update();

            // GC.Collect runs once, at the switch to Intro.
            if (elnoRiaIntroTimer > UPSELL_TIME || AllAButtonPressed() || AllStartButtonPressed())
            {
                currentGameState.CurrentGameState = GameState.GameStateType.Intro;
                GC.Collect();
            }

            //let ship enter
            if (introShip.Position.Y > 500)
            {
                // While the ship is below y 500 it climbs at 200 pixels per second. Meanwhile
                // block 0 moves down at 125 pixels per second until its y reaches 175, so
                // ListOfBlocks must not be empty.
                introShip.Position = new Vector2(introShip.Position.X, introShip.Position.Y - (200 * Program.ElapsedTime));
                introShip.UpdateEngineParticles();

                //let block heart beat
                if (introBlocks.ListOfBlocks[0].Position.Y < 175)
                {
                    introBlocks.ListOfBlocks[0].Position = new Vector2(introBlocks.ListOfBlocks[0].Position.X, introBlocks.ListOfBlocks[0].Position.Y + (125 * Program.ElapsedTime));
                }
            }
            else
            {
                // Shots fire while introShotCount is at most 3, one every INTRO_SHOT_TIME, so a
                // count starting at zero gives four shots. The first fires at once if
                // introShotTimer is already at or below zero.
                if (introShotCount <= 3)
                {
                    if (introShotTimer > 0)
                    {
                        introShotTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        introShip.AutoFireShot(soundBank);
                        introShotTimer = INTRO_SHOT_TIME;
                        introShotCount++;
                    }
                }
                else //at this point the ship explodes
                {
                    // After the last shot the timer runs out one more INTRO_SHOT_TIME, and then
                    // the ship climbs at 500 pixels per second.
                    if (introShotTimer > 0)
                    {
                        introShotTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        introShip.Position = new Vector2(introShip.Position.X, introShip.Position.Y - 500 * Program.ElapsedTime);
                        introShip.UpdateEngineParticles();
                    }
                }
            }

            //my things to update
            introShip.UpdateAutoPilotShip();
            // The ship's shots are updated against the intro blocks rather than the level, so they
            // can hit block 0.
            introShip.CurrentShots.Update(currentCamera, introBlocks, introShip, soundBank, currentAwardments, 1000);
            introShip.CurrentShots.UpdateParticles(currentLevel);

            // The blocks get a zero offset, so only their own motion moves them.
            introBlocks.UpdateIntro(Vector2.Zero, currentCamera);
            introBlocks.UpdateParticles(currentLevel, currentCamera);
        }

        /// <summary>
        /// runs the intro.  handles input and timer.
        /// </summary>
        /// <param name="gameTime">app level gametime</param>
        private void UpdateIntro(GameTime gameTime)
        {
            // The timer stops growing once it reaches INTRO_TIME, and from then on every frame
            // sets TitleScreen.
            if (introTimer < INTRO_TIME)
            {
                introTimer += Program.ElapsedTime;
            }
            else
            {
                currentGameState.CurrentGameState = GameState.GameStateType.TitleScreen;
            }

            if (AllAButtonPressed() || AllStartButtonPressed())
            {
                currentGameState.CurrentGameState = GameState.GameStateType.TitleScreen;
            }

            // The cues follow the timer in 4-second windows: the first plays once the timer passes
            // LOAD_SCREEN_FRAME_TIME in the first window, the second in [4, 8), the third in [8,
            // 12), and the loud cue from 12 on. Each flag is cleared after its cue, so each cue
            // plays once.
            if (introTimer < 4f)
            {
                if (introTimer > LOAD_SCREEN_FRAME_TIME)
                {
                    if (playFirstBullet)
                    {
                        soundBank.PlayCue("BulletPoint");
                        playFirstBullet = false;
                    }
                }
            }
            else if (introTimer < 8f)
            {
                if (playSecondBullet)
                {
                    soundBank.PlayCue("BulletPoint");
                    playSecondBullet = false;
                }
            }
            else if (introTimer < 12f)
            {
                if (playThirdBullet)
                {
                    soundBank.PlayCue("BulletPoint");
                    playThirdBullet = false;
                }
            }
            else
            {
                if (playFourthBullet)
                {
                    soundBank.PlayCue("BulletPointLoud");
                    playFourthBullet = false;
                }

                // The scale is clamped and flipped at the bounds before each step, so it moves
                // between 1 and 1.5 at 2 units per second, 0.25 s each way; for example, 1.52 is
                // clamped to 1.5, turns down, and then shrinks.
                if (ohNoScale > 1.5f)
                {
                    ohNoScaleUp = false;
                    ohNoScale = 1.5f;
                }
                else if (ohNoScale < 1f)
                {
                    ohNoScaleUp = true;
                    ohNoScale = 1f;
                }
                if (ohNoScaleUp)
                {
                    ohNoScale += Program.ElapsedTime * 2f;
                }
                else
                {
                    ohNoScale -= Program.ElapsedTime * 2f;
                }
            }
        }

        /// <summary>
        /// update function for the title screen
        /// </summary>
        /// <param name="gameTime">app levvel gametime</param>
        private void UpdateTitle(GameTime gameTime)
        {
            // The prompt color steps from Red to Green to Yellow and back to Red each
            // PRESS_START_COLOR_TIMER; any other color goes to Red.
            if (pressStartColorTimer > 0)
            {
                pressStartColorTimer -= Program.ElapsedTime;
            }
            else
            {
                pressStartColorTimer = PRESS_START_COLOR_TIMER;

                if (pressStartColor == Color.Red)
                {
                    pressStartColor = Color.Green;
                }
                else if (pressStartColor == Color.Green)
                {
                    pressStartColor = Color.Yellow;
                }
                else
                {
                    pressStartColor = Color.Red;
                }
            }

            // Pressing confirm opens the storage selector without blocking; the result arrives
            // later in FindStorageDevice. The Guide check keeps a second selector from being
            // requested while the guide is open.
            if (AllAButtonPressed() || AllStartButtonPressed())
            {
				soundBank.PlayCue("StartGame");
                if (!Guide.IsVisible)
                {
                    StorageDevice.BeginShowSelector(FindStorageDevice, null);
                }
            }

            //only when storage device is found will we load the options screen
            if (storageDeviceSelected)
            {
                // This runs once the callback has set storageDeviceSelected. It resets the wave,
                // moves to the main menu on NewGame, and loads options, high scores and awardments
                // from the chosen device.
                currentLevel.CurrentWave = 0;
                storageDisconnected = false;
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
                currentMenu.CurrentMenuOption = MenuOption.NewGame;

                //load options
                LoadOptions();
                //load high score
                Program.CurrentHighScores.LoadHighScore();

                //load awardments
                bool fileSaveStatus = currentAwardments.LoadAwardments(Program.Device);

                // A failed awardment load sets the message and starts fileSaveErrorTimer but does
                // not stop the move to the menu.
                if (fileSaveStatus == false)                                    //problem loading file
                {
                    fileSaveMessage = "Unable to load awardments from storage device.";
                    fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
                }

                menuCoin.Position = new Vector2(456, 210);
                menuHighlightPosition = new Vector2(450, 202);

                //check if gold user
                CheckForGoldUser();
                // storageStarted is set only after the loads above.
                storageStarted = true;
            }

            //update title ships
            for (int i = 0; i < titleShips.Count; ++i)
            {
                // Title ships scroll up at 1000 pixels per second and wrap from above y -400 back
                // to y 2000.
                titleShips[i].Position = new Vector2(titleShips[i].Position.X, titleShips[i].Position.Y - (Program.ElapsedTime * 1000));
                titleShips[i].UpdateAutoPilotShip();
                titleShips[i].UpdateEngineParticles();
                titleShips[i].EngineParticles.Update();
                if (titleShips[i].Position.Y < -400)
                {
                    titleShips[i].Position = new Vector2(titleShips[i].Position.X, 2000);
                }
            }
        }

        /// <summary>
        /// find the storage device
        /// </summary>
        /// <param name="result">result of storage device selection</param>
        private void FindStorageDevice(IAsyncResult result)
        {
            // A null device, as when the selector is cancelled, leaves storageDeviceSelected
            // false, so the title screen waits for another press.
            Program.Device = StorageDevice.EndShowSelector(result);
            if (Program.Device != null)
            {
                storageDeviceSelected = true;
            }
        }

        /// <summary>
        /// check for a gold user
        /// </summary>
        private void CheckForGoldUser()
        {
            // Once a gold user is found, the check is skipped for good. Only the gamer signed in
            // at lastPlayerIndex is tested, and the loop stops at that gamer whether or not they
            // qualify.
            if (!goldUserFound)
            {
                //find signed in gamers
                for (int i = 0; i < Gamer.SignedInGamers.Count; ++i)
                {
                    if (Gamer.SignedInGamers[i].PlayerIndex == lastPlayerIndex)
                    {
                        if (Gamer.SignedInGamers[i].IsSignedInToLive && Gamer.SignedInGamers[i].Privileges.AllowOnlineSessions)
                        {
                            goldUserFound = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the options saved
        /// </summary>
        private void LoadOptions()
        {
            // Any exception while opening or reading the file sets the error message and starts
            // fileSaveErrorTimer, so a bad file is reported instead of thrown.
            try
            {
                //open data container
                if (Program.Device != null)
                {
                    // The container is disposed when the using block ends, after reading and after
                    // the volumes are applied.
                    using (StorageContainer container = OpenContainer(Program.Device, "HypershipT2"))
                    {
                        //open and read Options
                        string filename = "Options.sav";
                        if (container.FileExists(filename))
                        {
                            using (Stream stream = container.OpenFile(filename, FileMode.Open))
                            {
                                StreamReader reader = new StreamReader(stream);
                                // The file holds three lines per record: the sound-effect volume
                                // level, the music volume level and rumble as 0 or 1, with any
                                // nonzero value read as true. With more than one record, the last
                                // one wins; a missing line converts to 0, and text that is not a
                                // number throws and is caught below.
                                while (reader.Peek() > -1)
                                {
                                    string value1 = reader.ReadLine();
                                    string value2 = reader.ReadLine();
                                    string value3 = reader.ReadLine();
                                    this.currentMusic.CurrentSoundEffectVolumeLevel = (Music.VolumeLevel)Convert.ToInt32(value1);
                                    this.currentMusic.CurrentMusicVolumeLevel = (Music.VolumeLevel)Convert.ToInt32(value2);
                                    this.currentGameState.EnableRumble = Convert.ToBoolean(Convert.ToInt32(value3));
                                }
                            }

                            // The volume settings are applied only when the options file exists;
                            // sound effects use the "Default" audio category.
                            AudioCategory audioCategory = this.audioEngine.GetCategory("Default");
                            this.currentMusic.SetMusicVolume();
                            this.currentMusic.SetSoundEffectVolume(audioCategory);
                        }
                    }
                }
            }
            catch (Exception)
            {
                fileSaveMessage = "Unable to load data from storage device.";
                fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
            }
        }
        #endregion
    }
}
