/*
 * Holds a level's items in one list and walks it each frame from LastInactiveItem, so items
 * already passed below the view are skipped. Update ticks score timers and advances that index.
 * CheckForCollissions hands overlaps with living ships to each item, UpdateAnimationAndParticles
 * advances shared and per-item frames, and Draw renders the items. Each loop stops at the first
 * item far enough above the camera, so the list must keep the order SortItems produces, with lower
 * items first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HyperShip
{
    public class Items
    {
        // collection of all the items on the screen
        public List<Item> ListOfItems;
        /// <summary>
        /// Start index for every per-frame loop; during play it only moves forward, and Reset sets
        /// it back to 0.
        /// </summary>
        public int LastInactiveItem;
        private const float TIME_PER_BACKGROUND_FRAME = .05f;
        private const float COIN_ANIMATION_TIME = .15f;
        /// <summary>
        /// Shared frame index from 0 to 3 into backgroundTextures, used behind active non-coin
        /// items.
        /// </summary>
        private int backgroundFrame;
        private float backgroundTimer;
        private List<Texture2D> backgroundTextures;
        private bool itemOnScreen;
        /// <summary>
        /// Shared frame index from 0 to 3 passed to every coin's DrawCoin, so all coins animate in
        /// step.
        /// </summary>
        private int currentTexture;
        private float animationTimer;

        public Items(ContentManager content)
        {
            ListOfItems = new List<Item>();
            LastInactiveItem = 0;
			
			// build background textures
            backgroundTextures = new List<Texture2D>();
            currentTexture = 0;
            animationTimer = COIN_ANIMATION_TIME;

            backgroundTextures.Add(content.Load<Texture2D>("Items\\ItemBackground1"));
            backgroundTextures.Add(content.Load<Texture2D>("Items\\ItemBackground2"));
            backgroundTextures.Add(content.Load<Texture2D>("Items\\ItemBackground3"));
            backgroundTextures.Add(content.Load<Texture2D>("Items\\ItemBackground4"));
        }

        // update the itemslist, controls item behavior despawning
        public void Update(Vector2 levelSpeed, Camera currentCamera, Ships currentShips, SoundBank soundBank, GameState.GameMode currentGameMode)
        {
            // Counts how many items this pass visits.
            Program.ItemLoopCount = 0;
            itemOnScreen = true;
            for (int i = LastInactiveItem; i < ListOfItems.Count(); i++)
            {
                // An item more than 32 pixels beyond the 360-pixel band above the camera position
                // ends the scan, because with ordered items every later one lies further up. For
                // example, with camera Y at 1000, the scan stops at the first item with Y below
                // 608.
                if (ListOfItems[i].Position.Y < (currentCamera.Position.Y - 360) - 32)
                {
                    itemOnScreen = false;
                    return;
                }

                if (itemOnScreen)
                {
                    // Collected items keep counting down their score display timer until it
                    // reaches zero or below.
                    if (!ListOfItems[i].Active && ListOfItems[i].ScoreDisplayTimer > 0)
                        ListOfItems[i].ScoreDisplayTimer -= Program.ElapsedTime;
                }

                // An item more than 360 pixels below the camera position has been passed, so later
                // frames start from it. For example, camera Y 1000 and item Y 1400 moves the start
                // index to that item.
                if (ListOfItems[i].Position.Y > (currentCamera.Position.Y + 360))
                    LastInactiveItem = i;

                Program.ItemLoopCount++;
            }
        }

        /// <summary>
        /// For each living ship, tests item rectangles from LastInactiveItem until one lies more
        /// than 512 pixels past the band above the camera, a wider lookahead than the 32 used in
        /// Update.
        /// </summary>
        public void CheckForCollissions(Ships currentShips, Camera currentCamera, SoundBank soundBank, GameState.GameMode currentGameMode)
        {
            Rectangle tempRect;
            bool itemOnScreen = true;

            foreach (Ship ship in currentShips.CurrentShips)
            {
                if (ship.CurrentStatus == Ship.Status.Alive)
                {
                    tempRect = ship.CollissionRectangle;
                    for (int i = LastInactiveItem; i < ListOfItems.Count(); i++)
                    {
                        if (ListOfItems[i].Position.Y < (currentCamera.Position.Y - 360) - 512)
                        {
                            itemOnScreen = false;
                            break;
                        }

                        if (itemOnScreen)
                        {
                            if (ListOfItems[i].Active)
                            {
                                if (ListOfItems[i].CollissionRectangle.Intersects(tempRect))
                                {
                                    ListOfItems[i].Collected(ship, soundBank, currentGameMode);
                                    // Only yellow and red coins add to the ship's coin count, and
                                    // only after the item's own Collected handling has run.
                                    if (ListOfItems[i].CurrentItemType == ItemType.YellowCoin ||
                                        ListOfItems[i].CurrentItemType == ItemType.RedCoin)
                                        ship.Coins++;
                                }
                            }
                        }
                    }
                    // Reset so the next ship scans from LastInactiveItem again.
                    itemOnScreen = true;
                }
            }
        }

        public void UpdateAnimationAndParticles(Level currentLevel, Camera currentCamera)
        {
            // update background textures
            if (backgroundTimer > 0)
            {
                // The timer counts down by frame time; once it is at or below zero, it resets and
                // advances the frame, so each frame lasts its period plus up to one game frame. At
                // 0.05 s per step the four background frames cycle in about 0.2 s, and the coins
                // at 0.15 s take about 0.6 s.
                backgroundTimer -= Program.ElapsedTime;
            }
            else
            {
                backgroundTimer = TIME_PER_BACKGROUND_FRAME;                
                backgroundFrame++;
                if (backgroundFrame > 3)
                {
                    backgroundFrame = 0;
                }
            }

            // update coin texture
            if (animationTimer > 0)
            {
                animationTimer -= Program.ElapsedTime;
            }
            else
            {
                animationTimer = COIN_ANIMATION_TIME;
                currentTexture++;
                if (currentTexture > 3)
                {
                    currentTexture = 0;
                }
            }

            for (int i = LastInactiveItem; i < ListOfItems.Count(); i++)
            {
                if (ListOfItems[i].Position.Y < (currentCamera.Position.Y - 360) - 512)
                    return;
                
                // if not a coin, update sprite animation here
                if (!ListOfItems[i].IsCoin)
                {
                    if (ListOfItems[i].AnimationTimer > 0)
                    {
                        ListOfItems[i].AnimationTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        // Non-coin items run their own timer and wrap CurrentTexture at
                        // MaxTextures; with 3 textures it goes 0, 1, 2, 0.
                        ListOfItems[i].AnimationTimer = ListOfItems[i].AnimationTime;
                        ListOfItems[i].CurrentTexture += 1;
                        if (ListOfItems[i].CurrentTexture > ListOfItems[i].MaxTextures - 1)
                            ListOfItems[i].CurrentTexture = 0;
                    }
                }
                // Particles are updated for every item in range, coins included.
                ListOfItems[i].UpdateParticles(currentLevel);
            }
        }

        public void Draw(SpriteBatch spriteBatch, bool isEditor, Camera currentCamera)
        {
            for (int i = LastInactiveItem; i < ListOfItems.Count(); i++)
            {
                // In the editor the cutoff is ignored, so every item from LastInactiveItem onward
                // is drawn.
                if (ListOfItems[i].Position.Y < (currentCamera.Position.Y - 360) - 512 && !isEditor)
                    return;

                if (ListOfItems[i].IsCoin)
                {
                    ListOfItems[i].DrawCoin(spriteBatch, isEditor, currentTexture);
                    }
                else
                {
                    // The 64x64 background is offset 16 pixels up and left of the item position
                    // and drawn before the item, so it sits underneath.
                    if (ListOfItems[i].Active)
                        spriteBatch.Draw(backgroundTextures[backgroundFrame], new Rectangle(Convert.ToInt32(ListOfItems[i].Position.X - 16),
                                                                                            Convert.ToInt32(ListOfItems[i].Position.Y - 16), 64, 64), Color.White);
                    ListOfItems[i].Draw(spriteBatch, isEditor);
                }
            }
        }

        /// <summary>
        /// Resets every item and rewinds the start index, so the next run scans from the first
        /// item.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < ListOfItems.Count(); i++)
            {
                ListOfItems[i].Reset();
            }
            LastInactiveItem = 0;
        }

        public void SortItems()
        {
            // Uses the Item type's own comparison; the scan loops depend on the resulting order.
            ListOfItems.Sort();
        }

    }
}
