/*
 * Keeps every Block of a level in one list and runs update, particle, draw and collision passes
 * over a window of it around the camera. Each pass starts at LastInactiveBlock and stops at the
 * first block lying more than 872 units above the camera (360 + 512), so only a band of the list
 * is touched per frame. Update, UpdateIntro and CheckCollission move LastInactiveBlock forward as
 * blocks pass more than 872 units below the camera, and Reset puts it back to 0. The
 * centerPosition field is scratch space shared by Draw and CheckCollission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace HyperShip
{
    public class Blocks
    {
        Color drawColor;
        SpriteFont scoreSpriteFont;
        Texture2D elnoRiaTexture;
        Texture2D red;

        Vector2 centerPosition;

        float scoreDisplayScale;

        /// <summary>
        /// The windowed loops stop at the first block above the window, so they treat this list as
        /// ordered; SortBlocks is what orders it.
        /// </summary>
        public List<Block> ListOfBlocks;
        /// <summary>
        /// Index where every pass starts; blocks before it are not visited again until Reset sets
        /// it back to 0.
        /// </summary>
        public int LastInactiveBlock;
        /// <summary>
        /// Sprite sheet that every block is drawn from; each block picks its frame with
        /// SourceRectangle, HitTextureRectangle or BlinkRectangle.
        /// </summary>
        public Texture2D Texture;

        public Blocks(ContentManager content)
        {
            ListOfBlocks = new List<Block>();
            LastInactiveBlock = 0;
            Texture = content.Load<Texture2D>("SpriteSheets\\All");
            elnoRiaTexture = content.Load<Texture2D>("Blocks\\ElnoRiaLogo");
            scoreSpriteFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            red = content.Load<Texture2D>("Debug\\Red");
        }

        /// <summary>
        /// Intro-screen pass that moves blocks without updating their particles. With the camera at
        /// Y 1000, a block at Y 100 is under 128 and ends the pass, and a block at Y 1900 is over
        /// 1872 and moves LastInactiveBlock to the index after it.
        /// </summary>
        public void UpdateIntro(Vector2 levelSpeed, Camera currentCamera)
        {

            for (int i = LastInactiveBlock; i < ListOfBlocks.Count(); i++)
            {

                if (ListOfBlocks[i].Position.Y < currentCamera.Position.Y - 360 - 512)
                {
                   return;
                }

                ListOfBlocks[i].Update(levelSpeed, currentCamera);

                // Unlike Update, this returns as soon as one block has passed below the range.
                // Later blocks are left for the next frame, which starts after the passed block.
                if (ListOfBlocks[i].Position.Y > currentCamera.Position.Y + 360 + 512)
                {
                    LastInactiveBlock = i + 1;
                    return;
                }
            }
        }

        /// <summary>
        /// In-game pass that moves each block in the window and updates its particles. It keeps
        /// going after a passed block and sets LastInactiveBlock to that block's own index, so the
        /// passed block is still visited next frame; if blocks 3 and 4 both pass, the next frame
        /// starts at 4.
        /// </summary>
        public void Update(Vector2 levelSpeed, Camera currentCamera,Ships currentShips,Level currentLevel)
        {

            for (int i = LastInactiveBlock; i < ListOfBlocks.Count(); i++)
            {

                if (ListOfBlocks[i].Position.Y < currentCamera.Position.Y - 360 - 512)
                {
                    return;
                }

                ListOfBlocks[i].Update(levelSpeed,currentCamera);
                ListOfBlocks[i].UpdateParticles(currentLevel);

                if (ListOfBlocks[i].Position.Y > currentCamera.Position.Y + 360 + 512)
                {
                    LastInactiveBlock = i;
                  
                }
            }
        }

        /// <summary>
        /// Particle-only pass with a deeper top cutoff of 1080 units above the camera (360 + 720),
        /// so blocks between 872 and 1080 above it still advance their particles though Draw skips
        /// them; it never moves LastInactiveBlock.
        /// </summary>
        public void UpdateParticles(Level currentLevel,Camera currentCamera)
        {
            for (int i = LastInactiveBlock; i < ListOfBlocks.Count(); i++)
            {

                if (ListOfBlocks[i].Position.Y < currentCamera.Position.Y - 360 - 720)
                {
                    return;
                }

                ListOfBlocks[i].UpdateParticles(currentLevel);
            }
        }

        /// <summary>
        /// Draws the hit frame while HitTimer is positive, else the blink frame while blinking with
        /// BlinkTimer over 0.8, else the normal frame. Blocks that are not Active show their score
        /// text instead, and the particles of every visited block are drawn whatever its status.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch,bool isEditor,Camera currentCamera)
        {

            for (int i = LastInactiveBlock; i < ListOfBlocks.Count(); i++)
            {

                // In the editor the top cutoff is skipped, so every block from LastInactiveBlock
                // to the end of the list is drawn.
                if (ListOfBlocks[i].Position.Y < currentCamera.Position.Y - 360 - 512  && isEditor == false)
                {
                  return;
                }

                if (ListOfBlocks[i].CurrentBlockStatus == Block.BlockStatus.Active)
                {
                    if(ListOfBlocks[i].HitTimer > 0 )
                    {
                        // Rotating blocks use the destination-rectangle overload: its X and Y are
                        // the block's centre and RotationCenterPosition is the origin, so the
                        // sprite turns about that point. A block at X 100 with Width 64 is placed
                        // at X 132.
                        if (ListOfBlocks[i].RotationSpeed > 0)
                        {
                            spriteBatch.Draw(Texture,
                            new Rectangle((int)ListOfBlocks[i].Position.X + ListOfBlocks[i].Width / 2, (int)ListOfBlocks[i].Position.Y + ListOfBlocks[i].Height / 2, ListOfBlocks[i].Width, ListOfBlocks[i].Height),
                            ListOfBlocks[i].HitTextureRectangle,
                            Color.White,
                            ListOfBlocks[i].Rotation,
                            ListOfBlocks[i].RotationCenterPosition,
                            SpriteEffects.None,
                            1.0f);
                        }
                        else
                        {
                            spriteBatch.Draw(Texture, ListOfBlocks[i].Position, ListOfBlocks[i].HitTextureRectangle, Color.White);
                        }
                    }
                    else
                    {
                        if (ListOfBlocks[i].IsBlinking && ListOfBlocks[i].BlinkTimer > 0.8)
                        {
                            spriteBatch.Draw(Texture, ListOfBlocks[i].Position, ListOfBlocks[i].BlinkRectangle, Color.White);
                        }
                        else
                        {

                            if (ListOfBlocks[i].RotationSpeed > 0)
                            {
                                // Convert.ToInt32 rounds to the nearest integer, ties to even,
                                // while the hit frame above truncates with a cast, so the two
                                // frames can land one pixel apart.
                                spriteBatch.Draw(Texture,
                                new Rectangle(Convert.ToInt32(ListOfBlocks[i].Position.X + ListOfBlocks[i].Width / 2), Convert.ToInt32(ListOfBlocks[i].Position.Y + ListOfBlocks[i].Height / 2), ListOfBlocks[i].Width, ListOfBlocks[i].Height),
                                ListOfBlocks[i].SourceRectangle,
                                Color.White,
                                ListOfBlocks[i].Rotation,
                                ListOfBlocks[i].RotationCenterPosition,
                                SpriteEffects.None,
                                1.0f);
                            }
                            else
                            {
                                spriteBatch.Draw(Texture, ListOfBlocks[i].Position, ListOfBlocks[i].SourceRectangle, Color.White);
                            }
                        }
                    }
                }
                else //Display Score
                {
                    if(ListOfBlocks[i].ScoreDisplayTimer > 0)
                    {
                        centerPosition = new Vector2((ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2)) - (ListOfBlocks[i].ScoreStringWidth / 2), (ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2)) - (ListOfBlocks[i].ScoreStringHeight / 2));
                        drawColor = Color.White * ListOfBlocks[i].ScoreDisplayTimer;
                        // ScoreDisplayTimer drives both fade and growth: at 1.0, the value Reset
                        // gives it, the text is opaque at scale 1; at 0.5 it is half transparent
                        // at scale 1.5. Once the timer is 0 or below, nothing is drawn.
                        scoreDisplayScale = 1.0f - ListOfBlocks[i].ScoreDisplayTimer + 1.0f;

                        spriteBatch.DrawString(scoreSpriteFont, ListOfBlocks[i].DisplayString, centerPosition, drawColor, 0, new Vector2(0, 0), scoreDisplayScale, SpriteEffects.None, 0.0f);

                    }

                }
                
                // Drawn for every visited block, so an explosion started in CheckCollission stays
                // visible after the block stops drawing its sprite.
                ListOfBlocks[i].CurrentParticles.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Tests objectRectangle against each Active block in the window, by circle or by rectangle
        /// as UseCircle chooses. Without invincibility the first block touched ends the scan with
        /// true, so later blocks are neither tested nor able to move LastInactiveBlock. While
        /// InvinsibleTimer is positive, every touched block is destroyed, scored and exploded, the
        /// scan goes on, and the result is false because no invincible branch returns. The top
        /// cutoff breaks rather than returns, so it also ends in false.
        /// </summary>
        public bool CheckCollission(Rectangle objectRectangle, Texture2D texture,SoundBank soundBank,Ship currentShip,Camera currentCamera,Awardments currentAwardments)
        {

            for (int i = LastInactiveBlock; i < ListOfBlocks.Count(); i++)
            {
                if (ListOfBlocks[i].Position.Y < currentCamera.Position.Y - 360 - 512)
                {
                  break;
                }

                if (ListOfBlocks[i].CurrentBlockStatus == Block.BlockStatus.Active)
                {
                    if (ListOfBlocks[i].UseCircle && ListOfBlocks[i].CollissionCircle.Intersects(objectRectangle))
                    {
                        if (currentShip.InvinsibleTimer > 0)
                        {
                            // Only the circle path sets this award, so a big asteroid with
                            // UseCircle false would not count.
                            if (ListOfBlocks[i].CurrentBlockType == Block.BlockType.BigAsteroid1 || ListOfBlocks[i].CurrentBlockType == Block.BlockType.BigAsteroid2)
                            {
                                currentAwardments.GiantAsteroidDestroyed = true;
                            }

                            ListOfBlocks[i].Destroyed(soundBank);
                            currentShip.Score += ListOfBlocks[i].Points;
                            centerPosition = new Vector2(ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2), ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2));
                            ListOfBlocks[i].CurrentParticles.StartExplosion(centerPosition);
                        }
                        else
                        {
                            // A shielded ship destroys a Destroyable block, and SpaceBees are
                            // destroyed even without a shield; any other contact is a plain hit.
                            // All three cases return true.
                            if (currentShip.HasShield && ListOfBlocks[i].Destroyable == true)
                            {
                                ListOfBlocks[i].Destroyed(soundBank);
                                currentShip.Score += ListOfBlocks[i].Points;
                                centerPosition = new Vector2(ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2), ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2));
                                ListOfBlocks[i].CurrentParticles.StartExplosion(centerPosition);
                                return true;
                            }
                            else
                            {
                                if (ListOfBlocks[i].CurrentBlockType == Block.BlockType.SpaceBees)
                                {
                                    ListOfBlocks[i].Destroyed(soundBank);
                                    currentShip.Score += ListOfBlocks[i].Points;
                                    centerPosition = new Vector2(ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2), ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2));
                                    ListOfBlocks[i].CurrentParticles.StartExplosion(centerPosition);
                                }

                                return true;
                            }
                        }
                    }

                    else if (!ListOfBlocks[i].UseCircle && ListOfBlocks[i].CollissionRectangle.Intersects(objectRectangle))
                    {
                       
                            if (currentShip.InvinsibleTimer > 0)
                            {
                                ListOfBlocks[i].Destroyed(soundBank);
                                currentShip.Score += ListOfBlocks[i].Points;
                                centerPosition = new Vector2(ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2), ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2));
                                ListOfBlocks[i].CurrentParticles.StartExplosion(centerPosition);
                            }
                            else
                            {

                                // A SpaceMine is always destroyed on contact, and other blocks are
                                // destroyed only with a shield and Destroyable set; either way the
                                // result is true.
                                if (ListOfBlocks[i].CurrentBlockType == Block.BlockType.SpaceMine || (currentShip.HasShield == true && ListOfBlocks[i].Destroyable == true))
                                {
                                    ListOfBlocks[i].Destroyed(soundBank);
                                    currentShip.Score += ListOfBlocks[i].Points;
                                    centerPosition = new Vector2(ListOfBlocks[i].Position.X + (ListOfBlocks[i].Width / 2), ListOfBlocks[i].Position.Y + (ListOfBlocks[i].Height / 2));
                                    ListOfBlocks[i].CurrentParticles.StartExplosion(centerPosition);
                                    return true;
                                }

                                return true;
                            }
                       
                    }
                }
                
                if (ListOfBlocks[i].Position.Y > currentCamera.Position.Y + 360 + 512)
                {
                    LastInactiveBlock = i;
                
                }

            }

            return false;
        }

        /// <summary>
        /// Restores each block's start position, Active status, full score timer and InitialHealth,
        /// and rescans from index 0. HitTimer, blink state and particles are left as they are.
        /// </summary>
        public void Reset()
        {
            LastInactiveBlock = 0;

            for (int i = 0; i < ListOfBlocks.Count(); i++)
            {
                ListOfBlocks[i].Position = ListOfBlocks[i].InitialPosition;
                ListOfBlocks[i].CurrentBlockStatus = Block.BlockStatus.Active;
                ListOfBlocks[i].ScoreDisplayTimer = 1.0f;
                ListOfBlocks[i].Health = ListOfBlocks[i].InitialHealth;
            }
        }

        /// <summary>
        /// List.Sort with no comparer uses Block's own comparison and throws if Block defines none;
        /// call it after the list changes so the windowed passes see the order they depend on.
        /// </summary>
        public void SortBlocks()
        {
            ListOfBlocks.Sort();
        }


    }
}
