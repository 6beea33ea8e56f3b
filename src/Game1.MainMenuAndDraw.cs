/*
 * Runs the front-end screens and the per-frame draw: the main menu, the game-mode picker, the
 * player join screen, the start of a new game, and the draw dispatch. Each Update method reads
 * edge-triggered input helpers and writes currentGameState.CurrentGameState, which moves play from
 * Menu to GameMode to Join to NormalGame; Draw reads the same state to choose which screen to
 * render. StartNewGame is the hand-off from Join into play and resets the level, the ships and
 * mode-specific values. Messages are raised by setting a timer such as LiveRequiredTimer or
 * fileSaveErrorTimer, which Draw shows while it is above zero.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once per frame while the main menu is showing. It moves the highlighted option with
        /// held and single presses, animates the title ships, places the coin and highlight on the
        /// current option, and turns a select press into a state change. It also handles the trial
        /// purchase button and the other-games screen.
        /// </summary>
        void UpdateMainMenu(GameTime gameTime)
        {
            // Normally you should never have a magic number but I'm too lazy to make the
            // correct code
            int menuCoinXPosition = 456;

            #region Scroll Keys

            // Holding up adds elapsed seconds to menuUpHeld, and any frame without the hold resets
            // it to zero, so repeat only builds up over an unbroken hold.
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
            
            // After a hold passes MENU_SCROLL_TIME the counter restarts at zero, so a held stick
            // steps once per MENU_SCROLL_TIME. Down wraps from Exit to NewGame; the ++ relies on
            // the options between NewGame and Exit being consecutive enum values.
            if (menuDownHeld > MENU_SCROLL_TIME)
            {
                menuDownHeld = 0;
                soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentMenuOption == MenuOption.Exit)
                {
                    currentMenu.CurrentMenuOption = MenuOption.NewGame;
                }
                else
                {
                    currentMenu.CurrentMenuOption++;
                }
            }
            
            // Mirror of the down repeat: up wraps from NewGame to Exit, and -- relies on the same
            // consecutive enum order.
            if (menuUpHeld > MENU_SCROLL_TIME)
            {
                menuUpHeld = 0;
                soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentMenuOption == MenuOption.NewGame)
                {
                    currentMenu.CurrentMenuOption = MenuOption.Exit;
                }
                else
                {
                    currentMenu.CurrentMenuOption--;
                }
            }

            #endregion

            #region Update Title Menu Ship List

            // Title ships climb at 1000 units per second of elapsed time; a 0.016 s frame moves
            // one 16 px. When a ship's Y is -400 or less it is no longer moved, autopiloted or
            // given particle updates, so it stays parked above the screen.
            for (int i = 0; i < titleShips.Count; i++)
            {
                if (titleShips[i].Position.Y > -400)
                {
                    titleShips[i].Position =
                        new Vector2(titleShips[i].Position.X,
                        titleShips[i].Position.Y - Program.ElapsedTime * 1000);
                    titleShips[i].UpdateAutoPilotShip();
                    titleShips[i].UpdateEngineParticles();
                    titleShips[i].EngineParticles.Update();
                }
            }

            #endregion

            #region Update Main Menu Coin And Highlight

            // Runs every frame, so the coin always tracks the current option. Slots are 50 px
            // apart, from y 210 for NewGame down to 510 for Exit, and each highlight sits 8 px
            // above and 6 px left of its coin.
            switch (currentMenu.CurrentMenuOption)
            {
                case MenuOption.NewGame:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 210);
                        menuHighlightPosition = new Vector2(450, 202);

                        // coinDelta puts the game-mode coin at y 260, the same slot UpdateGameMode
                        // uses for Normal (210 + 50).
                        int coinDelta = 50;

                        // While NewGame is highlighted the mode is forced back to Normal on every
                        // frame, so the mode picker opens on Normal.
                        currentGameState.CurrentGameMode = GameState.GameMode.Normal;
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 210 + coinDelta);
                        gameModeHighlightPosition = new Vector2(450, 202 + coinDelta);
                        break;
                    }
                case MenuOption.Awardments:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 260);
                        menuHighlightPosition = new Vector2(450, 252);
                        break;
                    }
                case MenuOption.HighScores:
                    {
                        // Refiltered on every frame while highlighted, and the display start is
                        // reset to 0, so the high-score screen opens on the first entry of a fresh
                        // list.
                        SetFilteredScores();
                        startingDisplayScore = 0;
                        menuCoin.Position = new Vector2(menuCoinXPosition, 310);
                        menuHighlightPosition = new Vector2(450, 302);
                        break;
                    }
                case MenuOption.Options:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 360);
                        menuHighlightPosition = new Vector2(450, 352);
                        break;
                    }
                case MenuOption.Help:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 410);
                        menuHighlightPosition = new Vector2(450, 402);
                        break;
                    }
                case MenuOption.Credits:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 460);
                        menuHighlightPosition = new Vector2(450, 452);
                        break;
                    }
                case MenuOption.Exit:
                    {
                        menuCoin.Position = new Vector2(menuCoinXPosition, 510);
                        menuHighlightPosition = new Vector2(450, 502);
                        break;
                    }
            }
            // Updated after the position is set, so the coin animates at this frame's slot.
            menuCoin.Update(gameTime, Vector2.Zero);
            #endregion

            #region Select Menu Option

            // Any of the four inputs selects. Selection acts on the option as it stands after the
            // held-repeat stepping above but before the single-press stepping below.
            if (AllAButtonPressed() || AllStartButtonPressed() || SpaceBarPressed() || EnterPressed())
            {
                soundBank.PlayCue("Select");
                
                switch (currentMenu.CurrentMenuOption)
                {
                    case MenuOption.NewGame:
                        {                           
                            // The coin is placed at y 210 here, but UpdateGameMode recomputes it
                            // from CurrentGameMode on its first run. SetupNewGame is called with
                            // true and the current camera before the players reach Join.
                            // GC.Collect forces a full collection, so its cost falls on this menu
                            // transition.
                            currentGameState.CurrentGameState = GameState.GameStateType.GameMode;
                            gameModeCoin.Position = new Vector2(456, 210);
                            gameModeHighlightPosition = new Vector2(450, 202);
                            currentGameState.Paused = false;
                            SetupNewGame(true, currentCamera);
                            System.GC.Collect();
                            break;
                        }
                    case MenuOption.Exit:
                        {
                            // Exit is only a state change here; Draw renders it through DrawExit.
                            currentGameState.CurrentGameState = GameState.GameStateType.Exit;
                            break;
                        }
                    case MenuOption.Credits:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Credits;
                            break;
                        }
                    case MenuOption.Help:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Help;
                            break;
                        }
                    case MenuOption.Awardments:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Awardments;
                            break;
                        }
                    case MenuOption.Options:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.Options;
                            break;
                        }
                    case MenuOption.HighScores:
                        {
                            currentGameState.CurrentGameState = GameState.GameStateType.HighScores;
                            break;
                        }
                }
            }
            #endregion

            #region Scroll Menu

            // A single press steps at once, with the same wraparound as the held repeat; the
            // repeat takes over only once a hold passes MENU_SCROLL_TIME.
            if (AllUpPressed())
            {
                soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentMenuOption == MenuOption.NewGame)
                {
                    currentMenu.CurrentMenuOption = MenuOption.Exit;
                }
                else
                {
                    currentMenu.CurrentMenuOption--;
                }
            }

            if (AllDownPressed())
            {
                soundBank.PlayCue("MenuClick");
                if (currentMenu.CurrentMenuOption == MenuOption.Exit)
                {
                    currentMenu.CurrentMenuOption = MenuOption.NewGame;
                }
                else
                {
                    currentMenu.CurrentMenuOption++;
                }
            }  
            #endregion
         
            #region Buy Game
            // The purchase button works only in trial mode. Only the signed-in gamer whose index
            // equals lastPlayerIndex is checked, and the break stops at the first match.
            if (AllXButtonPressed() && Guide.IsTrialMode)
            {
                bool hasDetectedSignIn = false;
                foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == lastPlayerIndex)
                    {
                        hasDetectedSignIn = true;

                        if (Utilities.CanPlayerBuyGame(gamer.PlayerIndex))
                        {
                            soundBank.PlayCue("Select");
                            Guide.ShowMarketplace(lastPlayerIndex);
                            currentGameState.CurrentGameState = GameState.GameStateType.Menu;
                        }
                        else
                        {
                            soundBank.PlayCue("Buzzer");
                            // A LiveRequiredTimer above zero makes Draw show the Xbox Live account
                            // message, which takes precedence over the other messages.
                            LiveRequiredTimer = 3;
                        }

                        break;
                    }
                }
                // If no signed-in gamer matches lastPlayerIndex, the same buzzer and account
                // message are given.
                if (!hasDetectedSignIn)
                {
                    soundBank.PlayCue("Buzzer");
                    LiveRequiredTimer = 3;

                }
            }
            #endregion

            #region OtherGames
            // The other-games screen opens with Y in both trial and full mode.
            if (AllYButtonPressed())
            {
                soundBank.PlayCue("Select");
                currentGameState.CurrentGameState = GameState.GameStateType.OtherGames;
            }
            #endregion
        }

        /// <summary>
        /// Runs the join screen once per frame. It cycles the "press start" colour, counts joined
        /// ships, lets each pad join or the pressing player leave, and starts play when the
        /// pressing player has joined. Ships are tied to pads by a fixed order: pad 1 to ship 0
        /// through pad 4 to ship 3.
        /// </summary>
        void UpdateJoin(GameTime gameTime)
        {
            bool isAnyPlayerJoined = false;
            
            // Every PRESS_START_COLOR_TIMER seconds the colour steps red, green, yellow, then back
            // to red; any other starting colour goes to red.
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

            // PlayerCount is rebuilt from zero on every frame from ships that are not InActive. It
            // is counted before this frame's A presses, so a player who joins this frame is
            // counted on the next one.
            Program.PlayerCount = 0;
            for (int i = 0; i < currentShips.CurrentShips.Count; i++)
            {
                if (currentShips.CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    isAnyPlayerJoined = true;
                    Program.PlayerCount++;
                }
            }

            #region B Button

            // On the PC build ship 0 is forced inactive and the screen is treated as empty, so B
            // always leaves Join. Otherwise, with nobody joined, control returns to GameMode, all
            // ships go inactive, InGame is cleared, and the return skips the join and start
            // handling for this frame. With players joined, only the ships owned by
            // lastPlayerIndex drop out.
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                if (Program.PCVersion)
                {
                    currentShips.CurrentShips[0].CurrentStatus = Ship.Status.InActive;
                    isAnyPlayerJoined = false;
                }
                if (!isAnyPlayerJoined)
                {
                    currentGameState.CurrentGameState = GameState.GameStateType.GameMode;
                    currentShips.MakeInactive();
                    currentGameState.InGame = false;
                    return;
                }
                else
                {
                    for (int i = 0; i < currentShips.CurrentShips.Count(); i++)
                    {
                        if (currentShips.CurrentShips[i].CurrentPlayerIndex == lastPlayerIndex)
                        {
                            currentShips.CurrentShips[i].CurrentStatus = Ship.Status.InActive;
                        }
                    }
                }
            }
            #endregion
            
            #region A Buttons
            // A is edge-triggered from the current and previous pad states. Each pad sets its own
            // ship Alive, so at least four ships must exist; pressing again on a joined ship sets
            // Alive again.
            if (player1GamePadState.Buttons.A == ButtonState.Pressed &&
                    previousPlayer1GamePadState.Buttons.A != ButtonState.Pressed)
            {

                soundBank.PlayCue("Select");
                currentShips.CurrentShips[0].CurrentStatus = Ship.Status.Alive;
            }
            if (player2GamePadState.Buttons.A == ButtonState.Pressed &&
                    previousPlayer2GamePadState.Buttons.A != ButtonState.Pressed)
            {
                soundBank.PlayCue("Select");
                currentShips.CurrentShips[1].CurrentStatus = Ship.Status.Alive;
            }
            if (player3GamePadState.Buttons.A == ButtonState.Pressed &&
                    previousPlayer3GamePadState.Buttons.A != ButtonState.Pressed)
            {
                soundBank.PlayCue("Select");
                currentShips.CurrentShips[2].CurrentStatus = Ship.Status.Alive;
            }
            if (player4GamePadState.Buttons.A == ButtonState.Pressed &&
                    previousPlayer4GamePadState.Buttons.A != ButtonState.Pressed)
            {
                soundBank.PlayCue("Select");
                currentShips.CurrentShips[3].CurrentStatus = Ship.Status.Alive;
            }
            #endregion

            #region Start Game
            // Start needs at least one joined ship, and the pressing player (lastPlayerIndex) must
            // own an Alive ship. Otherwise the buzzer plays and "Must Join to Start Game" is shown
            // through the fileSaveMessage timer.
            if (AllStartButtonPressed())
            {
                if (isAnyPlayerJoined)
                {
                    bool joinedPlayer = false;

                    foreach (Ship ship in currentShips.CurrentShips)
                    {
                        if (ship.CurrentPlayerIndex == lastPlayerIndex &&
                            ship.CurrentStatus == Ship.Status.Alive)
                        {
                            joinedPlayer = true;
                            break;
                        }
                    }

                    if (joinedPlayer)
                    {

                        StartNewGame();
                        currentMusic.SetSong(1);
                        currentMusic.Play();
                        // TargetElapsedTime is in 100 ns ticks: 333333 is about 33.3 ms, roughly
                        // 30 updates a second, for three or four players; 222222 is about 22.2 ms,
                        // roughly 45 a second, for one or two. The count is the one taken at the
                        // top of this frame.
                        if (Program.PlayerCount > 2)
                        {
                            TargetElapsedTime = TimeSpan.FromTicks(333333);
                        }
                        else
                        {
                            TargetElapsedTime = TimeSpan.FromTicks(222222);
                        }

                        // StartNewGame has already set NormalGame; it is set again here after the
                        // music and timing changes.
                        currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
                    }
                    else
                    {
                        soundBank.PlayCue("Buzzer");
                        fileSaveMessage = "Must Join to Start Game";
                        fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
                    }
                }
                else
                {
                    soundBank.PlayCue("Buzzer");
                    fileSaveMessage = "Must Join to Start Game";
                    fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
                }
            }

            #endregion
        }

        /// <summary>
        /// Runs the game-mode picker once per frame. It moves between modes with wraparound, places
        /// the coin, toggles reverse and fun modes, picks the starting wave in Practice, and goes
        /// on to Join or back to the menu.
        /// </summary>
        void UpdateGameMode(GameTime gameTime)
        {
            gameModeCoin.Update(gameTime, Vector2.Zero);
            if (AllAButtonPressed())
            {
                // Normal can be chosen in trial mode; every other mode needs the full version and
                // otherwise shows the trial message.
                if (currentGameState.CurrentGameMode == GameState.GameMode.Normal ||
                    !Guide.IsTrialMode)
                {
                    soundBank.PlayCue("Select");
                    currentGameState.CurrentGameState = GameState.GameStateType.Join;
                }
                else
                {
                    soundBank.PlayCue("Buzzer");
                    fileSaveMessage = "mode not available in trial game";
                    fileSaveErrorTimer = FILE_SAVE_INITIAL_TIME;
                }
            }

            #region RBButton
            // RB works only in the full version. The level call and the flag flip happen together,
            // so reverseMode matches whether the level is reversed, and the choice carries over
            // after leaving this screen.
            if (!Guide.IsTrialMode && AllRBPressed())
            {
                if (reverseMode)
                {
                    currentLevel.UnReverseLevel();
                }
                else
                {
                    currentLevel.ReverseLevel();
                }

                soundBank.PlayCue("Select");
                reverseMode = !reverseMode;
            }
            // LB toggles the star-field fun mode in both trial and full mode and hands over
            // soundBank.
            if (AllLBPressed())
            {
                currentStars.ToggleFunMode(soundBank);
            }
            #endregion

            #region BButton
            if (AllBButtonPressed() || AllBackButtonPressed())
            {
                soundBank.PlayCue("MenuBack");
                currentGameState.CurrentGameState = GameState.GameStateType.Menu;
            }
            #endregion

            #region Up And Down

            // The wraparound relies on Normal being the first mode and Practice the last, with
            // Hardcore, SuperSpeed and CoinDown consecutive between them.
            if (AllUpPressed())
            {
                soundBank.PlayCue("MenuClick");
                if (currentGameState.CurrentGameMode == GameState.GameMode.Normal)
                {
                    currentGameState.CurrentGameMode = GameState.GameMode.Practice;
                }
                else
                {
                    currentGameState.CurrentGameMode--;
                }
            }

            if (AllDownPressed())
            {
                soundBank.PlayCue("MenuClick");
                if (currentGameState.CurrentGameMode == GameState.GameMode.Practice)
                {
                    currentGameState.CurrentGameMode = GameState.GameMode.Normal;
                }
                else
                {
                    currentGameState.CurrentGameMode++;
                }
            }

            // Normally you should never have a magic number but I'm too lazy to make the
            // correct code
            int menuCoinXPosition = 456;

            // yDelta moves the picker down one main-menu slot: Normal at 260, Hardcore 310,
            // SuperSpeed 360, CoinDown 410 and Practice 460, each highlight 8 px above its coin.
            int yDelta = 50;

            switch (currentGameState.CurrentGameMode)
            {
                case GameState.GameMode.Normal:
                    {
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 210 + yDelta);
                        gameModeHighlightPosition = new Vector2(450, 202 + yDelta);
                        break;
                    }
                case GameState.GameMode.Hardcore:
                    {
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 260 + yDelta);
                        gameModeHighlightPosition = new Vector2(450, 252 + yDelta);
                        break;
                    }
                case GameState.GameMode.SuperSpeed:
                    {
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 310 + yDelta);
                        gameModeHighlightPosition = new Vector2(450, 302 + yDelta);
                        break;
                    }
                case GameState.GameMode.CoinDown:
                    {
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 360 + yDelta);
                        gameModeHighlightPosition = new Vector2(450, 352 + yDelta);
                        break;
                    }
                case GameState.GameMode.Practice:
                    {
                        gameModeCoin.Position = new Vector2(menuCoinXPosition, 410 + yDelta);
                        gameModeHighlightPosition = new Vector2(450, 402 + yDelta);
                        break;
                    }
            }

            // In Practice, left and right choose the starting wave within 0 to 9 with wraparound:
            // left from 0 goes to -1 and then to 9, and right from 9 goes to 10 and then to 0. The
            // range matches the maxWaves of 9 set in StartNewGame.
            if (currentGameState.CurrentGameMode == GameState.GameMode.Practice)
            {
                if (AllLeftButtonPressed())
                {
                    soundBank.PlayCue("MenuClick");
                    currentLevel.CurrentWave--;
                    if (currentLevel.CurrentWave < 0)
                    {
                        currentLevel.CurrentWave = 9;
                    }

                }
                if (AllRightButtonPressed())
                {
                    soundBank.PlayCue("MenuClick");
                    currentLevel.CurrentWave++;
                    if (currentLevel.CurrentWave > 9)
                    {
                        currentLevel.CurrentWave = 0;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Starts a match from the join screen. It resets the menu and game state, sets the upsell
        /// timer by trial status, and resets the level and ships. It then applies mode rules for
        /// the starting wave and CoinDown coins and sets presence for each signed-in gamer.
        /// </summary>
        void StartNewGame()
        {
            currentMenu.CurrentMenuOption = MenuOption.NewGame;
            currentGameState.CurrentGameState = GameState.GameStateType.NormalGame;
            currentGameState.InGame = true;
            isGameOver = false;

            maxWaves = 9;

            // The upsell timer is 0 in the full version and UPSELL_TIME in trial mode.
            if (!Guide.IsTrialMode)
            {
                upsellTimer = 0;
            }
            else
            {
                upsellTimer = UPSELL_TIME;
            }

            // The level and ships are reset first. The wave is then forced to 0 except in
            // Practice, which keeps the wave chosen on the mode screen.
            currentLevel.ResetLevel();
            currentShips.SetForNewGame(currentGameState);
            if (currentGameState.CurrentGameMode != GameState.GameMode.Practice)
            {
                currentLevel.CurrentWave = 0;
            }
            
            // In CoinDown every ship, joined or not, starts with 100 Coins and a CurrentCoinCount
            // of 100. These are written after SetForNewGame, so they are the last values this
            // method sets.
            if (currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
            {
                for (int i = 0; i < currentShips.CurrentShips.Count; i++)
                {
                    currentShips.CurrentShips[i].Coins = 100;
                    currentShips.CurrentShips[i].CurrentCoinCount = 100;
                }
            }

            // Each signed-in gamer's presence is set to AtMenu.
            foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.AtMenu;
            }
        }

        /// <summary>
        /// Draws only when an update has run since the last draw, and otherwise does nothing for
        /// that frame. One Begin covers the current screen and the message overlay; states without
        /// a case get only the overlay. The isDraw and isUpdate flags at the end pair each update
        /// with a single draw.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            if (isUpdate)
            {
                // DrawNormalGame ends and restarts this batch partway through but leaves one open,
                // so the End below always closes a begun batch.
                spriteBatch.Begin();

                switch (currentGameState.CurrentGameState)
                {
                    case GameState.GameStateType.LoadGame:
                        {
                            DrawLoadGameScreen(gameTime);
                            break;
                        }
                    case GameState.GameStateType.ElnoRiaIntro:
                        {
                            DrawElnoRiaIntro();
                            break;
                        }
                    case GameState.GameStateType.Intro:
                        {
                            DrawIntro();
                            break;
                        }
                    case GameState.GameStateType.TitleScreen:
                        {
                            DrawTitle();
                            break;
                        }
                    case GameState.GameStateType.Menu:
                        {
                            DrawMainMenu();
                            break;
                        }
                    case GameState.GameStateType.Join:
                        {
                            DrawJoin();
                            break;
                        }
                    case GameState.GameStateType.GameMode:
                        {
                            DrawGameMode();
                            break;
                        }
                    case GameState.GameStateType.NormalGame:
                        {
                            DrawNormalGame();

                            // The pause overlay is drawn after the game in the same batch, so it
                            // sits on top.
                            if (currentGameState.Paused)
                            {
                                DrawPaused();
                            }
                            break;
                        }
                    case GameState.GameStateType.Editor:
                        {
                            DrawEditor();
                            break;
                        }
                    case GameState.GameStateType.Exit:
                        {
                            DrawExit();
                            break;
                        }

                    case GameState.GameStateType.QuitConfirmation:
                        {
                            DrawQuitConfirmation();
                            break;
                        }
                    case GameState.GameStateType.Credits:
                        {
                            DrawCredits();
                            break;
                        }
                    case GameState.GameStateType.Help:
                        {
                            DrawHelp();
                            break;
                        }
                    case GameState.GameStateType.Awardments:
                        {
                            DrawAwardments();
                            break;
                        }
                    case GameState.GameStateType.Options:
                        {
                            DrawOptions();
                            break;
                        }
                    case GameState.GameStateType.HighScores:
                        {
                            DrawHighScores(gameTime);
                            break;
                        }
                    case GameState.GameStateType.OtherGames:
                        {
                            DrawOtherGames();
                            break;
                        }
                    case GameState.GameStateType.Restart:
                        {
                            DrawRestartConfirmation();
                            break;
                        }
                    case GameState.GameStateType.NoOnlineScores:
                        {
                            DrawNoOnlineScores();
                            break;
                        }
                }

                // Only one message shows at a time: the Live account message first, then
                // fileSaveMessage, then the controller warning, each at y 90 and, for two lines, y
                // 120.
                if (LiveRequiredTimer > 0)
                {
                    Utilities.DrawCentered(menuSpriteFont, "You must use a valid Xbox Live",
                                              90, Color.Red, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "Account to purchase this game.",
                                              120, Color.Red, spriteBatch);
                }
                else if (fileSaveErrorTimer > 0)
                {
                    Utilities.DrawCentered(menuSpriteFont, fileSaveMessage,
                                              90, Color.Red, spriteBatch);
                }
                else if (controllerDisconnectedTimer > 0)
                {
                    Utilities.DrawCentered(menuSpriteFont, "Controller disconnected.",
                                            90, Color.Red, spriteBatch);
                    Utilities.DrawCentered(menuSpriteFont, "You should fix that.",
                                            120, Color.Red, spriteBatch);
                }

                spriteBatch.End();

                // Clearing isUpdate blocks further draws until the next update sets it again.
                isDraw = true;
                isUpdate = false;
            }
        }

        /// <summary>
        /// Debug overlay of the frame rate and Program's counters, drawn only once scoreSpriteFont
        /// is loaded. displayFPS is floored, and the other values are shown as stored.
        /// </summary>
        private void DrawFPS()
        {
            if (scoreSpriteFont != null)
            {
                spriteBatch.DrawString(scoreSpriteFont, "FPS: " + Math.Floor(displayFPS), 
                                        new Vector2(950, 170), Color.Red);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Blocks Looped: {0}", Program.BlockLoopCount),
                                        new Vector2(950, 290), Color.Red);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Items Looped: {0}", Program.ItemLoopCount),
                                        new Vector2(950, 330), Color.Red);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Thread 3: {0}", Program.Thread3Time),
                                        new Vector2(900, 370), Color.Orange);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Thread 4: {0}", Program.Thread4Time),
                                        new Vector2(900, 410), Color.Orange);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Thread 5: {0}", Program.Thread5Time),
                                        new Vector2(900, 450), Color.Orange);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Normal Game: {0}", Program.UpdateNormalGameTime),
                                        new Vector2(900, 490), Color.Orange);
                spriteBatch.DrawString(scoreSpriteFont, String.Format("Draw: {0}", Program.DrawNormalGameTime),
                                        new Vector2(900, 530), Color.Orange);
            }
        }

        /// <summary>
        /// fps comes from the last frame alone, while displayFPS is refreshed only when the
        /// accumulated time passes one second. Subtracting 1 keeps the overshoot: with 1/60 s
        /// frames the sum reaches about 1.0167 after 61 frames, displayFPS becomes 60, and about
        /// 0.0167 carries over. An elapsed time of zero gives a float infinity for fps.
        /// </summary>
        private void UpdateFPS(GameTime gameTime)
        {
            float totalTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            fps = 1 / totalTime;
            deltaFPSTime += totalTime;
            if (deltaFPSTime > 1)
            {
                displayFPS = fps;
                deltaFPSTime--;
            }
        }

        /// <summary>
        /// Draws in three passes. Stars go in screen space in the batch Draw opened; the wave,
        /// blocks, items and ships go in a batch with the camera transform; the UI and awardments
        /// go in a fresh screen-space batch. That last batch is left open for Draw's overlay and
        /// End.
        /// </summary>
        private void DrawNormalGame()
        {
            currentStars.Draw(spriteBatch);

            spriteBatch.End();

            // With Deferred sorting, sprites appear in call order, so the wave, then blocks, then
            // items, then ships are layered from back to front.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                currentCamera.GetTransformation(GraphicsDevice));

            // CurrentWave indexes Waves directly, so it must be a valid index; the mode screen and
            // StartNewGame keep it within 0 to 9.
            currentLevel.Waves[currentLevel.CurrentWave].Draw(spriteBatch);
            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.Draw(spriteBatch, false, currentCamera);
            currentLevel.Waves[currentLevel.CurrentWave].CurrentItems.Draw(spriteBatch, false, currentCamera);

            // Draw the ships.
            currentShips.Draw(spriteBatch, currentLevel);

            spriteBatch.End();

            // A plain Begin puts the UI back in screen space, unaffected by the camera.
            spriteBatch.Begin();
            DrawNormalGameUI(currentGameState);
            currentAwardments.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws the loading screen: a background frame, a random tip, the percent figure and a
        /// progress bar.
        /// </summary>
        private void DrawLoadGameScreen(GameTime gameTime)
        {
            // loadScreenFrame picks one of four backgrounds; any other value draws no background.
            switch (loadScreenFrame)
            {
                case 1:
                    {
                        spriteBatch.Draw(loading1,
                                          new Rectangle(0, 0, loading1.Width, loading1.Height),
                                          Color.White);
                        break;
                    }
                case 2:
                    {
                        spriteBatch.Draw(loading2,
                                          new Rectangle(0, 0, loading2.Width, loading2.Height),
                                          Color.White);
                        break;
                    }
                case 3:
                    {
                        spriteBatch.Draw(loading3,
                                          new Rectangle(0, 0, loading3.Width, loading3.Height),
                                          Color.White);
                        break;
                    }
                case 4:
                    {
                        spriteBatch.Draw(loading4,
                                          new Rectangle(0, 0, loading4.Width, loading4.Height),
                                          Color.White);
                        break;
                    }
            }

            spriteBatch.DrawString(menuSpriteFont, "Did you know",
                                    new Vector2(150, 80), Color.Red);

            spriteBatch.DrawString(menuSpriteFont, loadRandomText,
                                    new Vector2(150, 130), Color.White);
            
            Utilities.DrawCentered(menuSpriteFont, percentComplete.ToString(),
                                     500, Color.Green, spriteBatch);

            // The bar is a 400 px dark-red track at (440, 560) with a red fill loadingLength * 4
            // wide, so 100 fills it and 50 gives 200 px.
            spriteBatch.Draw(darkRed,
                              new Rectangle(440, 560, 400, 50),
                              Color.White);

            spriteBatch.Draw(red,
                              new Rectangle(440, 560, loadingLength * 4, 50),
                              Color.White);
        }
    }
}
