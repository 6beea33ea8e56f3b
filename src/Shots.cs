/*
 * Holds a pool of Shot objects and drives them together. FireShot reuses the first inactive shot
 * of the right kind instead of creating one. Update, UpdateParticles and Draw forward to each
 * shot, and this class never adds to ListOfShots, which starts empty.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Linq;

namespace HyperShip
{
   public class Shots
   {
      #region Fields

      SpriteFont debugFont;

      public List<Shot> ListOfShots;

      #endregion
      #region Constructor

      public Shots(ContentManager content)
      {
         ListOfShots = new List<Shot>();
         debugFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTextureBig");
      }

      #endregion
      #region Methods

      public void Draw(SpriteBatch spriteBatch)
      {
         for (int i = 0; i < ListOfShots.Count(); ++i)
         {
            ListOfShots[i].Draw(spriteBatch);
         }
      }

      public void Update(Camera currentCamera, Blocks currentBlocks, Ship thisShip, SoundBank soundBank, Awardments currentAwardments, float levelSize)
      {
         // Shots freeze once the negated camera Y exceeds levelSize; with levelSize 20000, a
         // camera at Y -20100 gives 20100 and skips every shot update.
         if (currentCamera.Position.Y * -1 <= levelSize)
         {
            for (int i = 0; i < ListOfShots.Count(); ++i)
            {
               ListOfShots[i].Update(currentCamera, currentBlocks, thisShip, soundBank, currentAwardments);
            }
         }
      }

      public void UpdateParticles(Level currentLevel)
      {
         for (int i = 0; i < ListOfShots.Count(); ++i)
         {
            ListOfShots[i].UpdateParticles(currentLevel);
         }
      }

      public void MakeInactive()
      {
         // Only the status changes, so running explosions keep updating and drawing.
         for (int i = 0; i < ListOfShots.Count(); ++i)
         {
            ListOfShots[i].CurrentShotStatus = ShotStatus.InActive;
         }
      }

      public void FireShot(Vector2 shotPosition, bool MaxSpeed, float powerShotTimer)
      {
         // While powerShotTimer is above zero only PowerShot entries fire, otherwise only the
         // other types. The first inactive match is reused and the loop stops; if none is free,
         // nothing fires.
         for (int i = 0; i < ListOfShots.Count(); ++i)
         {
            if (powerShotTimer > 0f)
            {
               if (ListOfShots[i].CurrentShotStatus == ShotStatus.InActive && ListOfShots[i].CurrentShotType == ShotType.PowerShot)
               {
                  ListOfShots[i].Position = shotPosition;
                  ListOfShots[i].CurrentShotStatus = ShotStatus.Active;
                  ListOfShots[i].MaxSpeedShot = MaxSpeed;

                  // With under 3 seconds of power shot left, the shot is drawn dimmed.
                  if (powerShotTimer < 3f)
                  {
                     ListOfShots[i].TimerLow = true;
                  }
                  else
                  {
                     ListOfShots[i].TimerLow = false;
                  }

                  break;
               }
            }
            else
            {
               if (ListOfShots[i].CurrentShotStatus == ShotStatus.InActive && ListOfShots[i].CurrentShotType != ShotType.PowerShot)
               {
                  ListOfShots[i].Position = shotPosition;
                  ListOfShots[i].CurrentShotStatus = ShotStatus.Active;
                  ListOfShots[i].MaxSpeedShot = MaxSpeed;

                  break;
               }
            }
         }
      }

      #endregion
   }
}
