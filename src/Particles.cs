namespace HyperShip
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Creates a collection of particles.
    /// </summary>
    public class Particles
    {
        /// <summary>
        /// The speed of the tractor beam particles.
        /// </summary>
        private const float BEAM_PARTICLE_INITIAL_SPEED = -300;
        
        /// <summary>
        /// The list of particles.
        /// </summary>
        public List<Particle> ListOfParticles;

        /// <summary>
        /// The timer between particle releases.
        /// </summary>
        private float particleTimer;

        /// <summary>
        /// The random generator.
        /// </summary>
        private Random newRandom;

        /// <summary>
        /// The random x distance.
        /// </summary>
        private int randomX;

        /// <summary>
        /// The random y distance.
        /// </summary>
        private int randomY;

        /// <summary>
        /// The alpha amount.
        /// </summary>
        private float alphaAmount;

        /// <summary>
        /// The start location.
        /// </summary>
        private Vector2 startLocation;

        /// <summary>
        /// The random offset.
        /// </summary>
        private int randomOffset;

        /// <summary>
        /// The random speed.
        /// </summary>
        private int randomSpeed;

        /// <summary>
        /// The number of particles.
        /// </summary>
        private int particleCount;

        /// <summary>
        /// Gets or sets a value indicating whether the particle timer is controlled by each particle.
        /// </summary>
        public bool UseIndividualParticleTimer;

        /// <summary>
        /// Gets the default color.
        /// </summary>
        public Color DefaultColor;

        /// <summary>
        /// Gets the particle picture.
        /// </summary>
        public Texture2D ParticleTexture;

        /// <summary>
        /// Gets Width
        /// </summary>
        public int Width;

        /// <summary>
        /// Gets Height
        /// </summary>
        public int Height;

        /// <summary>
        /// The TextureID
        /// </summary>
        public int TextureID; 

        /// <summary>
        /// Initializes a new instance of the Particles class.
        /// </summary>
        /// <param name="numberToCreate">The number of particles to create.</param>
        /// <param name="contentManager">The content manager of the Activity.</param>
        /// <param name="initialParticleType">The initial particle type.</param>
        public Particles(int numberToCreate, ContentManager contentManager, Particle.ParticleType initialParticleType)
        {
            // The timer starts at zero, so Update and Draw do nothing until StartExplosion sets
            // it, unless individual timers are in use.
            this.ListOfParticles = new List<Particle>();
            this.newRandom = new Random();
            this.particleTimer = 0;
            this.UseIndividualParticleTimer = false;

            #region Set ID textures for particle

            // Several types share one texture, for example Blue and BlueLaser both use 19. A type
            // with no case here leaves TextureID at 0.
            switch (initialParticleType)
            {
                case Particle.ParticleType.Blue:
                    TextureID = 19;
                    break;
                case Particle.ParticleType.BlueLaser:
                    TextureID = 19;
                    break;
                case Particle.ParticleType.Engine:
                    TextureID = 20;
                    break;
                case Particle.ParticleType.Gray:
                    TextureID = 21;
                    break;
                case Particle.ParticleType.Green:
                    TextureID = 23;
                    break;
                case Particle.ParticleType.GreenLaser:
                case Particle.ParticleType.ElnoRiaIntro:
                    TextureID = 23;
                    break;
                case Particle.ParticleType.GreenSand:
                    TextureID = 24;
                    break;
                case Particle.ParticleType.LargeAsteroid:
                    TextureID = 25;
                    break;
                case Particle.ParticleType.Orange:
                    TextureID = 26;
                    break;
                case Particle.ParticleType.Purple:
                case Particle.ParticleType.PurpleLaser:
                    TextureID = 27;
                    break;
                case Particle.ParticleType.Red:
                    TextureID = 28;
                    break;
                case Particle.ParticleType.RedLaser:
                    TextureID = 28;
                    break;
                case Particle.ParticleType.Skull1:
                    TextureID = 29;
                    break;
                case Particle.ParticleType.SmallAsteroid:
                    TextureID = 30;
                    break;
                case Particle.ParticleType.White:
                    TextureID = 31;
                    break;
                case Particle.ParticleType.Yellow:
                    TextureID = 32;
                    break;
                case Particle.ParticleType.YellowLaser:
                    TextureID = 32;
                    break;
            }

            #endregion Set ID textures for particle

            // Width and Height come from the shared texture and are passed to each particle. The
            // texture manager must already hold an entry at TextureID.
            Width = Program.CurrentTextureManager.Textures[TextureID].Width;
            Height = Program.CurrentTextureManager.Textures[TextureID].Height;
            for (int x = 0; x < numberToCreate; x++)
            {
                double randomPositionDouble = this.newRandom.NextDouble();
                double randomPositionDouble2 = this.newRandom.NextDouble();
                double randomSpeed = this.newRandom.NextDouble();

                // A random sign is applied to each axis, so each direction component falls between
                // -1 and 1. For example, a draw of 0.6 with sign 1 gives -0.6.
                int randomPositive = this.newRandom.Next(2);
                int randomPositive2 = this.newRandom.Next(2);
                float x1;
                if (randomPositive == 0)
                {
                    x1 = (float)randomPositionDouble;
                }
                else
                {
                    x1 = (float)randomPositionDouble * -1;
                }

                float y;
                if (randomPositive2 == 0)
                {
                    y = (float)randomPositionDouble2;
                }
                else
                {
                    y = (float)randomPositionDouble2 * -1;
                }

                Particle tempParticle = new Particle(initialParticleType, contentManager, this.newRandom,Width, Height);
                tempParticle.Direction = new Vector2(x1, y);
                // The particle's base speed is scaled by a factor between 0 and 1, so some
                // particles barely move.
                tempParticle.Speed = tempParticle.Speed * (float)randomSpeed;
                tempParticle.MaxAlphaAmount = .75f;

                this.ListOfParticles.Add(tempParticle);
            }
        }

        /// <summary>
        /// Update the particle.
        /// </summary>
        public void Update()
        {
            // With individual timers turned on, particles move even while the shared timer is zero
            // or below.
            if ((this.particleTimer > 0) || this.UseIndividualParticleTimer)
            {

                // With more than two players, only the first half of the list is moved. For
                // example, 40 particles gives 20. The same halving is used in StartExplosion, so
                // only the particles that were placed are updated.
                if (Program.PlayerCount > 2)
                {
                    this.particleCount = ListOfParticles.Count() / 2;
                }
                else
                {
                    this.particleCount = ListOfParticles.Count();
                }

                for (int x = 0; x < this.particleCount; x++)
                {
                    if (this.UseIndividualParticleTimer)
                    {
                        if (this.ListOfParticles[x].ParticleTimer > 0)
                        {
                            // The particle is turned off only on the next frame after its timer
                            // reaches zero or goes below it.
                            this.ListOfParticles[x].ParticleTimer -= Program.ElapsedTime;
                        }
                        else
                        {
                            this.ListOfParticles[x].Active = false;
                        }
                    }

                    // Position changes by speed times direction times elapsed time, applied
                    // separately on each axis. Speed therefore works as a per-axis scale, not as a
                    // vector that is simply added.
                    this.ListOfParticles[x].Position.X += this.ListOfParticles[x].Speed.X * this.ListOfParticles[x].Direction.X * Program.ElapsedTime;
                    this.ListOfParticles[x].Position.Y += this.ListOfParticles[x].Speed.Y * this.ListOfParticles[x].Direction.Y * Program.ElapsedTime;
                }

                this.particleTimer -= Program.ElapsedTime;
            }
        }

        /// <summary>
        /// Draw the particles.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch of the Activity.</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw fades the whole set with one alpha value, not per particle, taken from the
            // shared timer and the first particle's start value.
            if (this.particleTimer > 0)
            {
                if (this.ListOfParticles.Count > 0)
                {
                    // The alpha is the remaining time divided by the start value, capped at
                    // MaxAlphaAmount. For example, 0.5 out of 1.0 gives 0.5, while 1.0 out of 1.0
                    // gives 0.75 once the constructor has set the cap. If the start value is zero,
                    // the float division does not throw.
                    this.alphaAmount = this.particleTimer / this.ListOfParticles[0].ParticleTimerStartValue;
                    if (this.alphaAmount > this.ListOfParticles[0].MaxAlphaAmount)
                    {
                        this.alphaAmount = this.ListOfParticles[0].MaxAlphaAmount;
                    }

                    // Only the particles placed and updated are drawn, the first half when there
                    // are more than two players.
                    for (int x = 0; x < this.particleCount; x++)
                    {
                        spriteBatch.Draw(Program.CurrentTextureManager.Textures[TextureID], new Rectangle((int)this.ListOfParticles[x].Position.X, (int)this.ListOfParticles[x].Position.Y, this.ListOfParticles[x].Width, this.ListOfParticles[x].Height), Color.White * this.alphaAmount);
                    }
                }
            }
        }

        /// <summary>
        /// Draw the particles with individual timers controlling them.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch of the Activity.</param>
        public void DrawWithIndividialTimers(SpriteBatch spriteBatch)
        {
            
            for (int x = 0; x < this.ListOfParticles.Count(); x++)
            {
                // Each particle fades by its own timer. When the timer goes negative, the alpha
                // goes negative too.
                this.alphaAmount = this.ListOfParticles[x].ParticleTimer / this.ListOfParticles[x].ParticleTimerStartValue;
                if (this.alphaAmount > this.ListOfParticles[x].MaxAlphaAmount)
                {
                    this.alphaAmount = this.ListOfParticles[x].MaxAlphaAmount;
                }
                spriteBatch.Draw(Program.CurrentTextureManager.Textures[TextureID], this.ListOfParticles[x].Position, Color.White * this.alphaAmount);
            }
        }

        /// <summary>
        /// Set the initial explosion location of the particles.
        /// </summary>
        /// <param name="collissionLocation">The location of the collision.</param>
        public void StartExplosion(Vector2 collissionLocation)
        {
           if (this.ListOfParticles.Count > 0)
            {

                if (Program.PlayerCount > 2)
                {
                    this.particleCount = ListOfParticles.Count() / 2;
                }
                else
                {
                    this.particleCount = ListOfParticles.Count();
                }

                // Every particle uses the first particle's start value, so the whole explosion
                // shares one lifetime.
                this.particleTimer = this.ListOfParticles[0].ParticleTimerStartValue;
                for (int x = 0; x < this.particleCount; x++)
                {
                    // Random.Next excludes the upper bound, so the spread runs from Distance1 to
                    // Distance2 - 1. If Distance2 is less than Distance1, Next throws.
                    this.randomX = this.newRandom.Next(this.ListOfParticles[x].SpreadXDistance1, this.ListOfParticles[x].SpreadXDistance2);
                    this.randomY = this.newRandom.Next(this.ListOfParticles[x].SpreadYDistance1, this.ListOfParticles[x].SpreadYDistance2);
                    this.ListOfParticles[x].Position = new Vector2(collissionLocation.X + this.randomX, collissionLocation.Y + this.randomY);
                }
            }           
        }

        /// <summary>
        /// Turn off the explosion.
        /// </summary>
        public void StopExplosion()
        {
            for (int x = 0; x < this.ListOfParticles.Count(); x++)
            {
                this.ListOfParticles[x].Active = false;
            }
        }

        /// <summary>
        /// Start a  <see cref="Particle"/> on a <see cref="PowerupShot"/>.
        /// </summary>
        /// <param name="currentLocation">The current location of the <see cref="PowerupShot"/>.</param>
        /// <param name="tractorBeamHeight">The hight of the tractor beam relative to the <see cref="PowerupShot"/>.</param>
        public void StartParticle(Vector2 currentLocation, float tractorBeamHeight)
        {
            for (int x = 0; x < this.ListOfParticles.Count(); x++)
            {
                if (!this.ListOfParticles[x].Active)
                {
                    // Each inactive particle gets a horizontal offset from 0 to 39 and a speed
                    // boost from 0 to 149 added to -300. The vertical speed therefore falls
                    // between -300 and -151, which moves the particle up the screen.
                    this.randomOffset = this.newRandom.Next(0, 40);
                    this.randomSpeed = this.newRandom.Next(0, 150);
                    
                    // The offsets of 55 and 65 place the particle under the shot, below the
                    // tractor beam.
                    this.startLocation = new Vector2(
                        currentLocation.X + 55 + this.randomOffset, 
                        currentLocation.Y + tractorBeamHeight + 65);
                    this.ListOfParticles[x].Active = true;
                    this.ListOfParticles[x].Speed = new Vector2(0, BEAM_PARTICLE_INITIAL_SPEED + this.randomSpeed);
                    this.ListOfParticles[x].Direction = Vector2.UnitY;
                    this.ListOfParticles[x].Position = this.startLocation;
                    // Only one inactive particle is started per call. If every particle is active,
                    // nothing happens.
                    return;
                }
            }
        }
    }
}
