/*
 * Plays the real game through menus, joining and play, using pad presses and direct edits of
 * private game objects. StartGame builds the usual route into play. PlaceBlock and Collect put a
 * block or an item at the ship so that the next frames' collision code acts on it. Killed and
 * WithinFrames wait on outcomes within a bounded number of frames. Purchased turns the trial off
 * for one test and always turns it back on, because Guide's flag is static and shared by later
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HyperShip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Stubs;
using Xunit;
using static HyperShip.Tests.GameRunner;

namespace HyperShip.Tests
{
    public class GameplayTests
    {
        const GameState.GameStateType Playing = GameState.GameStateType.NormalGame;

        /// <summary>
        /// The step is done on its frames-th call: Wait(5) returns false four times, then true.
        /// Zero or one finishes on the first call.
        /// </summary>
        static Func<Game1, bool> Wait(int frames)
        {
            int left = frames;
            return game => --left <= 0;
        }

        /// <summary>
        /// Index is the ship's slot, which matches the pad that joined it (0 is pad One).
        /// </summary>
        static Ship ShipOf(Game1 game, int index = 0)
        {
            return Field<Ships>(game, "currentShips").CurrentShips[index];
        }

        static Level LevelOf(Game1 game)
        {
            return Field<Level>(game, "currentLevel");
        }

        static Wave WaveOf(Game1 game)
        {
            Level level = LevelOf(game);
            return level.Waves[level.CurrentWave];
        }

        static GameState StateOf(Game1 game)
        {
            return Field<GameState>(game, "currentGameState");
        }

        /// <summary>From the title to the game mode screen.</summary>
        static List<Func<Game1, bool>> ToGameMode()
        {
            return new List<Func<Game1, bool>> { ToMenu(), Press(Buttons.A), InState(GameState.GameStateType.GameMode) };
        }

        /// <summary>From the title into play: a mode (downs from Normal), each pad joins, Start.</summary>
        static List<Func<Game1, bool>> StartGame(int modeDowns = 0, int players = 1)
        {
            var steps = ToGameMode();
            for (int i = 0; i < modeDowns; i++)
                steps.Add(Press(Buttons.DPadDown));
            steps.Add(Press(Buttons.A));
            steps.Add(InState(GameState.GameStateType.Join));
            for (int pad = 0; pad < players; pad++)
                steps.Add(Press(Buttons.A, pad));
            steps.Add(Press(Buttons.Start));
            steps.Add(InState(Playing));
            return steps;
        }

        /// <summary>Puts a new block of the wave where the ship is, first in the wave's scan order.</summary>
        static Block PlaceBlock(Game1 game, Block.BlockType type, Vector2 offset)
        {
            // Negative Y offsets put the block ahead of the ship in the direction the camera
            // scrolls. InitialPosition is set to the same point as Position.
            Blocks blocks = WaveOf(game).CurrentBlocks;
            var block = new Block(game.Content, type) { Position = ShipOf(game).Position + offset };
            block.InitialPosition = block.Position;
            // Inserting at LastInactiveBlock puts the block ahead of the ones already scanned as
            // active, so the wave treats it like any other live block.
            blocks.ListOfBlocks.Insert(blocks.LastInactiveBlock, block);
            return block;
        }

        /// <summary>
        /// On its first call the step records a shallow copy of the ship and places the item on it.
        /// It then waits until the item is no longer active and checks the effect. The copy keeps
        /// the ship's numeric fields as they were, so the effect compares counts and scores before
        /// and after the collection.
        /// </summary>
        static Func<Game1, bool> Collect(ItemType type, Action<Game1, Ship> effect)
        {
            Item item = null;
            Ship before = null;
            return game =>
            {
                Ship ship = ShipOf(game);
                if (item == null)
                {
                    // MemberwiseClone is protected on object, so it is invoked through reflection.
                    // Reference fields such as the shot list stay shared with the live ship.
                    before = (Ship)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ship, null);
                    Items items = WaveOf(game).CurrentItems;
                    item = new Item(game.Content, type) { Position = ship.Position };
                    items.ListOfItems.Insert(items.LastInactiveItem, item);
                    return false;
                }
                if (item.Active)
                    return false;
                effect(game, before);
                return true;
            };
        }

        static Func<Game1, bool> Killed()
        {
            bool placed = false;
            return game =>
            {
                // The block is placed once, only after the respawn timer has run out, and the step
                // then waits for the Dead status.
                if (!placed && ShipOf(game).InvunerableOnRespawnTimer <= 0)
                {
                    PlaceBlock(game, Block.BlockType.Blue, Vector2.Zero);
                    placed = true;
                }
                return ShipOf(game).CurrentStatus == Ship.Status.Dead;
            };
        }

        static Func<Game1, bool> WithinFrames(int frames, Func<Game1, bool> condition)
        {
            int left = frames;
            return game =>
            {
                // Fails the script rather than waiting forever. With frames = 40, calls 1 to 39
                // may go on, and the 40th throws. Run catches the failure and rethrows it after
                // the game exits.
                Assert.True(--left > 0, "Not within " + frames + " frames");
                return condition(game);
            };
        }

        static void Purchased(Action test)
        {
            // The finally block restores the trial even when Run throws, so later tests start in
            // trial mode.
            Guide.SimulateTrialMode = false;
            try
            {
                test();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void InATrialOnlyNormalGoesOnOtherModesBuzzAndReverseDoesNothing()
        {
            // In a trial, the second mode is refused with a message, RightShoulder leaves reverse
            // mode off, and LeftShoulder still turns on the stars' fun mode. Normal is still
            // joinable.
            Run(Script(ToGameMode(), Press(Buttons.DPadDown), Press(Buttons.A), Check(game =>
                {
                    Assert.Equal(GameState.GameStateType.GameMode, State(game));
                    Assert.Equal("mode not available in trial game", Field<string>(game, "fileSaveMessage"));
                }),
                Press(Buttons.RightShoulder), Check(game => Assert.False(Field<bool>(game, "reverseMode"))),
                Press(Buttons.LeftShoulder), Check(game => Assert.True(Field<Stars>(game, "currentStars").EnableFunMode)),
                Press(Buttons.DPadUp), Press(Buttons.A), InState(GameState.GameStateType.Join)), 400);
        }

        [Fact]
        public void ThePurchasedGamePlaysReversedPracticeFromTheWavePickedWithLeftAndRight()
        {
            // Recorded before reversing, because reversing moves the wave's blocks.
            float firstBlockY = 0;
            Purchased(() => Run(Script(ToGameMode(),
                game => { firstBlockY = LevelOf(game).Waves[0].CurrentBlocks.ListOfBlocks[0].Position.Y; return true; },
                Press(Buttons.RightShoulder), Check(game =>
                {
                    Assert.True(Field<bool>(game, "reverseMode"));
                    Wave wave = LevelOf(game).Waves[0];
                    // After reversing, the last block sits at -LevelSize - firstBlockY - its
                    // Height. For example, LevelSize 1000, a first block at -200 and a height of
                    // 50 give -850.
                    Assert.Equal(-wave.LevelSize - firstBlockY - wave.CurrentBlocks.ListOfBlocks.Last().Height, wave.CurrentBlocks.ListOfBlocks.Last().Position.Y);
                }),
                Press(Buttons.DPadUp), Press(Buttons.DPadLeft), Check(game => Assert.Equal(9, LevelOf(game).CurrentWave)),
                Press(Buttons.DPadRight), Press(Buttons.DPadRight), Press(Buttons.A), InState(GameState.GameStateType.Join),
                Press(Buttons.A), Press(Buttons.Start), InState(Playing), Check(game =>
                {
                    Assert.Equal(GameState.GameMode.Practice, StateOf(game).CurrentGameMode);
                    Assert.Equal(1, LevelOf(game).CurrentWave);
                })), 600));
        }

        [Fact]
        public void EachPadJoinsItsShipBLeavesAndStartBeginsTheGameAndTheLevelSongs()
        {
            // Four pads join and pad 2 leaves with B, so three ships play. Start from pad 1 also
            // begins the game.
            Run(Script(ToGameMode(), Press(Buttons.A), InState(GameState.GameStateType.Join),
                Press(Buttons.A, 0), Press(Buttons.A, 1), Press(Buttons.A, 2), Press(Buttons.A, 3),
                Check(game => Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(Ship.Status.Alive, ShipOf(game, i).CurrentStatus))),
                Press(Buttons.B, 2), Check(game => Assert.Equal(Ship.Status.InActive, ShipOf(game, 2).CurrentStatus)),
                Press(Buttons.Start, 1), InState(Playing), Check(game =>
                {
                    Assert.Equal(3, Program.PlayerCount);
                    Assert.Equal("Hypership1", MediaPlayer.Queue.ActiveSong.Name);
                })), 600, pads: 4);
        }

        [Fact]
        public void TheShipMovesFiresDodgesAndBombs()
        {
            float x = 0;
            Block onScreen = null;
            Func<Func<Game1, bool>> remember = () => game => { x = ShipOf(game).Position.X; return true; };
            Func<Game1, bool> holdLeft = game => { VirtualGamePad.SetButton(0, Buttons.DPadLeft, true); return true; };
            Func<Game1, bool> releaseLeft = game => { VirtualGamePad.SetButton(0, Buttons.DPadLeft, false); return true; };
            Func<Game1, bool> stickRight = game => { VirtualGamePad.SetStick(0, true, Vector2.UnitX); return true; };
            Func<Game1, bool> stickRest = game => { VirtualGamePad.SetStick(0, true, Vector2.Zero); return true; };
            Func<Game1, int> activeShots = game => ShipOf(game).CurrentShots.ListOfShots.Count(s => s.CurrentShotStatus == ShotStatus.Active);
            // The first two checks compare X before and after 10 frames of D-pad or stick input,
            // and the stick is released before each check. A fires two shots; after 30 frames
            // those are gone, so RightTrigger's two are counted alone. The shoulders dodge, and B
            // and LeftTrigger each spend one of the two bombs set here. B's bomb clears the block
            // placed 300 ahead.
            Run(Script(StartGame(), Wait(5), remember(), holdLeft, Wait(10), releaseLeft, Check(game => Assert.True(ShipOf(game).Position.X < x)),
                remember(), stickRight, Wait(10), stickRest, Check(game => Assert.True(ShipOf(game).Position.X > x)),
                Press(Buttons.A), Check(game => Assert.Equal(2, activeShots(game))), Wait(30),
                Press(Buttons.RightTrigger), Check(game => Assert.Equal(2, activeShots(game))),
                remember(), Press(Buttons.LeftShoulder), Wait(5), Check(game => Assert.True(ShipOf(game).Position.X < x)),
                remember(), Press(Buttons.RightShoulder), Wait(5), Check(game => Assert.True(ShipOf(game).Position.X > x)),
                game => { onScreen = PlaceBlock(game, Block.BlockType.Blue, new Vector2(0, -300)); ShipOf(game).DestroyAllBombs = 2; return true; },
                Press(Buttons.B), Check(game =>
                {
                    Assert.Equal(1, ShipOf(game).DestroyAllBombs);
                    Assert.Equal(Block.BlockStatus.Inactive, onScreen.CurrentBlockStatus);
                }),
                Wait(50), Press(Buttons.LeftTrigger), Check(game => Assert.Equal(0, ShipOf(game).DestroyAllBombs))), 600);
        }

        [Fact]
        public void YGivesALifeToATeammateWhoseGameIsOver()
        {
            Run(Script(StartGame(0, 2), game =>
            {
                // Ship 1 is put straight into GameOver with no lives, so Y on pad One has a
                // teammate to revive.
                ShipOf(game, 1).CurrentStatus = Ship.Status.GameOver;
                ShipOf(game, 1).Lives = 0;
                return true;
            }, Press(Buttons.Y), Check(game =>
            {
                // The revived life comes from pad One's ship, which goes from its starting 3 lives
                // to 2.
                Assert.Equal(2, ShipOf(game, 0).Lives);
                Assert.Equal(Ship.Status.Alive, ShipOf(game, 1).CurrentStatus);
            })), 600, pads: 2);
        }

        [Fact]
        public void ShotsDestroyABlockForItsPointsAndABlockKillsTheShip()
        {
            Block target = null;
            // Checks the shape test alone before any game runs: the circle's centre lies inside
            // the rectangle.
            Assert.True(new Circle(new Vector2(10, 10), 5).Intersects(new Rectangle(0, 0, 20, 20)));
            Run(Script(StartGame(), Wait(5), game => { target = PlaceBlock(game, Block.BlockType.GreenSand, new Vector2(0, -200)); return true; },
                Press(Buttons.A), WithinFrames(40, game => target.CurrentBlockStatus == Block.BlockStatus.Inactive),
                Check(game =>
                {
                    var overlapping = new[] { PlaceBlock(game, Block.BlockType.GreenSand, new Vector2(0, -200)), PlaceBlock(game, Block.BlockType.GreenSand, new Vector2(0, -200)) };
                    Shot shot = ShipOf(game).CurrentShots.ListOfShots.First(s => s.CurrentShotStatus == ShotStatus.InActive);
                    // The offset (26, 16) puts the shot inside both stacked blocks. Calling Update
                    // directly checks that one shot takes out exactly one of them.
                    shot.Position = overlapping[0].Position + new Vector2(26, 16);
                    shot.CurrentShotStatus = ShotStatus.Active;
                    shot.Update(Field<Camera>(game, "currentCamera"), WaveOf(game).CurrentBlocks, ShipOf(game), Field<SoundBank>(game, "soundBank"), Field<Awardments>(game, "currentAwardments"));
                    Assert.Single(overlapping, block => block.CurrentBlockStatus == Block.BlockStatus.Inactive);
                }),
                Killed(), Wait(2), Check(game => Assert.True(Program.LevelSpeed < 1))), 600);
        }

        [Fact]
        public void EachItemActsOnTheShipThatCollectsIt()
        {
            float speed = 0;
            // Waits 60 frames into play before the items. Each Collect step finishes before the
            // next places its item, so the effects do not mix.
            Run(Script(StartGame(), Wait(60),
                Collect(ItemType.YellowCoin, (game, before) =>
                {
                    Assert.Equal(before.CurrentCoinCount + 1, ShipOf(game).CurrentCoinCount);
                    Assert.True(ShipOf(game).Coins > before.Coins);
                    Assert.True(ShipOf(game).Score > before.Score);
                }),
                Collect(ItemType.RedCoin, (game, before) => Assert.True(ShipOf(game).Coins >= before.Coins + 5)),
                Collect(ItemType.GreenCoin, (game, before) =>
                {
                    Assert.Equal(before.GreenCoinCount + 1, ShipOf(game).GreenCoinCount);
                    Assert.Equal(before.Coins + 10, ShipOf(game).Coins);
                }),
                game => { ShipOf(game).CurrentCoinCount = 99; return true; },
                Collect(ItemType.YellowCoin, (game, before) =>
                {
                    Assert.Equal(before.CoinScoreMultipler + 1, ShipOf(game).CoinScoreMultipler);
                    Assert.Equal(0, ShipOf(game).CurrentCoinCount);
                }),
                Collect(ItemType.PowerShot, (game, before) => Assert.True(ShipOf(game).PowerShotTimer > 19)),
                Press(Buttons.A), Check(game => Assert.Contains(ShipOf(game).CurrentShots.ListOfShots, s => s.CurrentShotStatus == ShotStatus.Active && s.CurrentShotType == ShotType.PowerShot)),
                Collect(ItemType.DestroyAll, (game, before) => Assert.Equal(before.DestroyAllBombs + 1, ShipOf(game).DestroyAllBombs)),
                Collect(ItemType.Shield, (game, before) => Assert.True(ShipOf(game).HasShield)),
                Collect(ItemType.Invinsible, (game, before) => Assert.True(ShipOf(game).InvinsibleTimer > 0)),
                Collect(ItemType.FunSloth, (game, before) =>
                {
                    Assert.True(ShipOf(game).CollectedSloth);
                    Assert.True(Program.FunModeUnlocked);
                }),
                game => { speed = Program.LevelSpeed; return true; },
                Collect(ItemType.SlowDown, (game, before) => { }), Wait(2), Check(game => Assert.InRange(Program.LevelSpeed, speed / 2 - 5, speed / 2 + 5)),
                Collect(ItemType.MaxSpeed, (game, before) => { }), Wait(2), Check(game => Assert.Equal(LevelOf(game).MaxYSpeed, Program.LevelSpeed, 0))), 900);
        }

        [Fact]
        public void AShieldTakesOneHitAndInvincibilityDestroysWhatItHits()
        {
            Block block = null;
            // Setting InvunerableOnRespawnTimer to 0 before the second block means only
            // InvinsibleTimer can keep the ship alive, and the block itself is destroyed.
            Run(Script(StartGame(), Wait(5), game => { ShipOf(game).HasShield = true; block = PlaceBlock(game, Block.BlockType.Blue, Vector2.Zero); return true; },
                WithinFrames(10, game => !ShipOf(game).HasShield), Check(game => Assert.Equal(Ship.Status.Alive, ShipOf(game).CurrentStatus)),
                game => { ShipOf(game).InvunerableOnRespawnTimer = 0; ShipOf(game).InvinsibleTimer = 5; block = PlaceBlock(game, Block.BlockType.Blue, Vector2.Zero); return true; },
                WithinFrames(10, game => block.CurrentBlockStatus == Block.BlockStatus.Inactive), Check(game => Assert.Equal(Ship.Status.Alive, ShipOf(game).CurrentStatus))), 600);
        }

        [Fact]
        public void TheScoreGrowsFasterAtHigherSpeedAndStopsWhileTheShipIsDead()
        {
            var gains = new List<float>();
            float start = 0;
            Func<Game1, bool> mark = game => { start = ShipOf(game).Score; return true; };
            Func<Game1, bool> gain = game => { gains.Add(ShipOf(game).Score - start); return true; };
            // The three gains are taken over 45 frames early, over 45 frames after 100 more frames
            // at a higher speed, and over 20 frames after the death. The last must be exactly
            // zero.
            Run(Script(StartGame(), Wait(45), mark, Wait(45), gain, Wait(100), mark, Wait(45), gain,
                Killed(), Wait(2), mark, Wait(20), gain), 900);
            Assert.True(gains[0] > 0);
            Assert.True(gains[1] > gains[0]);
            Assert.Equal(0f, gains[2]);
        }

        [Fact]
        public void AWaveEndsWhenTheCameraPassesItsSizeAndTheTopSpeedRises()
        {
            float topSpeed = 0;
            Run(Script(StartGame(), Wait(5), game =>
            {
                topSpeed = LevelOf(game).MaxYSpeed;
                Camera camera = Field<Camera>(game, "currentCamera");
                // Moving the camera one unit past -LevelSize ends wave 0 on the next update. The
                // checks then expect wave 1, a top speed 10 higher, and the camera moved back to
                // positive Y.
                camera.Position = new Vector2(camera.Position.X, -WaveOf(game).LevelSize - 1);
                return true;
            }, Wait(2), Check(game =>
            {
                Assert.Equal(1, LevelOf(game).CurrentWave);
                Assert.Equal(topSpeed + 10, LevelOf(game).MaxYSpeed);
                Assert.Equal(1, ShipOf(game).WavesCompleted);
                Assert.True(Field<Camera>(game, "currentCamera").Position.Y > 0);
            })), 600);
        }

        [Fact]
        public void AOnePlayerShipRespawnsWithALifeLessAndTheGameEndsWithTheLastLife()
        {
            // A ship starts with 3 lives, so the respawn leaves 2. WithinFrames(135) bounds the
            // respawn delay. With Lives set to 0, the next death ends the game.
            Run(Script(StartGame(), Wait(5), Killed(),
                WithinFrames(135, game => ShipOf(game).CurrentStatus == Ship.Status.Alive),
                Check(game => Assert.Equal(2, ShipOf(game).Lives)), Wait(10), Check(game => Assert.True(Program.LevelSpeed > 0)),
                game => { ShipOf(game).Lives = 0; return true; }, Killed(),
                WithinFrames(135, game => Field<bool>(game, "isGameOver"))), 900);
        }

        [Fact]
        public void WithFourPlayersTheLevelScrolls()
        {
            Run(Script(StartGame(0, 4), Wait(60), Check(game =>
            {
                Assert.True(Program.LevelSpeed > 0);
                // With four ships, the level scrolls and the camera's Y drops below 360 within 60
                // frames.
                Assert.True(Field<Camera>(game, "currentCamera").Position.Y < 360);
            })), 600, pads: 4);
        }

        [Fact]
        public void CoinDownDrainsCoinsAndKillsTheShipAtZero()
        {
            // Three Downs pick the coin-draining mode, which is refused in a trial, hence
            // Purchased. After 45 frames the coins are between 94 and 99. With 2 coins left, the
            // ship dies within 60 frames and reaches GameOver without respawning.
            Purchased(() => Run(Script(StartGame(3), Wait(45), Check(game => Assert.InRange(ShipOf(game).Coins, 94, 99)),
                game => { ShipOf(game).Coins = 2; ShipOf(game).CurrentCoinCount = 2; return true; },
                WithinFrames(60, game => ShipOf(game).CurrentStatus == Ship.Status.Dead),
                WithinFrames(135, game => ShipOf(game).CurrentStatus == Ship.Status.GameOver)), 900));
        }

        [Fact]
        public void PauseResumesOpensOptionsAndHelpAndQuitsToTheMenuSavingAwardments()
        {
            string save = NewSaveFolder();
            Func<Game1, bool> paused = game => StateOf(game).Paused;
            // Both Start and Back pause. The pause menu keeps its selection, so after two Downs
            // reach Options, each later single Down moves on to Help and then to Quit.
            Run(Script(StartGame(), Press(Buttons.Start), paused, Press(Buttons.A), Check(game => Assert.False(StateOf(game).Paused)),
                Press(Buttons.Back), paused, Press(Buttons.DPadDown), Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.Options),
                Press(Buttons.B), InState(Playing), Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.Help),
                Press(Buttons.B), InState(Playing), Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.QuitConfirmation),
                Press(Buttons.A), InState(GameState.GameStateType.Menu),
                Check(game => Assert.True(File.Exists(Path.Combine(save, "HyperShip", "Awardments.sav"))))), 600, save);
        }

        [Fact]
        public void RestartFromThePauseMenuAsksThenGoesToTheJoinScreen()
        {
            // The pause menu keeps Restart selected after B returns to play, so the next A opens
            // the confirmation again without another Down.
            Run(Script(StartGame(), Press(Buttons.Start), Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.Restart),
                Press(Buttons.B), InState(Playing), Press(Buttons.A), InState(GameState.GameStateType.Restart),
                Press(Buttons.A), InState(GameState.GameStateType.Join)), 600);
        }

        [Fact]
        public void GameOverSavesTheScoreThenTryAgainJoinsAndQuitGoesToTheMenu()
        {
            string save = NewSaveFolder();
            Func<Game1, bool> over = game => Field<bool>(game, "gameOverSaveComplete");
            Func<Game1, bool> lastLife = game => { ShipOf(game).Lives = 0; return true; };
            float score = 0;
            Run(Script(StartGame(), Wait(20), lastLife, Killed(), game => { score = ShipOf(game).Score; return true; },
                WithinFrames(135, over), Check(game =>
                {
                    // The score file holds exactly one encoded line. Scores are compared after
                    // rounding to whole numbers, because the score is a float.
                    string[] lines = File.ReadAllLines(Path.Combine(save, "HypershipT2", "HighScores.txt"));
                    var saved = new HighScore();
                    saved.Decode(Assert.Single(lines));
                    Assert.Equal(GameState.GameMode.Normal, saved.GameMode);
                    Assert.Equal(Convert.ToInt32(score), Convert.ToInt32(saved.Score));
                    Assert.Contains(Program.CurrentHighScores, s => s.Score == saved.Score);
                }),
                Press(Buttons.A), InState(GameState.GameStateType.Join), Press(Buttons.A), Press(Buttons.Start), InState(Playing),
                Wait(5), lastLife, Killed(), WithinFrames(135, over), Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.Menu)), 900, save);
        }

        [Fact]
        public void APracticeGameOverSavesNoScore()
        {
            string save = NewSaveFolder();
            // Four Downs pick Practice, which is refused in a trial, hence Purchased.
            Purchased(() => Run(Script(StartGame(4), Wait(20), game => { ShipOf(game).Lives = 0; return true; }, Killed(),
                WithinFrames(135, game => Field<bool>(game, "gameOverSaveComplete")),
                Check(game => Assert.False(File.Exists(Path.Combine(save, "HypershipT2", "HighScores.txt"))))), 900, save));
        }

        [Fact]
        public void AnAwardmentEarnedInPlayShowsItsBannerAndIsKept()
        {
            string save = NewSaveFolder();
            Awardment tenGreenCoins = null;
            // Setting GreenCoinCount to 10 completes the award within two frames and starts its
            // banner timer.
            Run(Script(StartGame(), Wait(5), game => { ShipOf(game).GreenCoinCount = 10; return true; }, Wait(2), Check(game =>
                {
                    Awardments awardments = Field<Awardments>(game, "currentAwardments");
                    tenGreenCoins = awardments.Single(a => a.CurrentAwardmentType == AwardmentType.TenGreenCoins);
                    Assert.True(tenGreenCoins.Complete);
                    Assert.True(awardments.AwardmentDisplayTimer > 0);
                }),
                Press(Buttons.Start), Press(Buttons.DPadUp), Press(Buttons.A), Press(Buttons.A), InState(GameState.GameStateType.Menu)), 600, save);
            // The second run reuses the same save folder, so the award is still complete only if
            // quitting wrote it out and startup read it back.
            Run(Steps(ToMenu(), Check(game => Assert.True(Field<Awardments>(game, "currentAwardments")
                .Single(a => a.CurrentAwardmentType == AwardmentType.TenGreenCoins).Complete))), 400, save);
        }

        [Fact]
        public void ParticleSpreadsAreSplitEitherSideAndGrayParticlesUseTheGrayTexture()
        {
            // A fixed seed of 1 keeps the random parts of the particle repeatable from run to run.
            var orange = new Particle(Particle.ParticleType.Orange, null, new Random(1), 4, 4);
            Assert.Equal(new[] { -7, 7, -7, 7 }, new[] { orange.SpreadXDistance1, orange.SpreadXDistance2, orange.SpreadYDistance1, orange.SpreadYDistance2 });
            // Waits until the game has left LoadGame before it uses game.Content and the texture
            // manager.
            Run(Steps(game => State(game) != GameState.GameStateType.LoadGame, Check(game =>
            {
                var gray = new Particles(1, game.Content, Particle.ParticleType.Gray);
                Assert.Same(game.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles\\Gray"), Program.CurrentTextureManager.Textures[gray.TextureID]);
                int players = Program.PlayerCount;
                // PlayerCount is a static shared with the game, so its value is saved first and
                // put back at the end.
                Program.PlayerCount = 1;
                var beam = new Particles(20, game.Content, Particle.ParticleType.BlueLaser) { UseIndividualParticleTimer = true };
                for (int i = 0; i < 20; i++)
                    beam.StartParticle(Vector2.Zero, 0);
                // After one Update of 20 started beam particles, each lies above Y = 65.
                beam.Update();
                Assert.All(beam.ListOfParticles, particle => Assert.True(particle.Position.Y < 65));
                // With more than two players only the first half is placed, and only that half is drawn.
                Program.PlayerCount = 3;
                var explosion = new Particles(4, game.Content, Particle.ParticleType.Orange);
                explosion.StartExplosion(new Vector2(640, 360));
                var target = new RenderTarget2D(game.GraphicsDevice, 64, 64);
                game.GraphicsDevice.SetRenderTarget(target);
                game.GraphicsDevice.Clear(Color.Transparent);
                var batch = new SpriteBatch(game.GraphicsDevice);
                batch.Begin();
                explosion.Draw(batch);
                batch.End();
                game.GraphicsDevice.SetRenderTarget(null);
                var pixels = new Color[64 * 64];
                target.GetData(pixels);
                Assert.All(pixels, pixel => Assert.Equal(0, pixel.A));
                Program.PlayerCount = players;
            })), 400);
        }
    }
}
