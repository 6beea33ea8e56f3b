/*
 * Draws a three-layer scrolling starfield over a background picture, with a slowly cycling colour
 * tint and random twinkles. The constructor scatters 100 stars (25 bottom, 25 middle, 50 top) over
 * a band from -200 to 850 in Y. Update moves each layer at its own fraction of Program.LevelSpeed
 * and wraps stars that pass the bottom, UpdateStarFading moves the tint, and Draw paints the
 * background, tint, stars and twinkle covers in that order. All timing comes from
 * Program.ElapsedTime, and fun mode makes the tint faster and stronger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace HyperShip
{
    public class Stars
    {
        System.Random random;

        Vector2 topSpeed;
        Vector2 middleSpeed;
        Vector2 bottomSpeed;
        Texture2D black;
        Texture2D white;
        Texture2D starCover;
        int twinkleStar1;
        int twinkleStar2;
        int twinkleStar3;
        int twinkleStar4;
        int twinkleStar5;
        float twinkleTimer;
        Color twinkleColor;
        Texture2D starBackground;
        Rectangle starBackgroundRectangle;
        Color overlayColor;
        ColorOverlayType colorOverlayType;
        float red;
        float blue;
        float green;
        float MAX_POSITION = 850;
        float MIN_POSITION = -200;
        int TOP_LEVEL_STARS = 50;
        int MIDDLE_LEVEL_STARS = 25;
        int BOTTOM_LEVEL_STARS = 25;
        /// <summary>
        /// Stars are placed with X from 128 up to 1151, because Random.Next excludes its upper
        /// bound.
        /// </summary>
        int LEFT_BORDER = 128;
        int RIGHT_BORDER = 1152;
        float TWINKLE_TIME = 0.05f;
        float FADE_SPEED = 0.15f;
        float FADE_SPEED_FUN_MODE = 1.0f;
        float FADE_TRANSPARENCY = 0.05f;
        /// <summary>
        /// The overlay colour is multiplied by 0.05 normally and by 0.5 in fun mode, so fun mode
        /// shows the tint ten times stronger.
        /// </summary>
        float FADE_TRANSPARENCY_FUN_MODE = 0.5f;

        public bool MaxSpeed;
        public bool EnableFunMode;

        public List<Star> ListOfStars;
        
        public Stars(ContentManager content)
        {
            EnableFunMode = false;
            ListOfStars = new List<Star>();
            random = new System.Random();
            MaxSpeed = false;
            random = new System.Random();
            black = content.Load<Texture2D>(@"Debug\Black");
            white = content.Load<Texture2D>(@"Debug\White");
            starCover = content.Load<Texture2D>(@"Background\StarCover");
            starBackground = content.Load<Texture2D>(@"Background\StarBackground");
            overlayColor = new Color(0f, 1f, 0f) * FADE_TRANSPARENCY;
            starBackgroundRectangle = new Rectangle(0, 0, 1280, 720);
            twinkleTimer = TWINKLE_TIME;
            twinkleColor = new Color(1f, 1f, 1f) * 0.5f;
            colorOverlayType = ColorOverlayType.Red;

            for (int i = 0; i < BOTTOM_LEVEL_STARS; i++)
            {
                // Random.Next excludes its upper bound, so this always yields 1; below, the middle
                // layer always gets 3 and the top layer 5 or 6.
                int type = random.Next(1,2);
                Star star = new Star(content,(Star.StarType)type,Star.StarLayer.Bottom);
                star.Position = new Vector2(random.Next(LEFT_BORDER,RIGHT_BORDER),random.Next(-200,850));
                    
                ListOfStars.Add(star);
            }

            for (int i = 0; i < MIDDLE_LEVEL_STARS; i++)
            {
                int type = random.Next(3, 4);
                Star star = new Star(content, (Star.StarType)type, Star.StarLayer.Middle);
                star.Position = new Vector2(random.Next(LEFT_BORDER,RIGHT_BORDER), random.Next(-200, 850));

                ListOfStars.Add(star);
            }

            for (int i = 0; i < TOP_LEVEL_STARS; i++)
            {
                int type = random.Next(5, 7);
                Star star = new Star(content, (Star.StarType)type, Star.StarLayer.Top);
                star.Position = new Vector2(random.Next(LEFT_BORDER,RIGHT_BORDER), random.Next(-200,850));
                

                ListOfStars.Add(star);
            }

           
        }

        /// <summary>
        /// Flips fun mode, plays the matching cue and sets the overlay to green at the new strength
        /// at once; the next UpdateStarFading call replaces it with the current cycle colour.
        /// </summary>
        public void ToggleFunMode(SoundBank soundBank)
        {
            if (EnableFunMode)
            {
                soundBank.PlayCue("MenuBack");
                overlayColor = new Color(0f, 1f, 0f) * FADE_TRANSPARENCY;
                EnableFunMode = false;
            }
            else
            {
                soundBank.PlayCue("FunSloth");
                overlayColor = new Color(0f, 1f, 0f) * FADE_TRANSPARENCY_FUN_MODE;
                EnableFunMode = true;

            }
          
        }

        /// <summary>
        /// Moves the tint one step around red, blue, green and back to red. In each phase one
        /// channel falls and the next rises by ElapsedTime times the fade speed, and when the
        /// rising channel passes 1 the pair is snapped to 0 and 1 and the phase advances. At 0.15 a
        /// phase takes about 6.7 units of elapsed time; in fun mode at 1.0 it takes about 1.
        /// </summary>
        public void UpdateStarFading()
        {
            switch (colorOverlayType)
            {

                // All channels start at 0, so the first red phase drives red below zero until the
                // snap sets it back to 0.
                case ColorOverlayType.Red:
                    if (EnableFunMode)
                    {
                        red -= (Program.ElapsedTime * FADE_SPEED_FUN_MODE);
                        blue += (Program.ElapsedTime * FADE_SPEED_FUN_MODE);
                    }
                    else
                    {
                        red -= (Program.ElapsedTime * FADE_SPEED);
                        blue += (Program.ElapsedTime * FADE_SPEED);
                    }

                    if (blue > 1.0f)
                    {

                        red = 0;
                        blue = 1;
                        colorOverlayType = ColorOverlayType.Blue;
                    }
                    break;

                case ColorOverlayType.Blue:

                    if (EnableFunMode)
                    {
                        blue -= (Program.ElapsedTime * FADE_SPEED_FUN_MODE);
                        green += (Program.ElapsedTime * FADE_SPEED_FUN_MODE);
                    }
                    else
                    {
                        blue -= (Program.ElapsedTime * FADE_SPEED);
                        green += (Program.ElapsedTime * FADE_SPEED);
                    }
                    if (green > 1.0f)
                    {
                        green = 1;
                        blue = 0;
                        colorOverlayType = ColorOverlayType.Green;
                    }

                    break;

                case ColorOverlayType.Green:
                    if (EnableFunMode)
                    {
                        green -= (Program.ElapsedTime * FADE_SPEED_FUN_MODE);
                        red += (Program.ElapsedTime * FADE_SPEED_FUN_MODE);

                    }
                    else
                    {
                        green -= (Program.ElapsedTime * FADE_SPEED);
                        red += (Program.ElapsedTime * FADE_SPEED);
                    }
                    if (red > 1.0f)
                    {

                        green = 0;
                        red = 1;
                        colorOverlayType = ColorOverlayType.Red;
                    }

                    break;

            }


            // Rebuilt on every call, so the tint strength follows a fun-mode switch made since the
            // last call.
            if (EnableFunMode)
            {
                overlayColor = new Color(red, green, blue) * FADE_TRANSPARENCY_FUN_MODE;
            }
            else
            {
                overlayColor = new Color(red, green, blue) * FADE_TRANSPARENCY;
            }
        }

        /// <summary>
        /// With LevelSpeed 400 and ElapsedTime 0.016, top stars move 3.2, middle stars 1.6 and
        /// bottom stars 0.8 per call, which gives the layers their depth.
        /// </summary>
        public void Update(bool isMaxSpeed)
        {
            MaxSpeed = isMaxSpeed;

            topSpeed = new Vector2(0f,Program.LevelSpeed / 2f * Program.ElapsedTime);
            middleSpeed = new Vector2(0f,Program.LevelSpeed / 4f * Program.ElapsedTime);
            bottomSpeed = new Vector2(0f,Program.LevelSpeed / 8f * Program.ElapsedTime);

            for (int i = 0; i < ListOfStars.Count(); i++)
            {

                switch (ListOfStars[i].CurrentStarLayer)
                {

                    case Star.StarLayer.Top:
                        ListOfStars[i].Position += topSpeed;
                        break;

                    case Star.StarLayer.Middle:
                        
                         ListOfStars[i].Position += middleSpeed;
                        
                        break;

                    case Star.StarLayer.Bottom:
                        ListOfStars[i].Position += bottomSpeed;
                        break;
                }

                // A star past 850 goes to -200 with its X kept, and any overshoot is dropped.
                if (ListOfStars[i].Position.Y > MAX_POSITION)
                {
                    ListOfStars[i].Position = new Vector2(ListOfStars[i].Position.X,MIN_POSITION);
                }

            }

        }
 
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(starBackground,starBackgroundRectangle,Color.White);
            // The full-screen white texture tinted by overlayColor lays the fading colour over the
            // background before the stars are drawn.
            spriteBatch.Draw(white, new Rectangle(0, 0, 1280, 720), overlayColor);
            // The twinkle countdown runs in Draw, so twinkles change only while Draw is being
            // called. Every 0.05 five star indices are picked from 1 to 98, so indices 0 and 99
            // never twinkle after that; until the first pick all five are 0, so star 0 is covered.
            twinkleTimer -= Program.ElapsedTime;
            if (twinkleTimer < 0)
            {
                twinkleTimer = TWINKLE_TIME;
                twinkleStar1 = random.Next(1, 99);
                twinkleStar2 = random.Next(1, 99);
                twinkleStar3 = random.Next(1, 99);
                twinkleStar4 = random.Next(1, 99);
                twinkleStar5 = random.Next(1, 99);
            }

            for (int i = 0; i < ListOfStars.Count(); i++)
            {
                ListOfStars[i].Draw(spriteBatch, MaxSpeed);
            }

            // Each chosen star gets a half-transparent cover over its drawn rectangle, and a
            // repeated index is covered twice. These indices require ListOfStars to hold at least
            // 99 stars.
            spriteBatch.Draw(starCover, ListOfStars[twinkleStar1].DrawRectangle(MaxSpeed), twinkleColor);
           spriteBatch.Draw(starCover, ListOfStars[twinkleStar2].DrawRectangle(MaxSpeed), twinkleColor);
            spriteBatch.Draw(starCover, ListOfStars[twinkleStar3].DrawRectangle(MaxSpeed), twinkleColor);
            spriteBatch.Draw(starCover, ListOfStars[twinkleStar4].DrawRectangle(MaxSpeed), twinkleColor);
            spriteBatch.Draw(starCover, ListOfStars[twinkleStar5].DrawRectangle(MaxSpeed), twinkleColor);
        }
    }
}
