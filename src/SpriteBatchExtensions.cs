using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace HyperShip
{
    public static class SpriteBatchExtensions
    {
        /// <summary>
        /// Draws the number's decimal digits as DrawString would draw its text.
        /// </summary>
        public static void DrawInt32(this SpriteBatch spriteBatch, SpriteFont spriteFont, int value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(spriteFont, value.ToString(CultureInfo.InvariantCulture), position, color);
        }
    }
}
