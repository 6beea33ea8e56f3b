/*
 * Manages the four player ships of a session: it updates them each frame, resolves
 * shot-versus-block hits, and draws the ships, their particles, the in-game HUD and the game-over
 * table. Players who have not joined stay in the list with InActive status, so most loops skip
 * them by checking CurrentStatus rather than removing them. Update runs each Ship.Update, then
 * applies speed items to the shared Program.LevelSpeed, halts the level when no ship is Alive, and
 * calls Respawn once nothing is alive or counting down. SetForNewGame counts every non-InActive
 * ship into CurrentActivePlayers, so it must run after joined ships get their status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace HyperShip
{
    public class Ships
    {
         // Ships for the game
        public List<Ship> CurrentShips;     // for up to 4 players
        /// <summary>
        /// Set only by SetForNewGame, then passed to every Ship.Update and Ship.Respawn call.
        /// </summary>
        public int CurrentActivePlayers;    // for score bonus

        // UI
        SpriteFont scoreSpriteFont;         // for scores
        SpriteFont smallSpriteFont;         // for names
        /// <summary>
        /// One border and one bomb icon per player slot; DrawUI picks the set that matches each
        /// ship's CurrentPlayerIndex.
        /// </summary>
        Texture2D scoreBorder1, scoreBorder2, scoreBorder3, scoreBorder4;
        Texture2D destroyAllBombsIcon1, destroyAllBombsIcon2, destroyAllBombsIcon3, destroyAllBombsIcon4;
        /// <summary>
        /// Drawn over the whole 1280x720 screen while a ship's DestroyBombTime is running.
        /// </summary>
        Texture2D red;

        // strings        
        StringBuilder scoreStringBuilder;   // to display the score

        // helpers
        bool performRespawn;        // for bombs
        /// <summary>
        /// Both offsets are reset to zero for each ship and grow by 24 pixels per icon drawn, so
        /// icons sit side by side in a row.
        /// </summary>
        int bombOffset;             // for bomb icons
        int livesOffset;            // for lives

        /// <summary>
        /// Recomputed for each listed ship in DrawGameOverUI; they hold no state between calls.
        /// </summary>
        Vector2 namePosition;
        Vector2 scorePosition;
        Vector2 speedPosition;
        Vector2 wavePosition;

        /// <summary>
        /// All four ships are created here in PlayerIndex order, so CurrentShips[0] is player One
        /// and CurrentShips[3] is player Four, and the list always holds four entries.
        /// </summary>
        public Ships(ContentManager content)
        {
            // initial values
            CurrentActivePlayers = 0;
            CurrentShips = new List<Ship>();

            CurrentShips.Add(new Ship(content, PlayerIndex.One));
            CurrentShips.Add(new Ship(content, PlayerIndex.Two));
            CurrentShips.Add(new Ship(content, PlayerIndex.Three));
            CurrentShips.Add(new Ship(content, PlayerIndex.Four));

            // UI
            scoreSpriteFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTextureScores");
            smallSpriteFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            
            scoreBorder1 = content.Load<Texture2D>("UI\\ScoreBorder1");
            scoreBorder2 = content.Load<Texture2D>("UI\\ScoreBorder2");
            scoreBorder3 = content.Load<Texture2D>("UI\\ScoreBorder3");
            scoreBorder4 = content.Load<Texture2D>("UI\\ScoreBorder4");

            destroyAllBombsIcon1 = content.Load<Texture2D>("UI\\DestroyAllBombsIcon1");
            destroyAllBombsIcon2 = content.Load<Texture2D>("UI\\DestroyAllBombsIcon2");
            destroyAllBombsIcon3 = content.Load<Texture2D>("UI\\DestroyAllBombsIcon3");
            destroyAllBombsIcon4 = content.Load<Texture2D>("UI\\DestroyAllBombsIcon4");

            red = content.Load<Texture2D>("UI\\Red");

            // string builders
            scoreStringBuilder = new StringBuilder(10, 10);
        }

        /// <summary>
        /// Draws every ship in list order whatever its status; Ship.Draw decides what an inactive
        /// or dead ship shows.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Level currentLevel)
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                CurrentShips[i].Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Particles are drawn for all four ships, including inactive ones, unlike UpdateParticles,
        /// which skips InActive ships.
        /// </summary>
        public void DrawParticles(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                CurrentShips[i].ShipParticles.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Returns true as soon as any ship is Alive or any ship still has RespawnTimer running.
        /// It returns false only when no ship is alive and no respawn countdown is pending, which
        /// is the one case where Update calls Respawn.
        /// </summary>
        public bool ShipAlive()
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                if (CurrentShips[i].CurrentStatus == Ship.Status.Alive ||
                    CurrentShips[i].RespawnTimer > 0.0f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Afterwards every ship is InActive, so IsGameOver returns true and the update and
        /// collision loops that test for InActive skip every ship.
        /// </summary>
        public void MakeInactive()
        {
            // all ships inactive
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                CurrentShips[i].CurrentStatus = Ship.Status.InActive;
                CurrentShips[i].HasShield = false;
                CurrentShips[i].CurrentShots.MakeInactive();
            }
        }

        /// <summary>
        /// Lives and the other per-game values are reset on all four ships, including inactive
        /// ones, so a ship set active later starts from these values.
        /// </summary>
        public void SetForNewGame(GameState currentGameState)
        {
            CurrentActivePlayers = 0;
            
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                // check which ships active
                if (CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    CurrentActivePlayers ++;
                }

                // set values for all ships
                if (currentGameState.CurrentGameMode != GameState.GameMode.Hardcore)
                {
                    CurrentShips[i].Lives = 3;
                }
                else
                {
                    // In Hardcore mode every ship starts with zero lives rather than three.
                    CurrentShips[i].Lives = 0;      // first life in hardcore, removed before new wave
                }
                
                CurrentShips[i].SlowDownGame = false;
                CurrentShips[i].MaxSpeedGame = false;
                CurrentShips[i].SpeedScoreMultiplier = 1;
                CurrentShips[i].DestroyAllBombs = 1;
                CurrentShips[i].HasShield = false;

                // All three position history entries start at the current position, so no value
                // carries over from the previous game.
                CurrentShips[i].PreviousPosition1 = CurrentShips[i].Position;
                CurrentShips[i].PreviousPosition2 = CurrentShips[i].Position;
                CurrentShips[i].PreviousPosition3 = CurrentShips[i].Position;

                CurrentShips[i].Deaths = 0;
            }
        }

        /// <summary>
        /// Order matters here. Ships update first, so item flags set this frame are applied in the
        /// same frame. The level is stopped only after every ship has moved, and Respawn runs last,
        /// once the final alive state is known.
        /// </summary>
        public void Update(Blocks currentBlocks, Vector2 Speed, SoundBank soundBank, Level currentLevel, Camera currentCamera, bool rumbleEnabled, Items currentItems, GameState.GameMode currentGameMode, Awardments currentAwardments)
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                CurrentShips[i].Update(currentBlocks, soundBank, currentCamera, rumbleEnabled, currentItems, CurrentActivePlayers, currentLevel, currentGameMode, currentAwardments);

                // slow down item fetched
                if (CurrentShips[i].SlowDownGame)
                {
                    CurrentShips[i].SlowDownGame = false; // gets set to real values by a function that handles si inactive
                    // Halves only a positive speed, e.g. 400 becomes 200. If two ships take the
                    // item in the same frame, it is halved twice (400 to 100), because each flag
                    // is handled in turn.
                    if (Program.LevelSpeed > 0.0f)
                    {
                        Program.LevelSpeed /= 2;
                    }
                }

                // max speed item
                if (CurrentShips[i].MaxSpeedGame)
                {
                    CurrentShips[i].MaxSpeedGame = false; // gets set to real values by a function that handles si inactive
                    // Only raises the speed to the level's MaxYSpeed and never lowers it, so a
                    // speed already at or above the cap is left alone.
                    if (Program.LevelSpeed < currentLevel.MaxYSpeed)
                    {
                        Program.LevelSpeed = currentLevel.MaxYSpeed;
                    }
                }
            }

            // If the last living ship died during this frame's updates, scrolling stops in this
            // same frame.
            StopLevelMovement(currentLevel);

            // Ships still counting down RespawnTimer keep ShipAlive true, so Respawn waits until
            // every pending countdown has finished.
            if (!ShipAlive())
            {
                GC.Collect();   // after getting killed, collect garbage
                Respawn(soundBank, currentLevel, currentCamera, currentGameMode);
            }
        }

        /// <summary>
        /// Ship and shot particles advance only for ships in the game; inactive players' particles
        /// stay frozen.
        /// </summary>
        public void UpdateParticles(GameTime gameTime, Level currentLevel)
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                if (CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    // update particles
                    CurrentShips[i].UpdateParticles(currentLevel);
                    CurrentShips[i].CurrentShots.UpdateParticles(currentLevel);
                }
            }
        }

        // update positions of shots
        public void UpdateShotsPositions(Level currentLevel, Camera currentCamera)
        {
            // for each ship
            foreach (Ship shipX in CurrentShips)
            {
                if (shipX.CurrentStatus != Ship.Status.InActive)
                {
                    // for each shot of ship
                    foreach (Shot shotX in shipX.CurrentShots.ListOfShots)
                    {
                        if (shotX.CurrentShotStatus == ShotStatus.Active)
                        {
                            // The shot's own motion is reduced by the level scroll, both scaled by
                            // the frame time. Example: Speed.Y 600, Direction.Y -1, LevelSpeed 200
                            // and 0.016 elapsed give -9.6 - 3.2 = -12.8 on Y.
                            shotX.Position.Y += shotX.Speed.Y * shotX.Direction.Y * Program.ElapsedTime - Program.LevelSpeed * Program.ElapsedTime;
                            
                            // reach end of screen
                            if (shotX.Position.Y < (currentCamera.Position.Y - 360 - 24))
                            {
                                // off screen
                                shotX.CurrentShotStatus = ShotStatus.InActive;
                            }
                        }
                    }
                }
            }
        }

        // FOR SHOTS
        public void CheckShotCollissions(Camera currentCamera, Blocks currentBlocks, Level currentLevel, SoundBank soundBank, Awardments currentAwardments)
        {
            // Counts how many blocks this call visits, starting from LastInactiveBlock.
            Program.BlockLoopCount = 0;

            // for each block that could possibly collide
            for (int b = currentBlocks.LastInactiveBlock; b < currentBlocks.ListOfBlocks.Count(); b++)
            {
                Program.BlockLoopCount++;
                
                // failsafe break
                if (currentBlocks.ListOfBlocks[b].Position.Y < (currentCamera.Position.Y - 360 - 512))
                {
                    // Scanning stops at the first block that lies more than 872 pixels (360 + 512)
                    // above the camera position, and no later block in the list is tested this
                    // call.
                    break;
                }

                // moved out of shot position checking, so only check once per loop
                foreach (Ship shipX in CurrentShips)
                {
                    if (shipX.CurrentStatus != Ship.Status.InActive)
                    {
                        foreach (Shot shotX in shipX.CurrentShots.ListOfShots)
                        {
                            if (shotX.CurrentShotStatus == ShotStatus.Active)
                            {
                                // Shot rectangles are rebuilt from the current positions at every
                                // block step, even when the block turns out to be inactive, so
                                // each test below uses fresh shot bounds.
                                shotX.TempShotRectangle = new Rectangle((int)shotX.Position.X, (int)shotX.Position.Y, shotX.Width, shotX.Height);
                            }
                        }
                    }
                }

                // Inactive blocks are skipped, but a block is not skipped once a shot hits it
                // here. The other shots still test it in this pass unless ShotHitsBlock changes
                // its status.
                if (currentBlocks.ListOfBlocks[b].CurrentBlockStatus == Block.BlockStatus.Active)
                {
                    // for each ship
                    for (int i = 0; i < CurrentShips.Count; i ++)
                    {
                        if (CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                        {
                            foreach(Shot shotX in CurrentShips[i].CurrentShots.ListOfShots)
                            {
                                if (shotX.CurrentShotStatus == ShotStatus.Active)
                                {
                                    // Blocks flagged UseCircle are tested with their collision
                                    // circle; all others use the inset rectangle built below.
                                    if (currentBlocks.ListOfBlocks[b].UseCircle == true)
                                    {
                                        if (currentBlocks.ListOfBlocks[b].CollissionCircle.Intersects(shotX.TempShotRectangle))
                                        {
                                            shotX.ShotHitsBlock(CurrentShips[i], soundBank, currentBlocks.ListOfBlocks[b], currentAwardments);
                                        }
                                    }
                                    else
                                    {
                                        // Only X and Y of the block rectangle are set here,
                                        // shifted inward from the block's position by a per-type
                                        // inset. Width and height come from the block itself.
                                        // Example: a Bars1 block at (1000, 200) is tested from
                                        // (1024, 216).
                                        switch (currentBlocks.ListOfBlocks[b].CurrentBlockType)
                                        {
                                            // 480 is 512 with 32 margin on sides (16 recess for the block, so 1 pixel margin left over)
                                            // 384 is 512x512 with 64 margin on sides, 128 for the block (2 for each side so no margin left)
                                            // 256 is 512x512 with 128 margin on sides, 256 for the block (4 for each side so no margin left)

                                            // 12px at each side for most of the blocks we use, 24 total (480x480 large)
                                            case Block.BlockType.GreenSand:
                                            case Block.BlockType.BlueWithEye:
                                            case Block.BlockType.Black:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 16;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 16;
                                                break;

                                            // larger base textures, full
                                            case Block.BlockType.Logo:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y;
                                                break;

                                            // very sharp, 6 pixels on each side (498x498 large)
                                            case Block.BlockType.SmallAsteroid1:
                                            case Block.BlockType.SmallAsteroid2:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 8;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 8;
                                                break;

                                            // 9 pixels on each side (486x486 large)
                                            case Block.BlockType.MediumAsteriod1:
                                            case Block.BlockType.MediumAsteroid2:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 6;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 6;
                                                break;

                                            // 12px at each side for most of the blocks we use, 24 total (480x480 large)
                                            case Block.BlockType.BigAsteroid1:
                                            case Block.BlockType.BigAsteroid2:
                                            case Block.BlockType.GreenSquare:
                                            case Block.BlockType.GreenLong:
                                            case Block.BlockType.SpaceMine:
                                            case Block.BlockType.OrangeCracked1:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 16;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 16;
                                                break;

                                            // larger base textures, recess
                                            case Block.BlockType.Bars1:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 24;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 16;
                                                break;
                                            case Block.BlockType.Bars2:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 16;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 24;
                                                break;
                                            case Block.BlockType.SpaceBees:
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 24;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 24;
                                                break;

                                            // small textures
                                            default:
                                                // Any block type not listed above gets a 4-pixel
                                                // inset on both axes.
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.X = (int)currentBlocks.ListOfBlocks[b].Position.X + 4;
                                                currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Y = (int)currentBlocks.ListOfBlocks[b].Position.Y + 4;
                                                break;
                                        }
                                        // A hit calls ShotHitsBlock with the owning ship, so score
                                        // and any effects go to the ship that fired.
                                        if (currentBlocks.ListOfBlocks[b].TempCollissionRectangle.Intersects(shotX.TempShotRectangle))
                                        {
                                            shotX.ShotHitsBlock(CurrentShips[i], soundBank, currentBlocks.ListOfBlocks[b], currentAwardments);
                                        }
                                    }
                                }
                            }                          
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each ship with Dead status is passed to Ship.Respawn in list order. The respawn cue
        /// plays only if performRespawn is true after the loop.
        /// </summary>
        public void Respawn(SoundBank soundBank, Level currentLevel, Camera currentCamera, GameState.GameMode currentGameMode)
        {
            performRespawn = false;

            // respawn first ship that is dead
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                if (CurrentShips[i].CurrentStatus == Ship.Status.Dead)
                {
                    CurrentShips[i].Respawn(soundBank, currentLevel, currentCamera, performRespawn, CurrentActivePlayers, currentGameMode);
                }
            }

            if (performRespawn)
            {
                soundBank.PlayCue("Respawn");
            }
        }

        // stop movement of level
        private void StopLevelMovement(Level currentLevel)
        {
            // stop camera scroll if no ship alive
            bool anyShipAlive = false;
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                if (CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                {
                    anyShipAlive = true;
                    break;
                }
            }
            if (!anyShipAlive)
            {
                currentLevel.StopLevel();
            }
        }

        // UI
        public void DrawUI(SpriteBatch spriteBatch, Level currentLevel, GameState.GameMode currentGameMode)
        {
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                // if player in game
                if (CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    // destroy all bombs
                    if (CurrentShips[i].DestroyBombTime > 0.0f)
                    {
                        // fade out colour
                        spriteBatch.Draw(red, new Rectangle(0, 0, 1280, 720), new Color(1f, 1f, 1f) * (CurrentShips[i].DestroyBombTime / 2));
                    }

                    // based on player index
                    switch (CurrentShips[i].CurrentPlayerIndex)
                    {
                        case PlayerIndex.One:
                            spriteBatch.Draw(scoreBorder1, CurrentShips[i].ScoreBorderRectangle, Color.White);

                            // score bonus icons
                            bombOffset = 0;
                            // Bomb icons are hidden while any of these three timers runs, the same
                            // timers that trigger the notices drawn further down. With two bombs
                            // and a border offset of 0, icons are drawn at x 128 and 152, y 169.
                            if (CurrentShips[i].MultiplierIncreasedTimer <= 0.0f && currentLevel.MaxSpeedIncreaseTimer <= 0.0f && CurrentShips[i].NewLifeRespawnTimer <= 0.0f)
                            {
                                for (int j = 0; j < CurrentShips[i].DestroyAllBombs; j++)
                                {
                                    spriteBatch.Draw(destroyAllBombsIcon1, new Rectangle(128 + CurrentShips[i].PlayerBorderOffset + bombOffset, 169, destroyAllBombsIcon1.Width, destroyAllBombsIcon1.Height), Color.White);
                                    bombOffset += 24;
                                }
                            }

                            break;
                        case PlayerIndex.Two:
                            spriteBatch.Draw(scoreBorder2, CurrentShips[i].ScoreBorderRectangle, Color.White);

                            // score bonus icons
                            bombOffset = 0;
                            if (CurrentShips[i].MultiplierIncreasedTimer <= 0.0f && currentLevel.MaxSpeedIncreaseTimer <= 0.0f && CurrentShips[i].NewLifeRespawnTimer <= 0.0f)
                            {
                                for (int j = 0; j < CurrentShips[i].DestroyAllBombs; j++)
                                {
                                    spriteBatch.Draw(destroyAllBombsIcon2, new Rectangle(128 + CurrentShips[i].PlayerBorderOffset + bombOffset, 169, destroyAllBombsIcon1.Width, destroyAllBombsIcon1.Height), Color.White);
                                    bombOffset += 24;
                                }
                            }

                            break;
                        case PlayerIndex.Three:
                            spriteBatch.Draw(scoreBorder3, CurrentShips[i].ScoreBorderRectangle, Color.White);
                            
                            // score bonus icons
                            bombOffset = 0;
                            if (CurrentShips[i].MultiplierIncreasedTimer <= 0.0f && currentLevel.MaxSpeedIncreaseTimer <= 0.0f && CurrentShips[i].NewLifeRespawnTimer <= 0.0f)
                            {
                                for (int j = 0; j < CurrentShips[i].DestroyAllBombs; j++)
                                {
                                    spriteBatch.Draw(destroyAllBombsIcon3, new Rectangle(128 + CurrentShips[i].PlayerBorderOffset + bombOffset, 169, destroyAllBombsIcon1.Width, destroyAllBombsIcon1.Height), Color.White);
                                    bombOffset += 24;
                                }
                            }

                            break;
                        case PlayerIndex.Four:
                            spriteBatch.Draw(scoreBorder4, CurrentShips[i].ScoreBorderRectangle, Color.White);

                            // score bonus icons
                            bombOffset = 0;
                            if (CurrentShips[i].MultiplierIncreasedTimer <= 0.0f && currentLevel.MaxSpeedIncreaseTimer <= 0.0f && CurrentShips[i].NewLifeRespawnTimer <= 0.0f)
                            {
                                for (int j = 0; j < CurrentShips[i].DestroyAllBombs; j++)
                                {
                                    spriteBatch.Draw(destroyAllBombsIcon4, new Rectangle(128 + CurrentShips[i].PlayerBorderOffset + bombOffset, 169, destroyAllBombsIcon1.Width, destroyAllBombsIcon1.Height), Color.White);
                                    bombOffset += 24;
                                }
                            }

                            break;
                    }

                    // 1.20
                    if (currentGameMode == GameState.GameMode.CoinDown)
                    {
                        // CoinDown mode shows a labelled coin count instead of the multiplier,
                        // coin total and lives icons.
                        spriteBatch.DrawString(smallSpriteFont, "Coins", CurrentShips[i].XCoinPosition, CurrentShips[i].UIColor);
                        spriteBatch.DrawInt32(scoreSpriteFont, CurrentShips[i].CurrentCoinCount, CurrentShips[i].CoinCountCoinDownPosition, CurrentShips[i].UIColor);
                    }
                    else
                    {
                        spriteBatch.DrawInt32(scoreSpriteFont, CurrentShips[i].CoinScoreMultipler, CurrentShips[i].CoinScoreMultiplerPosition, CurrentShips[i].UIColor);
                        spriteBatch.DrawString(smallSpriteFont, "x", CurrentShips[i].XScorePosition, CurrentShips[i].UIColor);

                        // individual coins
                        if (CurrentShips[i].CurrentCoinCount > 99)
                        {
                            // The count display is capped at two digits, so 143 coins shows as 99.
                            spriteBatch.DrawInt32(scoreSpriteFont, 99, CurrentShips[i].CoinCountPosition, CurrentShips[i].UIColor);
                        }
                        else
                        {
                            spriteBatch.DrawInt32(scoreSpriteFont, CurrentShips[i].CurrentCoinCount, CurrentShips[i].CoinCountPosition, CurrentShips[i].UIColor);
                        }
                        
                        // lives
                        livesOffset = 0;
                        // Lives are drawn as 20x20 icons 24 pixels apart at y 131. A ship with
                        // zero lives, as in Hardcore at the start, shows none.
                        for (int j = 0; j < CurrentShips[i].Lives; j++)
                        {
                            spriteBatch.Draw(CurrentShips[i].LivesIcon, new Rectangle(128 + CurrentShips[i].PlayerBorderOffset + livesOffset, 131, 20, 20), Color.White);
                            livesOffset += 24;
                        }
                    }

                    // 1.20, alter, use coin counter for dying
                    // multiplier bonus / respawn notices
                    if (CurrentShips[i].CurrentStatus == Ship.Status.Dead && CurrentShips[i].Lives > 0 && CurrentShips[i].RespawnTimer <= 0.0f && CurrentShips[i].NewLifeRespawnTimer > 0.0f)
                    {
                        // The countdown shows only for a Dead ship with lives left whose
                        // RespawnTimer has finished while NewLifeRespawnTimer still runs, and
                        // never in CoinDown mode. Convert.ToInt32 rounds to the nearest integer,
                        // with halves going to the even one, so 2.6 shows 3 and 2.5 shows 2.
                        if (currentGameMode != GameState.GameMode.CoinDown)
                        {
                            spriteBatch.DrawString(smallSpriteFont, "Respawn in", CurrentShips[i].MultiplierDrawPosition, CurrentShips[i].UIColor);
                            spriteBatch.DrawInt32(scoreSpriteFont, Convert.ToInt32(CurrentShips[i].NewLifeRespawnTimer), CurrentShips[i].RespawnDrawPosition, CurrentShips[i].UIColor);
                        }
                    }
                    else
                    {
                        // The max-speed notice takes priority over the multiplier notice and shows
                        // only for an Alive ship.
                        if (currentLevel.MaxSpeedIncreaseTimer > 0.0f && CurrentShips[i].CurrentStatus == Ship.Status.Alive)
                        {
                            spriteBatch.DrawString(smallSpriteFont, "Max Speed" + Environment.NewLine + "Increased!", CurrentShips[i].MultiplierDrawPosition, CurrentShips[i].UIColor);
                        }
                        else
                        {
                            if (CurrentShips[i].MultiplierIncreasedTimer > 0.0f)
                            {
                                spriteBatch.DrawString(smallSpriteFont, "Multiplier" + Environment.NewLine + "Increased!", CurrentShips[i].MultiplierDrawPosition, CurrentShips[i].UIColor);
                            }
                        }
                    }

                    // score
                    spriteBatch.DrawString(scoreSpriteFont, CurrentShips[i].ScoreDisplayString, CurrentShips[i].ScoreDrawPosition, CurrentShips[i].UIColor);
                }
            }
        }

        /// <summary>
        /// Draws the labels at x 128 and one column per joined player at PlayerBorderOffset + 340.
        /// Every column after the first gets 20 extra pixels, so if the second player's border
        /// offset is 200, that column starts at x 560.
        /// </summary>
        public void DrawGameOverUI(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(scoreSpriteFont, "Score", new Vector2(128, 110), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Max Speed", new Vector2(128, 140), Color.White);
            spriteBatch.DrawString(scoreSpriteFont, "Waves", new Vector2(128, 170), Color.White);

            int offset = 0;
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                // if player in game
                if (CurrentShips[i].CurrentStatus != Ship.Status.InActive)
                {
                    // name
                    string shipName = "*Guest*";
                    // SignedInGamers returns null for a controller with no signed-in profile, so
                    // that player's name stays "*Guest*".
                    SignedInGamer currentGamer = Gamer.SignedInGamers[CurrentShips[i].CurrentPlayerIndex];
                    if (currentGamer != null)
                    {
                        shipName = currentGamer.Gamertag;
                    }

                    // position
                    namePosition = new Vector2(CurrentShips[i].PlayerBorderOffset + 340 + offset, 90);
                    scorePosition = new Vector2(CurrentShips[i].PlayerBorderOffset + 340 + offset, 110);
                    speedPosition = new Vector2(CurrentShips[i].PlayerBorderOffset + 340 + offset, 140);
                    wavePosition = new Vector2(CurrentShips[i].PlayerBorderOffset + 340 + offset, 170);

                    // draw
                    spriteBatch.DrawString(smallSpriteFont, shipName, namePosition, CurrentShips[i].UIColor);
                    // Score and top speed are rounded to whole numbers with Convert.ToInt32, which
                    // allocates a new string each call, unlike the cached ScoreDisplayString used
                    // in DrawUI.
                    spriteBatch.DrawString(scoreSpriteFont, Convert.ToInt32(CurrentShips[i].Score).ToString(), scorePosition, CurrentShips[i].UIColor);
                    spriteBatch.DrawString(scoreSpriteFont, Convert.ToInt32(CurrentShips[i].HighSpeedReached).ToString(), speedPosition, CurrentShips[i].UIColor);
                    spriteBatch.DrawString(scoreSpriteFont, CurrentShips[i].WavesCompleted.ToString(), wavePosition, CurrentShips[i].UIColor);
                    offset = 20;
                }
            }
        }

        // game over
        public bool IsGameOver()
        {
            // The game is over only when every ship is either InActive or GameOver; a single ship
            // in any other state keeps it running.
            for (int i = 0; i < CurrentShips.Count; i++)
            {
                if (CurrentShips[i].CurrentStatus != Ship.Status.InActive && CurrentShips[i].CurrentStatus != Ship.Status.GameOver)
                {
                    return false;
                }
            }
            // This also returns true when no player joined at all, since all four ships are then
            // InActive.
            return true;
        }
    }
}
