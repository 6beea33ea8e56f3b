/*
 * Runs the game's per-frame logic. LoadGameAssets builds the managers, menu props and textures,
 * reports its progress through percentComplete and loadingLength, and starts three worker threads
 * plus a game-over save thread. Update reads the four gamepads and the keyboard, ticks the shared
 * timers, dispatches on the current game state, and then stores the inputs as the previous frame's
 * state. UpdateNormalGame drives play: coin drain, the max-speed pulse, ship updates, reviving,
 * waves and shot repositioning. It also waits on three completion flags that it shares with the
 * worker threads. OnExiting sets the DisposeGame state.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.Threading;

namespace HyperShip
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        #region Load Game Assets
        /// <summary>
        /// Builds every object the menus and game need, in stages, writing a stage caption into
        /// percentComplete and raising loadingLength through 5, 10, 20 and 25 as it goes. The
        /// worker threads are created partway through but started only at the very end, after the
        /// Fun Mode flag is read. Calling this twice would add four more title ships to titleShips,
        /// because the list is appended to and never cleared here.
        /// </summary>
        void LoadGameAssets()
        {
            Program.CurrentTextureManager = new TextureManager(Content);
            Program.CurrentHighScores = new HighScores(Content);
            currentStars = new Stars(Content);
            currentShips = new Ships(Content);
            currentBlocks = new Blocks(Content);
            currentLevel = new Level();
            currentAwardments = new Awardments(Content);
            currentEditor = new Editor(Content);
            introShip = new Ship(Content, PlayerIndex.One);
            // The intro ship's X is centred on 640 minus half its width; for a 64-wide ship that
            // gives X = 608. It starts at Y 1200, below the visible menu area.
            introShip.Position = new Vector2(640 - introShip.Width / 2, 1200f);
            // All three previous positions are set to the current one, so the ship's position
            // history starts where the ship is, not at the origin.
            introShip.PreviousPosition1 = introShip.Position;
            introShip.PreviousPosition2 = introShip.Position;
            introShip.PreviousPosition3 = introShip.Position;
            introShip.CurrentStatus = Ship.Status.Alive;
            menuCoin = new Item(Content, ItemType.YellowCoin);
            gameOverCoin = new Item(Content, ItemType.YellowCoin); 
            gameModeCoin = new Item(Content, ItemType.YellowCoin);
            // The menu hold timers start at zero, so no direction counts as held when the first
            // menu opens.
            menuDownHeld = 0f;
            menuUpHeld = 0f;
            menuLeftHeld = 0f;
            menuRightHeld = 0f;
            creditsPage = 1;
            sharingStarted = false;
            goldUserFound = false;
            gameTypeFilter = 1;
            // Setting Length to 0 and appending reuses the same builder for each caption instead
            // of creating a new string.
            percentComplete.Length = 0;
            percentComplete.Append("Assembling ships");
            loadingLength = 5;

            // Create the ships
            Ship titleShip1 = new Ship(Content, PlayerIndex.One);
            // Each title ship moves at 500 along Y. The four ships share X = 200 and are spaced
            // 400 apart in Y (800, 1200, 1600, 2000), one per PlayerIndex.
            titleShip1.Speed = new Vector2(0, 500f);
            titleShip1.Position = new Vector2(200, 800);
            titleShip1.PreviousPosition1 = titleShip1.Position;
            titleShip1.PreviousPosition2 = titleShip1.Position;
            titleShip1.PreviousPosition3 = titleShip1.Position;
            titleShip1.CurrentStatus = Ship.Status.Alive;
            // Trails are hidden for the title ships, and their history is seeded with the start
            // position like the intro ship's.
            titleShip1.HideTrails = true;
            titleShips.Add(titleShip1);
            Ship titleShip2 = new Ship(Content, PlayerIndex.Two);
            titleShip2.Speed = new Vector2(0, 500f);
            titleShip2.Position = new Vector2(200, 1200);
            titleShip2.PreviousPosition1 = titleShip2.Position;
            titleShip2.PreviousPosition2 = titleShip2.Position;
            titleShip2.PreviousPosition3 = titleShip2.Position;
            titleShip2.CurrentStatus = Ship.Status.Alive;
            titleShip2.HideTrails = true;
            titleShips.Add(titleShip2);
            Ship titleShip3 = new Ship(Content, PlayerIndex.Three);
            titleShip3.Speed = new Vector2(0, 500f);
            titleShip3.Position = new Vector2(200, 1600);
            titleShip3.PreviousPosition1 = titleShip3.Position;
            titleShip3.PreviousPosition2 = titleShip3.Position;
            titleShip3.PreviousPosition3 = titleShip3.Position;
            titleShip3.CurrentStatus = Ship.Status.Alive;
            titleShip3.HideTrails = true;
            titleShips.Add(titleShip3);
            Ship titleShip4 = new Ship(Content, PlayerIndex.Four);
            titleShip4.Speed = new Vector2(0, 500f);
            titleShip4.Position = new Vector2(200, 2000);
            titleShip4.PreviousPosition1 = titleShip4.Position;
            titleShip4.PreviousPosition2 = titleShip4.Position;
            titleShip4.PreviousPosition3 = titleShip4.Position;
            titleShip4.CurrentStatus = Ship.Status.Alive;
            titleShip4.HideTrails = true;
            titleShips.Add(titleShip4);
            percentComplete.Length = 0;
            percentComplete.Append("Putting blocks into space");
            loadingLength = 10;
            
            // Create the blocks for the intro level
            introBlocks = new Blocks(Content);
            Block introBlock = new Block(Content);
            // The single intro block is centred horizontally the same way as the intro ship. A Y
            // of minus its own height places it just above the top edge.
            introBlock.Position = new Vector2(640 - introBlock.Width / 2, -introBlock.Height);
            introBlocks.ListOfBlocks.Add(introBlock);

            // Create some fake levels for menu purposes
            fakeLevel = new Level();
            // The fake level holds one wave so that menu code expecting a level with waves has one
            // to read.
            fakeLevel.Waves.Add(new Wave(Content, 1));
            fakeItems = new Items(Content);
            currentCamera = new Camera(); // for the purposes of the menu
            currentGameState.InGame = false; // for the purposes of the menu

            // Fonts / Backgrounds
            leftBorder = Content.Load<Texture2D>("UI\\LeftBorder");
            rightBorder = Content.Load<Texture2D>("UI\\RightBorder");
            scoreSpriteFont = Content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            speedSpriteFont = Content.Load<SpriteFont>("Fonts\\ArcadeFontTextureSpeed");
            hugeSpriteFont = Content.Load<SpriteFont>("Fonts\\FontHuge");
            elnoRiaBackground = Content.Load<Texture2D>("UI\\ElnoRiaBackground");
            title = Content.Load<Texture2D>("UI\\Title");
            join = Content.Load<Texture2D>("UI\\Join");
            black = Content.Load<Texture2D>("UI\\Black");
            gameOver = Content.Load<Texture2D>("UI\\GameOver");
            credits1 = Content.Load<Texture2D>("UI\\Credits1");
            credits2 = Content.Load<Texture2D>("UI\\Credits2");
            help1 = Content.Load<Texture2D>("UI\\Help1");
            help2 = Content.Load<Texture2D>("UI\\Help2");
            help3 = Content.Load<Texture2D>("UI\\Help3");
            help4 = Content.Load<Texture2D>("UI\\Help4");
            awardments = Content.Load<Texture2D>("UI\\Awardments");
            options = Content.Load<Texture2D>("UI\\Options");
            toggleOn = Content.Load<Texture2D>("UI\\ToggleOn");
            toggleOff = Content.Load<Texture2D>("UI\\ToggleOff");
            arrowLeft = Content.Load<Texture2D>("UI\\ArrowLeft");
            arrowRight = Content.Load<Texture2D>("UI\\ArrowRight");
            endMessage = Content.Load<Texture2D>("UI\\EndMessage");
            trialEndMessage = Content.Load<Texture2D>("UI\\TrialEndMessage");
            exitConfirmation = Content.Load<Texture2D>("UI\\ExitConfirmation");
            quitConfirmation = Content.Load<Texture2D>("UI\\QuitConfirmation");
            highScores = Content.Load<Texture2D>("UI\\HighScores");
            buyNow = Content.Load<Texture2D>("UI\\BuyNow");
            moreGames = Content.Load<Texture2D>("UI\\MoreGames");
            pause = Content.Load<Texture2D>("UI\\Pause");
            intro1 = Content.Load<Texture2D>("UI\\Intro1");
            intro2 = Content.Load<Texture2D>("UI\\Intro2");
            intro3 = Content.Load<Texture2D>("UI\\Intro3");
            intro4 = Content.Load<Texture2D>("UI\\Intro4");
            speedBorder1 = Content.Load<Texture2D>("UI\\SpeedBorder1");
            speedBorder2 = Content.Load<Texture2D>("UI\\SpeedBorder2");
            speedBorder3 = Content.Load<Texture2D>("UI\\SpeedBorder3");
            max = Content.Load<Texture2D>("UI\\Max");
            otherGames1 = Content.Load<Texture2D>("UI\\OtherGames1");
            otherGames2 = Content.Load<Texture2D>("UI\\OtherGames2");
            otherGames3 = Content.Load<Texture2D>("UI\\OtherGames3");
            otherGames4 = Content.Load<Texture2D>("UI\\OtherGames4");
            otherGames5 = Content.Load<Texture2D>("UI\\OtherGames5");
            menuHighlight = Content.Load<Texture2D>("UI\\MenuHighlight");
            menuHighlightLong = Content.Load<Texture2D>("UI\\MenuHighlightLong");

            // Ships / Inactive Ships
            inactiveShip1 = Content.Load<Texture2D>("Units\\ShipInactive1");
            inactiveShip2 = Content.Load<Texture2D>("Units\\ShipInactive2");
            inactiveShip3 = Content.Load<Texture2D>("Units\\ShipInactive3");
            inactiveShip4 = Content.Load<Texture2D>("Units\\ShipInactive4");

            // Speed Meter
            speedMeter1 = Content.Load<Texture2D>("UI\\SpeedMeter1");
            speedMeter2 = Content.Load<Texture2D>("UI\\SpeedMeter2");
            speedMeter3 = Content.Load<Texture2D>("UI\\SpeedMeter3");
            gameMode = Content.Load<Texture2D>("UI\\GameMode");
            lockImage = Content.Load<Texture2D>("UI\\Lock");
            rightShoulder = Content.Load<Texture2D>("UI\\RightShoulder");
            leftShoulder = Content.Load<Texture2D>("UI\\LeftShoulder");

            // Restart and no-high-scores images are loaded alongside the rest of the UI textures.
            restart = Content.Load<Texture2D>("UI\\Restart");
            noHighScores = Content.Load<Texture2D>("UI\\NoHighScores");

            percentComplete.Length = 0;
            percentComplete.Append("Harvesting speed");
            loadingLength = 20;
            // The three update threads are only constructed here; they are started at the end of
            // this method. Each has its own ManualResetEvent, created unsignalled.
            thread3 = new Thread(UpdateThread3);
            thread4 = new Thread(UpdateThread4);
            thread5 = new Thread(UpdateThread5);
            thread3Exit = new ManualResetEvent(false);
            thread4Exit = new ManualResetEvent(false);
            thread5Exit = new ManualResetEvent(false);

            // Added here to stop the first frame of the game being very slow
            updateThread3Complete = true;
            updateThread4Complete = true;
            updateThread5Complete = true;

            // All things for saving high scores on game over
            doGameOverSave = false;
            // The game-over save thread is started immediately, before the other workers, with
            // doGameOverSave already false.
            saveOnGameOver = new Thread(UpdateGameOverHelperThread);
            saveOnGameOverThreadExit = new ManualResetEvent(false);
            if (saveOnGameOver != null)
            {
                saveOnGameOver.Start();
            }

            percentComplete.Length = 0;
            percentComplete.Append("Starting fun engine");
            loadingLength = 25;
            // The audio timer starts full, so the periodic audio update in Update first fires
            // after AUDIO_TIME seconds have counted down.
            updateAudioTimer = AUDIO_TIME;
            // Creates 20 skull particles, anchored at (640, 360).
            skullParticles = new Particles(20, Content, Particle.ParticleType.Skull1);
            skullLocation = new Vector2(640, 360);

            // Go through the awardments and change the Fun Mode status
            for (int i = 0; i < currentAwardments.Count(); i++)
            {
                // Only the first FunSloth awardment found is used, and its Complete value sets
                // FunModeUnlocked. If there is none, FunModeUnlocked keeps whatever value it had.
                if (currentAwardments[i].CurrentAwardmentType == AwardmentType.FunSloth)
                {
                    Program.FunModeUnlocked = currentAwardments[i].Complete;
                    break;
                }
            }
            
            // start the threads updating
            if (thread3 != null)
            {
                // Each worker thread is started once here.
                thread3.Start();
            }
            if (thread4 != null)
            {
                thread4.Start();
            }
            if (thread5 != null)
            {
                thread5.Start();
            }
        }
        #endregion

        protected override void UnloadContent()
        {

        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            // The worker threads loop until the state is DisposeGame, however the game ends.
            currentGameState.CurrentGameState = GameState.GameStateType.DisposeGame;
            base.OnExiting(sender, args);
        }

        #region Update
        /// <summary>
        /// Allows the game to run logic such as updating the world, checking for collisions, 
        /// gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Is the storage device disconnected?
            if (storageDisconnected || Program.Device == null || Program.Device.IsConnected)
            {
            }
            else
            {
                // The message is shown for 5 seconds through fileSaveErrorTimer. Setting
                // storageDisconnected stops it from being raised again on later frames.
                fileSaveMessage = "Storage Device disconnected" + System.Environment.NewLine + "Restart game to enable online scores";
                fileSaveErrorTimer = 5f;
                storageDisconnected = true;
            }


            // A frame of logic runs only while isDraw is set. At the end of the block isDraw is
            // cleared and isUpdate is set, so no further logic frame runs until isDraw is set
            // again. Update calls in between do only the load-state sleep and the trial check
            // below.
            if (isDraw)
            {
                audioEngine.Update();
                // The frame's GameTime is kept in a field so that code on other threads can read
                // it.
                gameTimeForThreads = gameTime;
                
                // The current game time is based on seconds
                Program.ElapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                player1GamePadState = GamePad.GetState(PlayerIndex.One);
                player2GamePadState = GamePad.GetState(PlayerIndex.Two);
                player3GamePadState = GamePad.GetState(PlayerIndex.Three);
                player4GamePadState = GamePad.GetState(PlayerIndex.Four);
                currentKeyboardState = Keyboard.GetState();
                // Timers are ticked and the star fade and music are updated before the state
                // handler runs, so the handler sees this frame's values.
                UpdateTimers(gameTime);
                if (currentStars != null)
                {
                    currentStars.UpdateStarFading();
                }
                currentMusic.Update();


                // Go through the different game states
                switch (currentGameState.CurrentGameState)
                {
                    case GameState.GameStateType.LoadGame:
                        UpdateLoadGame(gameTime);
                        break;
                    case GameState.GameStateType.ElnoRiaIntro:
                        UpdateElnoRiaIntro(gameTime);
                        break;
                    case GameState.GameStateType.Intro:
                        UpdateIntro(gameTime);
                        break;
                    case GameState.GameStateType.TitleScreen:
                        UpdateTitle(gameTime);
                        break;
                    case GameState.GameStateType.Menu:
                        UpdateMainMenu(gameTime);
                        break;
                    case GameState.GameStateType.Join:
                        UpdateJoin(gameTime);
                        break;
                    case GameState.GameStateType.GameMode:
                        UpdateGameMode(gameTime);
                        break;
                    case GameState.GameStateType.Editor:
                        UpdateEditor(gameTime);
                        break;
                    case GameState.GameStateType.NormalGame:
                        UpdateNormalGame(gameTime);
                        break;
                    case GameState.GameStateType.Exit:
                        UpdateExit(gameTime);
                        break;
                    case GameState.GameStateType.QuitConfirmation:
                        UpdateQuitConfirmation(gameTime);
                        break;
                    case GameState.GameStateType.Credits:
                        UpdateCredits(gameTime);
                        break;
                    case GameState.GameStateType.Help:
                        UpdateHelp(gameTime);
                        break;
                    case GameState.GameStateType.Awardments:
                        UpdateAwardments(gameTime);
                        break;
                    case GameState.GameStateType.Options:
                        UpdateOptions(gameTime);
                        break;
                    case GameState.GameStateType.HighScores:
                        UpdateHighScores(gameTime);
                        break;
                    case GameState.GameStateType.OtherGames:
                        UpdateOtherGames(gameTime);
                        break;
                    case GameState.GameStateType.Restart:
                        UpdateRestart(gameTime);
                        break;
                    case GameState.GameStateType.NoOnlineScores:
                        UpdateNoOnlineScores();
                        break;
                }

                // alert the player that a gamepad has been disconnected
                if (!Program.PCVersion)
                {
                    // if no active player is missing a controller then clear the disconnected timer
                    if (controllerDisconnectedTimer > 0f)
                    {
                        bool controllerMissing = false;
                        for (int i = 0; i < currentShips.CurrentShips.Count(); i++)
                        {
                            // Each ship reads the pad it was assigned.
                            GamePadState gamePadState = GamePad.GetState(currentShips.CurrentShips[i].CurrentPlayerIndex);
                            if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive && !gamePadState.IsConnected)
                            {
                                controllerMissing = true;
                                break;
                            }
                        }
                        if (!controllerMissing)
                        {
                            controllerDisconnectedTimer = 0f;
                        }
                    }
                }
                // This runs every logic frame outside NormalGame, including while a menu is
                // showing, so no rumble carries over out of play.
                if (currentGameState.CurrentGameState != GameState.GameStateType.NormalGame)
                {
                    // stop all rumbles outside of game play
                    for (int i = 0; i < currentShips.CurrentShips.Count; i++) { currentShips.CurrentShips[i].RumbleObject.StopRumble(currentShips.CurrentShips[i].CurrentPlayerIndex); }
                }
                // The previous-state copies are taken after the handlers ran. Handlers therefore
                // compare this frame's input against the last logic frame's input, not against the
                // current one.
                previousPlayer1GamePadState = player1GamePadState;
                previousPlayer2GamePadState = player2GamePadState;
                previousPlayer3GamePadState = player3GamePadState;
                previousPlayer4GamePadState = player4GamePadState;
                previousKeyboardState = currentKeyboardState;

                // Update the audio engine periodically
                if (updateAudioTimer > 0f)
                {
                    updateAudioTimer -= Program.ElapsedTime;
                }
                else
                {
                    updateAudioTimer = AUDIO_TIME;
                    audioEngine.Update();
                }
                isUpdate = true;
                isDraw = false;
                // base.Update is called only on logic frames, inside the isDraw block.
                base.Update(gameTime);
            }
            // Don't hog the CPU on the load game call
            if (currentGameState.CurrentGameState == GameState.GameStateType.LoadGame)
            {
                Thread.Sleep(100);
            }

            // Do they just upgraded to full?
            if (previousIsTrialMode != Guide.IsTrialMode)
            {
                if (currentGameState.CurrentGameState == GameState.GameStateType.Menu || currentGameState.CurrentGameState == GameState.GameStateType.TitleScreen || currentGameState.CurrentGameState == GameState.GameStateType.Options)
                {
                    fileSaveMessage = "Thanks for buying Hypership" + System.Environment.NewLine + "have fun now you will";
                    fileSaveErrorTimer = 5f;
                }
            }
            // Stored on every call, so a change is acted on once. If the change happens during
            // play, no message is shown later.
            previousIsTrialMode = Guide.IsTrialMode;
        }
        #endregion

        /// <summary>
        /// Counts down the Live-required and file-save message timers by the frame time. Each stops
        /// once it is zero or below and may end slightly negative; a timer set to 5 lasts about 300
        /// frames at 60 frames per second.
        /// </summary>
        void UpdateTimers(GameTime gameTime)
        {
            if (LiveRequiredTimer > 0f)
            {
                LiveRequiredTimer -= Program.ElapsedTime;
            }
            if (fileSaveErrorTimer > 0f)
            {
                fileSaveErrorTimer -= Program.ElapsedTime;
            }
        }

        /// <summary>
        /// Runs one frame of play. Awardments update even while paused. When not paused, the shared
        /// completion flags are cleared, ships and waves are updated, and the method blocks until
        /// all three flags are true again before positioning shots. When paused, the game is handed
        /// to UpdatePaused. Rumble is updated on every call.
        /// </summary>
        void UpdateNormalGame(GameTime gameTime)
        {
            currentAwardments.Update(gameTime, soundBank, currentShips, currentLevel, currentGameState);

            if (!currentGameState.Paused)
            {
                // The disconnect warning is cleared at the start of each unpaused frame. The
                // gamepad loop near the end of this method sets it again if a pad is still
                // missing.
                controllerDisconnectedTimer = 0f;
                // The flags are cleared before any ship work so that the wait loop below cannot
                // pass on flags left over from the last frame.
                updateThread3Complete = false;
                updateThread4Complete = false;
                updateThread5Complete = false;
                if (endMessageTimer > 0f)
                {
                    endMessageTimer -= Program.ElapsedTime;
                }
                if (upsellTimer > 0f)
                {
                    upsellTimer -= Program.ElapsedTime;
                }
                // In CoinDown mode, each time coinDownTime runs out it is reset to COIN_DOWN_TIME
                // and every alive ship loses one coin from both Coins and CurrentCoinCount.
                if (currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
                {
                    if (coinDownTime > 0f)
                    {
                        coinDownTime -= Program.ElapsedTime;
                    }
                    else
                    {
                        coinDownTime = COIN_DOWN_TIME;
                        for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                        {
                            if (currentShips.CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                            {
                                currentShips.CurrentShips[i].Coins--;
                                currentShips.CurrentShips[i].CurrentCoinCount--;
                            }
                            // A negative count is clamped to 0 with no sound. Otherwise an alive
                            // ship under 20 plays CountDown; for example, 20 coins drop to 19 and
                            // the cue plays. The cue can play once per ship on the same tick.
                            if (currentShips.CurrentShips[i].Coins < 0)
                            {
                                currentShips.CurrentShips[i].Coins = 0;
                                currentShips.CurrentShips[i].CurrentCoinCount = 0;
                            }
                            else if (currentShips.CurrentShips[i].Coins < 20 && currentShips.CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                            {
                                soundBank.PlayCue("CountDown");
                            }
                        }
                    }
                }

                // Figure out if at a max level speed
                if (Program.LevelSpeed == currentLevel.MaxYSpeed && currentGameState.CurrentGameMode != GameState.GameMode.SuperSpeed)
                {
                    isMaxSpeed = true;
                // maxImageScale swings between 1 and 1.5 at 1.5 per second, about a third of a
                // second per sweep. The bounds are checked before the step, so the scale can pass
                // a bound by one frame's step before it is clamped and reversed on the next frame.
                if (maxImageScale > 1.5f)
                {
                    maxImageScaleUp = false;
                    maxImageScale = 1.5f;
                }
                else if (maxImageScale < 1f)
                {
                    maxImageScaleUp = true;
                    maxImageScale = 1f;
                }
                if (maxImageScaleUp)
                {
                    maxImageScale += Program.ElapsedTime * 1.5f;
                }
                else
                {
                    maxImageScale -= Program.ElapsedTime * 1.5f;
                }
                }
                else
                {
                    isMaxSpeed = false;
                }


                if (!isGameOver)
                {
                    // The ships read the current wave's blocks and items and the speed of the
                    // first star, so the wave index and the star list must both be valid here.
                    currentShips.Update(currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks, currentStars.ListOfStars[0].Speed, soundBank, currentLevel, currentCamera, currentGameState.EnableRumble, currentLevel.Waves[currentLevel.CurrentWave].CurrentItems, currentGameState.CurrentGameMode, currentAwardments);
                    shipAlive = currentShips.ShipAlive();
                    // isGameOver guards this block, so OnGameOver runs once per game over.
                    if (currentShips.IsGameOver())
                    {
                        isGameOver = true;
                        OnGameOver();
                    }

                    // Check to see if a life was transferred to any lives
                    if (!isGameOver)
                    {
                        for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                        {
                            // The ReviveShips request is cleared even when the ship has no lives
                            // left to give. With lives left, it revives every other ship in
                            // GameOver, setting each to Dead with 1 life and respawning it.
                            if (currentShips.CurrentShips[i].ReviveShips)
                            {
                                currentShips.CurrentShips[i].ReviveShips = false;
                                if (currentShips.CurrentShips[i].Lives > 0)
                                {
                                    reviveShipFound = false;
                                    for (int j = 0; j < currentShips.CurrentShips.Count; j++)
                                    {
                                        if (i != j)
                                        {
                                            if (currentShips.CurrentShips[j].CurrentStatus == Ship.Status.GameOver)
                                            {
                                                // Found a ship to revive
                                                reviveShipFound = true;
                                                currentShips.CurrentShips[j].CurrentStatus = Ship.Status.Dead;
                                                currentShips.CurrentShips[j].Lives = 1;
                                                currentShips.CurrentShips[j].Respawn(soundBank, currentLevel, currentCamera, true, 2, currentGameState.CurrentGameMode);
                                            }
                                        }
                                    }
                                    // The giving ship loses a single life however many ships were
                                    // revived, and loses nothing if none were in GameOver.
                                    if (reviveShipFound)
                                    {
                                        // take away one life from the giving ship
                                        currentShips.CurrentShips[i].Lives--;
                                    }
                                }
                            }
                        }
                    }
                    // Waves advance after reviving, and opening the system guide pauses play.
                    GoToNextWave();
                    if (Guide.IsVisible)
                    {
                        currentGameState.Paused = true;
                    }
                }

                // wait for updates to complete
                while (!(updateThread3Complete && updateThread4Complete && updateThread5Complete))
                {
                    Thread.Sleep(1);
                }
                
                // Update position offsets for top and bottom ships
                currentShips.UpdateShotsPositions(currentLevel, currentCamera);

                if (isGameOver)
                {
                    UpdateGameOver(gameTime);
                }
                else
                {
                    // Pausing resets the pause menu's coin and highlight to the first entry and
                    // stops every ship's rumble, so nothing keeps shaking behind the menu.
                    if (AllStartButtonPressed() || AllBackButtonPressed())
                    {
                        currentGameState.Paused = true;
                        menuCoin.Position = new Vector2(456, 310);
                        menuHighlightPosition = new Vector2(450, 302);
                        for (int i = 0; i < currentShips.CurrentShips.Count(); i++)
                        {
                            currentShips.CurrentShips[i].RumbleObject.StopRumble(currentShips.CurrentShips[i].CurrentPlayerIndex);
                        }
                    }
                }
                if (!isGameOver)
                {
                    currentCamera.Update(currentLevel);
                    // When updateShotPositions is set, every alive ship and its active shots are
                    // moved in Y by minus oldCameraYPosition plus 360. For example, a ship at Y
                    // 5000 with oldCameraYPosition 4800 moves to Y 560; X is kept.
                    if (updateShotPositions)
                    {
                        // Update the position of shots
                        if (Guide.IsTrialMode)
                        {
                            // In trial mode this also restarts the upsell message timer.
                            upsellTimer = UPSELL_TIME;
                        }
                        for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                        {
                            if (currentShips.CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                            {
                                positionOffset = new Vector2(currentShips.CurrentShips[i].Position.X, currentShips.CurrentShips[i].Position.Y - oldCameraYPosition + 360f);
                                currentShips.CurrentShips[i].Position = positionOffset;
                                // WavesCompleted is counted here for alive ships on any wave
                                // except the first.
                                if (currentLevel.CurrentWave != 0)
                                {
                                    currentShips.CurrentShips[i].WavesCompleted++;
                                }
                                for (int j = 0; j < currentShips.CurrentShips[i].CurrentShots.ListOfShots.Count(); j++)
                                {
                                    if (currentShips.CurrentShips[i].CurrentShots.ListOfShots[j].CurrentShotStatus == ShotStatus.Active)
                                    {
                                        shotPositionOffset = new Vector2(currentShips.CurrentShips[i].CurrentShots.ListOfShots[j].Position.X, currentShips.CurrentShips[i].CurrentShots.ListOfShots[j].Position.Y - oldCameraYPosition + 360f);
                                        currentShips.CurrentShips[i].CurrentShots.ListOfShots[j].Position = shotPositionOffset;
                                    }
                                }
                            }
                        }
                        // The flag is cleared so the shift is applied once per request. A second
                        // application would move everything by the offset again.
                        updateShotPositions = false;
                    }
                }

                // go through each gamepad and see if they disconnected
                for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                {
                    if (!Program.PCVersion)
                    {
                        // This uses the pad state stored on the ship, not a fresh read. Play is
                        // paused only if the game is not over, but the warning timer is set either
                        // way.
                        if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive && !currentShips.CurrentShips[i].CurrentGamePadState.IsConnected)
                        {
                            if (!isGameOver)
                            {
                                currentGameState.Paused = true;
                            }
                            controllerDisconnectedTimer = ERROR_DISPLAY_TIME;
                        }
                    }
                    if (currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
                    {
                        // In CoinDown, an alive ship with zero or fewer coins is killed. The count
                        // is capped at 999.
                        if (currentShips.CurrentShips[i].CurrentCoinCount <= 0 && currentShips.CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                        {
                            currentShips.CurrentShips[i].Killed(soundBank);
                        }
                        if (currentShips.CurrentShips[i].CurrentCoinCount > 999)
                        {
                            currentShips.CurrentShips[i].CurrentCoinCount = 999;
                        }
                    }
                }
            }
            else
            {
                // While paused, none of the play logic above runs, so the completion flags stay as
                // the last frame left them.
                UpdatePaused(gameTime);
            }
            // Rumble is updated for every ship whether paused or not, and it follows the
            // EnableRumble setting.
            for (int i = 0; i < currentShips.CurrentShips.Count; i++)
            {
                currentShips.CurrentShips[i].RumbleObject.Update(currentShips.CurrentShips[i].CurrentPlayerIndex, currentGameState.EnableRumble);
            }
        }
    }
}
