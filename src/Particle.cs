#region Using Statements
using System;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion //using

namespace HyperShip
{
    /// <summary>
    /// Particle class
    /// </summary>
    public class Particle
    {
        #region Enums
        /// <summary>
        /// Enum value to control which type of particle is used
        /// </summary>
        public enum ParticleType 
        { 
            /// <summary>
            /// Values start at 1, so a default-initialised ParticleType (0) matches no case in the
            /// constructor switch and leaves speed, timer and size at zero.
            /// </summary>
            Orange = 1,
            RedLaser = 2,
            SmallAsteroid = 3,
            BlueLaser = 4,
            GreenLaser = 5,
            YellowLaser = 6,
            LargeAsteroid = 7,
            GreenSand = 8,
            Engine = 9,
            Gray = 10,
            Blue = 11,
            Green = 12,
            Red = 13,
            Yellow = 14,
            Purple = 15,
            White = 16,
            Skull1 = 17,
            ElnoRiaIntro = 18,
            PurpleLaser = 19,
        };
        #endregion //enums

        #region Variables
        /// <summary>
        /// Position, Direction and Speed are set per type by the constructor, except Position,
        /// which is left for the caller to place.
        /// </summary>
        public Vector2 Position;
        public Vector2 Direction;
        public Vector2 Speed;

        /// <summary>
        /// Base spread set per type; the four numbered spread fields below are derived from these
        /// at the end of the constructor.
        /// </summary>
        public int SpreadXDistance;
        public int SpreadYDistance;
        public int SpreadXDistance1;
        public int SpreadXDistance2;
        public int SpreadYDistance1;
        public int SpreadYDistance2;

        /// <summary>
        /// Chosen once at construction and drives every property set in the constructor switch.
        /// </summary>
        public ParticleType currentParticleType;
        public float MaxAlphaAmount;
        public int Width;
        public int Height;

        public bool Active;

        /// <summary>
        /// Per-type lifetime in seconds, for example 0.75 for Orange and 3.0 for Skull1;
        /// ParticleTimer is not set here.
        /// </summary>
        public float ParticleTimerStartValue;
        public float ParticleTimer;

        /// <summary>
        /// Only the Engine type turns this on; every other type keeps the false set before the
        /// switch.
        /// </summary>
        public bool UseIndividualParticleTimer;

        /// <summary>
        /// Set only for Engine particles, to a value from 2 to 9 because Random.Next excludes the
        /// upper bound; other types keep 0.
        /// </summary>
        public int RandomSpreadDistance;
        #endregion //variables

        /// <summary>
        /// Main particle constructor
        /// </summary>
        /// <param name="initialParticleType">Sets the type we want to use</param>
        /// <param name="contentManager">Contentmanager</param>
        /// <param name="newRandom">Random var</param>
        /// <param name="width">Width of the sprite</param>
        /// <param name="height">Height of the sprite</param>
        public Particle(ParticleType initialParticleType, ContentManager contentManager, Random newRandom, int width, int height)
        {
            //Determine the type of particle to use
            currentParticleType = initialParticleType;

            //Set the spread distance to 0 before
            SpreadXDistance = 0;
            // Reset before the switch so a type with no case keeps a spread of 0 instead of a
            // leftover value.
            SpreadYDistance = 0;

            //Set the particle to inactive
            Active = false;

            //Don't use an individual particle timer for the inital count
            UseIndividualParticleTimer = false;
            
            //Based on the type of sprite we want to display
            //we need to adjust the properties accordingly
            switch (currentParticleType)
            {
                //Standard explosion with orange spinner
                case ParticleType.Orange:
                    // Large explosion: sprite drawn at four times the passed size, 15 pixels of
                    // spread, lasting 0.75 seconds.
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for destroyed enemy ships
                case ParticleType.RedLaser:
                    // Laser debris is smaller and shorter lived than explosions: twice the size,
                    // 0.25 seconds, spread 3 by 4.
                    Speed = new Vector2(450.0f, 450.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.25f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for destroyed enemy ships
                case ParticleType.BlueLaser:
                    Speed = new Vector2(450.0f, 450.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.25f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for destroyed enemy ships
                case ParticleType.GreenLaser:
                    Speed = new Vector2(450.0f, 450.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.25f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for destroyed enemy ships
                case ParticleType.YellowLaser:
                    Speed = new Vector2(450.0f, 450.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.25f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for destroyed enemy ships
                case ParticleType.PurpleLaser:
                    Speed = new Vector2(450.0f, 450.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.25f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for the destruction of a small asteroid
                case ParticleType.SmallAsteroid:
                    // Same as Orange except the spread widens from 15 to 20.
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 20;
                    SpreadYDistance = 20;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of a large asteroid
                case ParticleType.LargeAsteroid:
                    // Bigger, faster and longer lived than the small asteroid: 6x size, 150
                    // spread, 2 seconds.
                    Speed = new Vector2(850.0f, 850.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 2.0f;
                    SpreadXDistance = 150;
                    SpreadYDistance = 150;
                    Width = width * 6;
                    Height = height * 6;
                    break;
                //Release particles for the Green Sand Enemy
                case ParticleType.GreenSand:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.5f;
                    SpreadXDistance = 3;
                    SpreadYDistance = 4;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the Engine of the players ship
                case ParticleType.Engine:
                    // Engine particles do not move on their own and keep the passed width and
                    // height unscaled.
                    Speed = new Vector2(0.0f, 0.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.1f;
                    SpreadXDistance = 0;
                    SpreadYDistance = 0;
                    UseIndividualParticleTimer = true;
                    // Drawn once per particle, so each engine particle keeps its own random spread
                    // for its lifetime.
                    RandomSpreadDistance = newRandom.Next(2, 10);
                    Width = width;
                    Height = height;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Gray:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Blue:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Green:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    // Unlike the other colour explosions, Green is only twice the passed size
                    // instead of four times.
                    Width = width * 2;
                    Height = height * 2;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Red:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Yellow:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.Purple:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the destruction of an incendium enemy
                case ParticleType.White:
                    Speed = new Vector2(650.0f, 650.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 0.75f;
                    SpreadXDistance = 15;
                    SpreadYDistance = 15;
                    Width = width * 4;
                    Height = height * 4;
                    break;
                //Release particles for the skull 1 enemy
                case ParticleType.Skull1:
                    // The largest effect in this class: 8x size, 250 spread and a 3 second
                    // lifetime.
                    Speed = new Vector2(750.0f, 750.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 3.0f;
                    SpreadXDistance = 250;
                    SpreadYDistance = 250;
                    Width = width * 8;
                    Height = height * 8;
                    break;
                //Release particles for the elnoria intro in the 'Made By' segment
                case ParticleType.ElnoRiaIntro:
                    Speed = new Vector2(850.0f, 850.0f);
                    Direction = new Vector2(0.0f, 0.0f);
                    ParticleTimerStartValue = 2.0f;
                    SpreadXDistance = 150;
                    SpreadYDistance = 150;
                    Width = width * 2;
                    Height = height * 2;
                    break;
            }



            //Set the other Distance vars after if we need it for extra effect
            if (SpreadXDistance > 0)
            {
                // A positive spread is split evenly either side of the origin; for example 15
                // gives -7 and 7. A spread of 0 leaves both at 0.
                SpreadXDistance1 = SpreadXDistance / 2 * -1;
                SpreadXDistance2 = SpreadXDistance / 2;
            }
            else
            {
                SpreadXDistance1 = 0;
                SpreadXDistance2 = 0;
            }
            if (SpreadYDistance > 0)
            {
                SpreadYDistance1 = SpreadYDistance / 2 * -1;
                SpreadYDistance2 = SpreadYDistance / 2;
            }
            else
            {
                SpreadYDistance1 = 0;
                SpreadYDistance2 = 0;
            }

        }

    }
}
