using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace HyperShip
{
    /// <summary>
    /// Stars are background decoration; Level.Update overwrites Speed, so the constructor value
    /// only applies until the first level update.
    /// </summary>
    public class Star   //The Star Object represents a single start and allows us to move and draw it accordingly
    {
        #region Types
        public enum StarLayer         //This enum represents the three layers that the star can belong to: Top, Middle, and Bottom
        {
            Top=0,
            Middle=1,
            Bottom=2
        }

        public enum StarType            //This enum represents the different types of stars
        {                               //This allows us to set the texture for each start
            Star1=1,
            Star2=2,
            Star3=3,
            Star4=4,
            Star5=5,
            Star6=6,
            Star7=7
        }
        #endregion

        #region Default Fields
        private Vector2 direction;
        #endregion
        #region Private Fields
        private Color drawColor;
        private StarType currentStarType;
        private Texture2D texture;
        #endregion
        #region Public Fields
        public Vector2 Position;
        public StarLayer CurrentStarLayer;
        public Vector2 Speed;               //This is the normal speed of a star
        public int Width,Height;
        #endregion

        //Method: DrawRectangle()
        //Pre: Star object defined
        //Post: DrawRectangle returned
        //Desc: This is an accessor method that allows us to get the draw rectangle (bounds) of a Star.
        //      getting the bounds of an object allows us to easily compare between objects for collisions
        public Rectangle DrawRectangle(bool maxSpeed)
        {
            // At max speed the bounds grow 3 pixels upward, matching the stretched sprite drawn in
            // Draw.
            if (maxSpeed)
            {
                return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y - 3f), this.Width, this.Height + 3);
            }
            else
            {
                return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), this.Width, this.Height);
            }
        }

        //Method: Star()
        //Pre: ContentManager,StarType,StarLayer defined
        //Post: Star instantiated
        //Desc: Constructor method for the Star object
        public Star(ContentManager content, StarType initialStarType, StarLayer initialStarLayer)
        {
            direction = new Vector2(0, 1);
            Speed = new Vector2(0, 50f);
            currentStarType = initialStarType;
            drawColor = Color.White;
            CurrentStarLayer = initialStarLayer;
            // Texture is left null for a value outside the enum, and the Width read after the
            // switch would then throw.
            switch (initialStarType)                //We just load in the proper star sprite
            {
                case StarType.Star1:
                    texture = content.Load<Texture2D>(@"Background\Star1");
                    break;
                case StarType.Star2:
                    texture = content.Load<Texture2D>(@"Background\Star2");
                    break;
                case StarType.Star3:
                    texture = content.Load<Texture2D>(@"Background\Star3");
                    break;
                case StarType.Star4:
                    texture = content.Load<Texture2D>(@"Background\Star4");
                    break;
                case StarType.Star5:
                    texture = content.Load<Texture2D>(@"Background\Star5");
                    break;
                case StarType.Star6:
                    texture = content.Load<Texture2D>(@"Background\Star6");
                    break;
                case StarType.Star7:
                    texture = content.Load<Texture2D>(@"Background\Star7");
                    break;
            }
            Width = texture.Width;
            Height = texture.Height;
        }

        //Method: Draw()
        //Pre: Star and SpriteBatch defined
        //Post: Star drawn according to its state
        //Desc: Draws the star, stretched vertically when at max speed
        public void Draw(SpriteBatch spriteBatch,bool MaxSpeed)
        {
            if (MaxSpeed)   //This allows us to draw the star longer vertically to give the illusion of speed
            {
                // Must stay the same as DrawRectangle(true) so the bounds match the stretched
                // image.
                spriteBatch.Draw(texture, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y - 3f), this.Width, this.Height + 3), drawColor);
            }
            else
            {
                spriteBatch.Draw(texture, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), this.Width, this.Height), drawColor);
            }
        }
    }
}
