/*
 * Models one player projectile that moves up the screen, tests itself against the level's blocks
 * and applies damage on a hit. The constructor fixes texture, particle colour and damage from the
 * ShotType. Update moves the shot, scans nearby active blocks and hands the first overlap to
 * ShotHitsBlock, which deactivates the shot, damages or destroys the block, adds points to the
 * ship and sets flags on Awardments. Shot objects are reused: Shots sets Position, status and
 * MaxSpeedShot when firing, and the particles keep updating and drawing after the shot goes
 * inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace HyperShip
{
   public class Shot
   {
      List<Texture2D> textures;
      public ShotStatus CurrentShotStatus;
      int currentTexture;
      public int ID;
      public ShotType CurrentShotType;
      public Vector2 Position;
      public Vector2 Speed;
      public Vector2 Direction;
      public int Width;
      public int Height;

      public int Damage;
      /// <summary>
      /// Used in place of Damage when MaxSpeedShot is set. It is 100 for every type, so a power
      /// shot fired at max speed deals 100, yet it still destroys what it hits because of the
      /// PowerShot test in ShotHitsBlock.
      /// </summary>
      public int MaxSpeedDamage;

      Color shotColor;
      Color timerLowShotColor;
      public Particles ShotParticles;
      Vector2 explodeFrom;
      public bool MaxSpeedShot;
      public bool TimerLow;
      public Rectangle TempShotRectangle;
      Rectangle shotRectangle;

      #region Init and Draw

      public Shot(ContentManager content, ShotType initialShotType)
      {
         CurrentShotStatus = ShotStatus.InActive;

         CurrentShotType = initialShotType;
         currentTexture = 0;
         textures = new List<Texture2D>();
         shotColor = Color.White;
         // White with all four channels halved, giving a dimmer, half-transparent tint when
         // TimerLow is set.
         timerLowShotColor = new Color(1f, 1f, 1f) * 0.5f;

         TimerLow = false;

         // Every type moves straight up at 1000 pixels per second; they differ in texture,
         // particle colour and Damage, which is 25 for lasers and 10000 for PowerShot.
         switch (CurrentShotType)
         {
            case ShotType.Laser1:
               ShotParticles = new Particles(5, content, Particle.ParticleType.RedLaser);
               textures.Add(content.Load<Texture2D>("Units\\Laser1"));
               Direction = new Vector2(0f, -1f);
               Speed = new Vector2(0f, 1000f);
               Damage = 25;
               MaxSpeedDamage = 100;
               break;
            case ShotType.Laser2:
               ShotParticles = new Particles(5, content, Particle.ParticleType.BlueLaser);
               textures.Add(content.Load<Texture2D>("Units\\Laser2"));
               Direction = new Vector2(0f, -1f);
               Speed = new Vector2(0f, 1000f);
               Damage = 25;
               MaxSpeedDamage = 100;
               break;
            case ShotType.Laser3:
               ShotParticles = new Particles(5, content, Particle.ParticleType.GreenLaser);
               textures.Add(content.Load<Texture2D>("Units\\Laser3"));
               Direction = new Vector2(0f, -1f);
               Speed = new Vector2(0f, 1000f);
               Damage = 25;
               MaxSpeedDamage = 100;
               break;
            case ShotType.Laser4:
               ShotParticles = new Particles(5, content, Particle.ParticleType.PurpleLaser);
               textures.Add(content.Load<Texture2D>("Units\\Laser4"));
               Direction = new Vector2(0f, -1f);
               Speed = new Vector2(0f, 1000f);
               Damage = 25;
               MaxSpeedDamage = 100;
               break;
            case ShotType.PowerShot:
               ShotParticles = new Particles(5, content, Particle.ParticleType.YellowLaser);
               textures.Add(content.Load<Texture2D>("Units\\PowerShot"));
               Direction = new Vector2(0f, -1f);
               Speed = new Vector2(0f, 1000f);
               Damage = 10000;
               MaxSpeedDamage = 100;
               break;
         }

         // Size comes from the first texture, so initialShotType must be one of the five handled
         // cases; for any other value the list is empty and this index throws.
         Width = textures[0].Width;
         Height = textures[0].Height;
      }

      #endregion
      #region Update and Collision

      public void Update(Camera currentCamera, Blocks currentBlocks, Ship thisShip, SoundBank soundBank, Awardments currentAwardments)
      {
         if (CurrentShotStatus == ShotStatus.Active)
         {
            // Speed times Direction is (0, -1000), so the shot climbs 1000 pixels per second, and
            // the next line adds the level scroll on top. With 0.016 seconds elapsed and
            // LevelSpeed 500, the shot moves 16 plus 8, or 24 pixels, up.
            Position += Speed * Direction * Program.ElapsedTime;
            Position.Y -= Program.LevelSpeed * Program.ElapsedTime; // offset movement

            shotRectangle = new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height);

            // The scan starts at LastInactiveBlock and stops at the first block more than 512
            // pixels above the view's top edge, which relies on later blocks lying further up.
            for (int i = currentBlocks.LastInactiveBlock; i < currentBlocks.ListOfBlocks.Count(); ++i)
            {
               if (currentBlocks.ListOfBlocks[i].Position.Y < currentCamera.Position.Y - (720 / 2) - 512) // can't see the block, don't even check it
               {
                  break;
               }

               // The shot becomes InActive on its first hit, so it hits one block at most.
               if (currentBlocks.ListOfBlocks[i].CurrentBlockStatus == Block.BlockStatus.Active && CurrentShotStatus == ShotStatus.Active)
               {
                  // Blocks flagged UseCircle test their circle against the shot rectangle; the
                  // others test their rectangle.
                  if (currentBlocks.ListOfBlocks[i].UseCircle)
                  {
                     // Circle / shot collision
                     if (currentBlocks.ListOfBlocks[i].CollissionCircle.Intersects(shotRectangle))
                     {
                        // hit the asteroid
                        ShotHitsBlock(thisShip, soundBank, currentBlocks.ListOfBlocks[i], currentAwardments);
                     }
                  }
                  else
                  {
                     // rectangle / shot collision
                     if (currentBlocks.ListOfBlocks[i].CollissionRectangle.Intersects(shotRectangle))
                     {
                        ShotHitsBlock(thisShip, soundBank, currentBlocks.ListOfBlocks[i], currentAwardments);
                     }
                  }
               }
            }

            // Deactivates the shot once its bottom edge plus 50 pixels is above the top of the
            // 720-pixel view. With the camera at Y -1000 the top is -1360: a 16-pixel shot at Y
            // -1420 gives -1354 and stays active, while at Y -1430 it gives -1364 and goes
            // inactive.
            if (Position.Y + Height + 50 < currentCamera.Position.Y - (720 / 2))
            {
               CurrentShotStatus = ShotStatus.InActive;
            }
         }
      }

      public void ShotHitsBlock(Ship thisShip, SoundBank soundBank, Block thisBlock, Awardments currentAwardments)
      {
         // Going inactive first makes Update's loop skip all remaining blocks this frame.
         CurrentShotStatus = ShotStatus.InActive;

         // The explosion starts at the shot's centre; Width / 2 and Height / 2 are integer
         // divisions.
         explodeFrom = new Vector2(Position.X + Width / 2, Position.Y + Height / 2);
         ShotParticles.StartExplosion(explodeFrom);

         // Lasers only make a sound on indestructible blocks, while a power shot damages and
         // destroys any block.
         if (thisBlock.Destroyable || CurrentShotType == ShotType.PowerShot)
         {
            if (!MaxSpeedShot)
            {
               // A 60-health block hit by a normal laser drops to 35 and takes the hit branch; a
               // max-speed shot drops it to -40 and destroys it.
               thisBlock.Health -= Damage;
            }
            else
            {
               thisBlock.Health -= MaxSpeedDamage;
            }

            if (thisBlock.Health <= 0 || CurrentShotType == ShotType.PowerShot) // if not alive, the shot will kill it
            {
               if (thisBlock.CurrentBlockType == Block.BlockType.BigAsteroid1 || thisBlock.CurrentBlockType == Block.BlockType.BigAsteroid2)
               {
                  currentAwardments.GiantAsteroidDestroyed = true;
               }

               if (thisBlock.CurrentBlockType == Block.BlockType.SpaceBees)
               {
                  currentAwardments.HitBees = true;
               }

               if (thisBlock.CurrentBlockType == Block.BlockType.SpaceMine)
               {
                  thisShip.SpaceMinesDetroyed++;
               }

               thisBlock.Destroyed(soundBank);

               // Points go to thisShip, the ship passed into Update.
               thisShip.Score += thisBlock.Points;

               Vector2 explodePoint = new Vector2(thisBlock.Position.X + (thisBlock.Width / 2), thisBlock.Position.Y + (thisBlock.Height / 2));

               thisBlock.CurrentParticles.StartExplosion(explodePoint);
            }
            else // shot just hit
            {
               // Deflection reverses only the horizontal speed, and only when HitTimer is at or
               // below zero; it is tested before Hit is called.
               if (thisBlock.CauseDeflection && thisBlock.HitTimer <= 0f)
               {
                  thisBlock.Speed = new Vector2(thisBlock.Speed.X * (-1), thisBlock.Speed.Y);
               }

               soundBank.PlayCue("LaserHit");

               thisBlock.Hit();
            }
         }
         else
         {
            soundBank.PlayCue("LaserHit");
         }
      }

      public void UpdateParticles(Level currentLevel)
      {
         // currentLevel is not read here.
         ShotParticles.Update();
      }

      #endregion
      #region Draw

      public void Draw(SpriteBatch spriteBatch)
      {
         if (CurrentShotStatus == ShotStatus.Active)
         {
            if (TimerLow)
            {
               spriteBatch.Draw(textures[currentTexture], Position, timerLowShotColor);
            }
            else
            {
               spriteBatch.Draw(textures[currentTexture], Position, shotColor);
            }
         }

         // Particles draw whatever the shot's status, so an explosion started by ShotHitsBlock
         // stays visible after the shot goes inactive.
         ShotParticles.Draw(spriteBatch);
      }

      #endregion
   }
}
