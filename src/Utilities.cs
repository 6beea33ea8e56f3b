#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System;
#endregion

namespace HyperShip
{
    /// <summary>
    /// This class contains all static methods that could be used anywhere.  It contains
    /// things like math methods, collision methods, etc.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Centers a string in the viewport at a specific Y location.
        /// </summary>
        public static void DrawCentered(SpriteFont spriteFont, string myText, int yPosition, Microsoft.Xna.Framework.Color drawColor, SpriteBatch spriteBatch)
        {
            // Centering always uses a fixed 1280-pixel width, not the actual viewport. A
            // 200-pixel-wide string lands at X = 640 - 100 = 540.
            int screenWidth = 1280;

            Vector2 textWidth = spriteFont.MeasureString(myText);

            //The magic numbers (2) are the shadow text.
            int textX = screenWidth / 2 - (int)textWidth.X / 2;

            // The black copy is drawn first, 2 pixels down and right, so the coloured text covers
            // it. Swapping the two calls would put the shadow on top.
            spriteBatch.DrawString(spriteFont, myText, new Vector2(textX + 2, yPosition + 2), Microsoft.Xna.Framework.Color.Black);
            spriteBatch.DrawString(spriteFont, myText, new Vector2(textX, yPosition), drawColor);
        }

        /// <summary>
        /// Checks to see if a pixel has a color of greater than 20 in an interesction on each texture.
        /// </summary>
        public static bool CheckPerPixel(Texture2D texture1, Texture2D texture2, Vector2 position1, Vector2 position2)
        {
            // Both textures are read back in full on every call. The scan returns true as soon as
            // one overlapping pixel is solid in both.
            bool collision = false;

            uint[] texture1Data = new uint[texture1.Width * texture1.Height];
            uint[] texture2Data = new uint[texture2.Width * texture2.Height];

            // Positions are rounded to whole pixels. Each rectangle is the texture's own size,
            // with its upper-left corner at the given position.
            Rectangle rectangle1 = new Rectangle(Convert.ToInt32(position1.X), Convert.ToInt32(position1.Y), texture1.Width, texture1.Height);
            Rectangle rectangle2 = new Rectangle(Convert.ToInt32(position2.X), Convert.ToInt32(position2.Y), texture2.Width, texture2.Height);

            texture1.GetData<uint>(texture1Data);
            texture2.GetData<uint>(texture2Data);

            //find intersecting rectangle
            int top = Math.Max(rectangle1.Top, rectangle2.Top);
            // When the rectangles do not overlap, bottom <= top or right <= left, so the loops
            // never run and the result stays false.
            int bottom = Math.Min(rectangle1.Bottom, rectangle2.Bottom);
            int left = Math.Max(rectangle1.Left, rectangle2.Left);
            int right = Math.Min(rectangle1.Right, rectangle2.Right);

            //check every pixel within intersecting rectangle of both textures
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    //get color fo texture 1 and texture 2
                    //put (uint) alpha value here...
                    bool pixel1 = (((texture1Data[(x - rectangle1.Left) + (y - rectangle1.Top) * rectangle1.Width] & 0xFF000000) >> 24) > 20);
                    bool pixel2 = (((texture2Data[(x - rectangle2.Left) + (y - rectangle2.Top) * rectangle2.Width] & 0xFF000000) >> 24) > 20);

                    //if both colors are not transparent(the alpha is high enough)
                    if (pixel1 && pixel2)
                    {
                        collision = true;
                        break;
                    }
                }

                // The inner break only leaves the column loop; this check ends the row loop as
                // well.
                if (collision == true)
                {
                    break;
                }
            }

            return collision;
        }

        /// <summary>
        /// Checks to see if an enlemy (bullet) hits an object (ship) from the bottom up. (Shield)
        /// </summary>
        public static bool CheckPerPixelBottomUp(Texture2D texture1, Texture2D texture2, Vector2 position1, Vector2 position2, int startPosition)
        {
            bool collision = false;

            uint[] texture1Data = new uint[texture1.Width * texture1.Height];
            uint[] texture2Data = new uint[texture2.Width * texture2.Height];

            Rectangle rectangle1 = new Rectangle(Convert.ToInt32(position1.X), Convert.ToInt32(position1.Y), texture1.Width, texture1.Height);
            Rectangle rectangle2 = new Rectangle(Convert.ToInt32(position2.X), Convert.ToInt32(position2.Y), texture2.Width, texture2.Height);

            texture1.GetData<uint>(texture1Data);
            texture2.GetData<uint>(texture2Data);

            //find intersecting rectangle
            int top = Math.Max(rectangle1.Top, rectangle2.Top);
            int bottom = Math.Min(rectangle1.Bottom, rectangle2.Bottom);
            int left = Math.Max(rectangle1.Left, rectangle2.Left);
            int right = Math.Min(rectangle1.Right, rectangle2.Right);

            //check every pixel within intersecting rectangle of both textures
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    //get color fo texture 1 and texture 2
                    //put (uint) alpha value here...
                    bool pixel1 = (((texture1Data[(x - rectangle1.Left) + (y - rectangle1.Top) * rectangle1.Width] & 0xFF000000) >> 24) > 20);
                    bool pixel2 = (((texture2Data[(x - rectangle2.Left) + (y - rectangle2.Top) * rectangle2.Width] & 0xFF000000) >> 24) > 20);

                    //if both colors are not transparent(the alpha is high enough)
                    if (pixel1 && pixel2)
                    {
                        collision = true;
                        break;
                    }
                }

                if (collision == true)
                {
                    break;
                }
            }

            return collision;
        }

        /// <summary>
        /// Draws a string with a black shadow beneath it.
        /// </summary>
        public static void DrawFontWithShadow(SpriteFont spriteFont, string myText, Vector2 position, Microsoft.Xna.Framework.Color drawColor, SpriteBatch spriteBatch)
        {
            // The shadow goes first, 2 pixels down and right, so the text is drawn over it.
            spriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), Microsoft.Xna.Framework.Color.Black);
            spriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }

        /// <summary>
        /// Draws a string with a shadow of the given color beneath it.
        /// </summary>
        public static void DrawFontWithShadow(SpriteFont spriteFont, string myText, Vector2 position, Microsoft.Xna.Framework.Color drawColor, SpriteBatch spriteBatch, Microsoft.Xna.Framework.Color shadowColor)
        {
            spriteBatch.DrawString(spriteFont, myText, new Vector2(position.X + 2, position.Y + 2), shadowColor);
            spriteBatch.DrawString(spriteFont, myText, position, drawColor);
        }

        /// <summary>
        /// Checks to see if the player is signed in to live and may purchase content.
        /// </summary>
        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // The collection yields null when no profile is signed in on that controller, so the
            // null check must come before any member is read.
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
            {
                return false;
            }
            // A profile that is not on Live returns false before its privileges are read.
            if (!gamer.IsSignedInToLive)
            {
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Only the exact, case-sensitive string "left" selects the left stick; any other value
        /// reads the right stick. The left stick is reshaped by CircleToSquare with roundness 3.
        /// The right stick is cubed per axis with its sign kept, so 0.5 gives 0.125 and -0.5 gives
        /// -0.125.
        /// </summary>
        public static float GetPowerCurveX(GamePadState thisGamePadState, string thumbpad)
        {
            if (thumbpad == "left")
            {
                Vector2 curve = CircleToSquare(thisGamePadState.ThumbSticks.Left, 3);

                return curve.X;
            }

            float x = thisGamePadState.ThumbSticks.Right.X;

            return (float)Math.Pow(Math.Abs(x), 3) * Math.Sign(x);
        }

        public static float GetPowerCurveY(GamePadState thisGamePadState, string thumbpad)
        {
            if (thumbpad == "left")
            {
                Vector2 curve = CircleToSquare(thisGamePadState.ThumbSticks.Left, 3);

                return curve.Y;
            }

            float y = thisGamePadState.ThumbSticks.Right.Y;

            return (float)Math.Pow(Math.Abs(y), 3) * Math.Sign(y);
        }

        /// <summary>
        /// Removes duplicate blocks from a list of blocks.
        /// </summary>
        public static List<Block> RemoveDuplicateBlocks(List<Block> inputList)
        {
            // Keeps the first of each equal group in input order and leaves the input list
            // untouched. An empty list gives an empty list. Each block is compared with every
            // block kept so far, so time grows with the square of the count.
            List<Block> outputList = new List<Block>();
            foreach (Block block in inputList)
            {
                bool duplicate = false;
                foreach (Block group in outputList)
                {
                    if (BlocksEqual(block, group))
                    {
                        duplicate = true;
                        break;
                    }
                }
                if (!duplicate)
                {
                    outputList.Add(block);
                }
            }

            return outputList;
        }

        /// <summary>
        /// Checks to see if two blocks are equal.
        /// </summary>
        public static bool BlocksEqual(Block block1, Block block2)
        {
            // Equality means the same block type and exactly the same position; every other field
            // is ignored.
            if (block1.CurrentBlockType == block2.CurrentBlockType && block1.Position == block2.Position)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes duplicate items from a list of items.
        /// </summary>
        public static List<Item> RemoveDuplicateItems(List<Item> inputList)
        {
            // Same rules as RemoveDuplicateBlocks: the first occurrence is kept, order is
            // preserved and the input is untouched.
            List<Item> outputList = new List<Item>();
            foreach (Item item in inputList)
            {
                bool duplicate = false;
                foreach (Item group in outputList)
                {
                    if (ItemsEqual(item, group))
                    {
                        duplicate = true;
                        break;
                    }
                }
                if (!duplicate)
                {
                    outputList.Add(item);
                }
            }

            return outputList;
        }

        /// <summary>
        /// Checks to see if two items are equal.
        /// </summary>
        public static bool ItemsEqual(Item item1, Item item2)
        {
            // Equality means the same item type and exactly the same position; every other field
            // is ignored.
            if (item1.CurrentItemType == item2.CurrentItemType && item1.Position == item2.Position)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Calculate the position on a square from a position on a unit circle.
        /// </summary>
        /// <param name="point">Position on circle, where each dimension is in the range [-1, 1].</param>
        /// <param name="innerRoundness">Is inside circle rounded, or is it a star? Usual input is 2, higher for more star-like.</param>
        public static Vector2 CircleToSquare(Vector2 point, double innerRoundness)
        {
            // Atan2 gives -π to π, and adding π moves it to 0 to 2π, which is the direction of the
            // opposite point. The signs in the branches below make up for this, so every scale
            // factor is positive and equals 1 over the larger of |cos| and |sin|.
            double angle = Math.Atan2(point.Y, point.X) + MathHelper.Pi;

            Vector2 squarePoint;
            // Example: (0.707, 0.707) has angle 5π/4 here and takes the third branch with cos =
            // -0.707. It is scaled by 1.414 to (1, 1). The zero vector gets angle π and stays
            // zero. Every real angle matches a branch, so only a NaN component reaches the throw.
            if (angle <= MathHelper.Pi / 4.0 || angle > 7.0 / 4.0 * MathHelper.Pi)
                squarePoint = point * (float)(1.0 / Math.Cos(angle));
            else if (angle > MathHelper.Pi / 4.0 && angle <= 3.0 / 4.0 * MathHelper.Pi)
                squarePoint = point * (float)(1.0 / Math.Sin(angle));
            else if (angle > 3.0 / 4.0 * MathHelper.Pi && angle <= 5.0 / 4.0 * MathHelper.Pi)
                squarePoint = point * (float)(-1.0 / Math.Cos(angle));
            else if (angle > 5.0 / 4.0 * MathHelper.Pi && angle <= 7.0 / 4.0 * MathHelper.Pi)
                squarePoint = point * (float)(-1.0 / Math.Sin(angle));
            else
                throw new InvalidOperationException("Invalid angle...?");

            // Roundness 0 returns the pure square mapping. Otherwise the blend weight is the input
            // length raised to innerRoundness: length 0.5 with roundness 3 gives 0.125. Small
            // tilts therefore stay near the circle input and full tilt reaches the square. A
            // length above 1 gives a weight above 1 and extrapolates past the square point.
            if (innerRoundness == 0)
                return squarePoint;
            else
            {
                float l = point.Length();
                float g = (float)Math.Pow(l, innerRoundness);
                return Vector2.Lerp(point, squarePoint, g);
            }
        }
    }
}
