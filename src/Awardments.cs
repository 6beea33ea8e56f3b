/*
 * Tracks the game's achievement list. The constructor loads the UI art and builds twenty Awardment
 * entries in a fixed order. Each frame, Update checks every incomplete entry against ship stats,
 * level speed and public flags that gameplay code such as Shot sets. A newly completed entry
 * starts a five-second banner drawn by Draw and raises NeedToSave, while DrawList pages through
 * the entries five at a time for a menu. SaveAwardments and LoadAwardments store completion as one
 * 0 or 1 line per entry in list order, both opening the same container through OpenContainer.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


namespace HyperShip
{
   /// <summary>
   /// Derives from Collection&lt;Awardment&gt;, so Items is the entry list, and an entry's index
   /// gives both its displayed number, minus one, and its line in the save file.
   /// </summary>
   public class Awardments : Collection<Awardment>
   {
      #region Fields

      SpriteFont awardmentListText;
      SpriteFont awardmentDisplayText;
      Texture2D black;

      Texture2D awardmentIcon;
      Texture2D awardmentBackground;
      string awardmentDisplayMessage;

      /// <summary>
      /// Vertical gap in pixels between rows in DrawList; five rows starting at y 200 span down to
      /// y 480 for the last row.
      /// </summary>
      const int AWARDMENT_VERTICLE_DRAW_OFFSET = 70;
      /// <summary>
      /// Scratch count used only by the ItTakesTwo check; it is reset before each count, so its
      /// value between frames carries no meaning.
      /// </summary>
      int activeShipCount;

      /// <summary>
      /// Update sets this to true whenever an entry completes; after the constructor, nothing in
      /// this class sets it back to false.
      /// </summary>
      public bool NeedToSave;

      /// <summary>
      /// Set by Shot.ShotHitsBlock when a shot destroys a big asteroid. Update reads it to complete
      /// DestroyGiantAsteroid.
      /// </summary>
      public bool GiantAsteroidDestroyed;
      /// <summary>
      /// Seconds the completion banner stays up; Update counts AwardmentDisplayTimer down from it
      /// by Program.ElapsedTime, and Draw shows the banner while the timer stays above zero.
      /// </summary>
      const float AWARDMENT_DISPLAY_TIME = 5f;
      public float AwardmentDisplayTimer;
      /// <summary>
      /// Update only reads these flags; this class assigns them false only in the constructor and
      /// never resets them, so once set they stay set until changed outside. CompleteAllWaves feeds
      /// three entries told apart by game mode, and HitBees is set by Shot.ShotHitsBlock.
      /// </summary>
      public bool CompleteAllWaves;
      public bool CompleteTwice;
      public bool NoShotsFired;
      public bool HitBees;

      #endregion
      #region Initialization

      public Awardments(ContentManager content)
      {
         AwardmentDisplayTimer = 0f;
         GiantAsteroidDestroyed = false;
         awardmentDisplayMessage = String.Empty;

         NeedToSave = false;
         CompleteAllWaves = false;
         CompleteTwice = false;
         NoShotsFired = false;
         HitBees = false;

         // Each Awardment below also receives the ContentManager to load its own assets.
         black = content.Load<Texture2D>("UI\\Black");
         awardmentIcon = content.Load<Texture2D>("UI\\AwardmentIcon");
         awardmentListText = content.Load<SpriteFont>("Fonts\\AwardmentFont");
         awardmentDisplayText = content.Load<SpriteFont>("Fonts\\ArcadeFontTextureScores");
         awardmentBackground = content.Load<Texture2D>("UI\\AwardmentBackground");

         // The order of these Add calls fixes each entry's list number and its line in
         // Awardments.sav; inserting or reordering entries shifts which saved flag lands on which
         // entry.
         Add(new Awardment(AwardmentType.ReachMaxSpeed, content));
         Add(new Awardment(AwardmentType.Reach1200Speed, content));
         Add(new Awardment(AwardmentType.Reach1500Speed, content));
         Add(new Awardment(AwardmentType.DestroyGiantAsteroid, content));
         Add(new Awardment(AwardmentType.DestorySpaceMines, content));
         Add(new Awardment(AwardmentType.ThreeBombs, content));
         Add(new Awardment(AwardmentType.SpaceBees, content));
         Add(new Awardment(AwardmentType.Collect1000Coins, content));
         Add(new Awardment(AwardmentType.Collect2000Coins, content));
         Add(new Awardment(AwardmentType.Collect200CoinDown, content));
         Add(new Awardment(AwardmentType.Score150k, content));
         Add(new Awardment(AwardmentType.CompleteAllWaves, content));
         Add(new Awardment(AwardmentType.CompleteWavesTwice, content));
         Add(new Awardment(AwardmentType.NoFiring, content));
         Add(new Awardment(AwardmentType.CompleteAllCoinDownWaves, content));
         Add(new Awardment(AwardmentType.CompleteAllHardCoreWaves, content));
         Add(new Awardment(AwardmentType.FiveXMultiplier, content));
         Add(new Awardment(AwardmentType.TenGreenCoins, content));
         Add(new Awardment(AwardmentType.ItTakesTwo, content));
         Add(new Awardment(AwardmentType.FunSloth, content));
      }

      #endregion
      #region Methods

      public void DrawList(SpriteBatch spriteBatch, int awardmentScrollPosition)
      {
         // Shows at most five entries from awardmentScrollPosition on, each 70 pixels below the
         // last and 40 pixels left of the summary column. For example, with twenty entries and
         // scroll position 18, only entries 18 and 19 draw, at y 200 and 270, because the loop
         // also stops at the end of the list.
         int verticlePosition = 200;
         int horizontalPosition = 350;
         for (int i = awardmentScrollPosition; i < (awardmentScrollPosition + 5) && i < Items.Count(); ++i)
         {
            Items[i].Position = new Vector2(horizontalPosition - 40, verticlePosition);

            // i + 1 is the one-based number shown for the entry.
            Items[i].Draw(spriteBatch, i + 1);

            verticlePosition += AWARDMENT_VERTICLE_DRAW_OFFSET;
         }

         // The summary goes just below the last drawn row; in the example above it lands at x 350,
         // y 340.
         string awardmentCompletedCountAmountText = "Completed " + CompleteEventCount().ToString() + " of " + (Items.Count).ToString();
         Utilities.DrawFontWithShadow(awardmentListText, awardmentCompletedCountAmountText, new Vector2(horizontalPosition, verticlePosition), Color.Gray, spriteBatch);
      }

      public void Draw(SpriteBatch spriteBatch)
      {
         if (AwardmentDisplayTimer > 0f)
         {
            // The banner is a strip 1280 wide and 80 tall at y 72, with the icon at x 140 and two
            // text lines at x 240, 10 and 40 pixels below the strip's top.
            float horiztonalPosition = 140f;
            float verticlePosition = 72;

            spriteBatch.Draw(awardmentBackground, new Rectangle(0, (int)verticlePosition, 1280, 80), Color.White);
            
            spriteBatch.Draw(awardmentIcon, new Rectangle(Convert.ToInt32(horiztonalPosition), (int)verticlePosition, awardmentIcon.Width, awardmentIcon.Height), Color.White);

            spriteBatch.DrawString(awardmentDisplayText, "Awardment Complete", new Vector2(240, verticlePosition + 10), Color.White);
            spriteBatch.DrawString(awardmentDisplayText, awardmentDisplayMessage, new Vector2(240, verticlePosition + 40), Color.White);
         }
      }

      /// <summary>
      /// Counts entries marked Complete by a full linear scan; DrawList calls it each time it
      /// draws.
      /// </summary>
      int CompleteEventCount()
      {
         int count = 0;

         for (int i = 0; i < Items.Count; ++i)
         {
            if (Items[i].Complete)
            {
               count++;
            }
         }

         return count;
      }

      public void Update(GameTime gameTime, SoundBank soundBank, Ships currentShips, Level currentLevel, GameState currentGameState)
      {
         // The timer counts down even in Practice mode, so a banner already showing still
         // disappears there; it may end slightly below zero, which Draw treats as hidden.
         if (AwardmentDisplayTimer > 0f)
         {
            AwardmentDisplayTimer -= Program.ElapsedTime;
         }

         // No entry can complete in Practice mode.
         if (currentGameState.CurrentGameMode != GameState.GameMode.Practice)
         {
            for (int i = 0; i < Items.Count; ++i)
            {
               // Completed entries are skipped, so each entry plays its cue and shows its banner
               // once; in this class, only LoadAwardments and SetAllFalse turn Complete off again.
               if (!Items[i].Complete)
               {
                  bool complete = false;

                  switch (Items[i].CurrentAwardmentType)
                  {
                     case AwardmentType.ReachMaxSpeed:
                        // This is an exact float comparison, so the entry completes only on a
                        // frame where the level speed equals the level's MaxYSpeed precisely.
                        if (currentLevel.MaxYSpeed == Program.LevelSpeed)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.Reach1200Speed:
                        if (Program.LevelSpeed >= 1200f)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.Reach1500Speed:
                        if (Program.LevelSpeed >= 1500f)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.DestroyGiantAsteroid:
                        if (GiantAsteroidDestroyed)
                        {
                           complete = true;
                        }
                        break;
                     // One CompleteAllWaves flag serves three entries, and the current mode picks
                     // which one completes. With the flag set in Hardcore mode, only
                     // CompleteAllHardCoreWaves completes, and the Normal and CoinDown entries
                     // stay open until the flag is seen in their own mode.
                     case AwardmentType.CompleteAllWaves:
                        if (CompleteAllWaves && currentGameState.CurrentGameMode == GameState.GameMode.Normal)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.CompleteAllHardCoreWaves:
                        if (CompleteAllWaves && currentGameState.CurrentGameMode == GameState.GameMode.Hardcore)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.CompleteAllCoinDownWaves:
                        if (CompleteAllWaves && currentGameState.CurrentGameMode == GameState.GameMode.CoinDown)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.Collect1000Coins:
                        // Per-ship checks like this complete when any single ship reaches the
                        // threshold; values are not summed across ships, so two ships holding 600
                        // and 500 coins leave Collect1000Coins incomplete.
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           if (currentShips.CurrentShips[j].Coins >= 1000)
                           {
                              complete = true;
                              break;
                           }
                        }
                        break;
                     case AwardmentType.Collect2000Coins:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           if (currentShips.CurrentShips[j].Coins >= 2000)
                           {
                              complete = true;
                              break;
                           }
                        }
                        break;
                     case AwardmentType.Collect200CoinDown:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           // This check reads CurrentCoinCount rather than Coins and does not test
                           // the game mode.
                           if (currentShips.CurrentShips[j].CurrentCoinCount >= 200)
                           {
                              complete = true;
                              break;
                           }
                        }
                        break;
                     case AwardmentType.Score150k:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           if (currentShips.CurrentShips[j].Score >= 150000)
                           {
                              complete = true;
                              break;
                           }
                        }
                        break;
                     case AwardmentType.CompleteWavesTwice:
                        if (CompleteTwice)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.TenGreenCoins:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           // The test is strictly greater than 9, so a count of exactly 9 does not
                           // complete it.
                           if (currentShips.CurrentShips[j].GreenCoinCount > 9)
                           {
                              complete = true;
                           }
                        }
                        break;
                     case AwardmentType.DestorySpaceMines:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           if (currentShips.CurrentShips[j].SpaceMinesDetroyed >= 15)
                           {
                              complete = true;
                              break;
                           }
                        }
                        break;
                     case AwardmentType.FiveXMultiplier:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           // Strictly greater than 4, so a multiplier of exactly 4 does not
                           // complete it.
                           if (currentShips.CurrentShips[j].CoinScoreMultipler > 4)
                           {
                              complete = true;
                           }
                        }
                        break;
                     case AwardmentType.ItTakesTwo:
                        // Only checked past the first wave. A ship counts when its status is Alive
                        // or Dead, so a ship that has died still counts while any other status
                        // does not; two or more such ships complete the entry.
                        if (currentLevel.CurrentWave > 1)
                        {
                           activeShipCount = 0;

                           for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                           {
                              if (currentShips.CurrentShips[j].CurrentStatus == Ship.Status.Alive || currentShips.CurrentShips[j].CurrentStatus == Ship.Status.Dead)
                              {
                                 activeShipCount++;
                              }
                           }

                           if (activeShipCount > 1)
                           {
                              complete = true;
                           }
                        }
                        break;
                     case AwardmentType.FunSloth:
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           if (currentShips.CurrentShips[j].CollectedSloth)
                           {
                              complete = true;
                           }
                        }
                        break;
                     case AwardmentType.NoFiring:
                        if (NoShotsFired)
                        {
                           complete = true;
                        }
                        break;
                     case AwardmentType.ThreeBombs:
                        // threes bombs for any ship
                        for (int j = 0; j < currentShips.CurrentShips.Count; ++j)
                        {
                           // Reads each ship's DestroyAllBombs tally; three on a single ship are
                           // needed.
                           if (currentShips.CurrentShips[j].DestroyAllBombs >= 3)
                           {
                              complete = true;
                           }
                        }
                        break;
                     case AwardmentType.SpaceBees:
                        if (HitBees)
                        {
                           complete = true;
                        }
                        break;
                  }

                  // If several entries complete in one frame, each plays the cue and is marked for
                  // saving, but the banner shows only the last one's name and the timer restarts
                  // at five seconds.
                  if (complete)
                  {
                     soundBank.PlayCue("Awardment");
                     Items[i].Complete = true;

                     AwardmentDisplayTimer = AWARDMENT_DISPLAY_TIME;

                     awardmentDisplayMessage = Items[i].AwardmentName;

                     NeedToSave = true;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Returns true with nothing loaded when the device is null, and true with every entry reset
      /// when the file is missing. Returns false if any step throws, such as a line that is not an
      /// integer, leaving entries read before that line already updated.
      /// </summary>
      public bool LoadAwardments(StorageDevice storageDevice)
      {
         try
         {
            if (storageDevice != null)
            {
               using (StorageContainer container = OpenContainer(storageDevice, "HyperShip"))
               {
                  string awardmentFileName = "Awardments.sav";
                  if (!container.FileExists(awardmentFileName))
                  {
                     foreach (Awardment thisAwardment in Items)
                     {
                        thisAwardment.Complete = false;
                     }
                     return true;
                  }

                  using (Stream stream = container.OpenFile(awardmentFileName, FileMode.Open))
                  using (StreamReader reader = new StreamReader(stream))
                  {
                     // Each line is parsed as an integer and then as a boolean, so 0 means
                     // incomplete and any other integer means complete. A null from ReadLine past
                     // the end converts to 0, so a file shorter than the list leaves the remaining
                     // entries incomplete.
                     while (reader.Peek() > -1)
                     {
                        for (int i = 0; i < Items.Count(); ++i)
                        {
                           Items[i].Complete = Convert.ToBoolean(Convert.ToInt32(reader.ReadLine()));
                        }
                     }
                  }
               }
            }
         }
         catch (Exception)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// Turns the asynchronous container open into a blocking call: it waits on the handle until
      /// the open finishes, ends it to get the container, then closes the handle. The caller owns
      /// the returned container and disposes it in its using block.
      /// </summary>
      static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
      {
         IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);

         result.AsyncWaitHandle.WaitOne();

         StorageContainer container = storageDevice.EndOpenContainer(result);

         result.AsyncWaitHandle.Close();

         return container;
      }

      /// <summary>
      /// Rewrites the whole file each time; a null device writes nothing yet returns true, and any
      /// exception is printed to the console and returns false.
      /// </summary>
      public bool SaveAwardments(StorageDevice storageDevice)
      {
         try
         {
            if (storageDevice != null)
            {
               using (StorageContainer container = OpenContainer(storageDevice, "HyperShip"))
               {
                  string awardmentFileName = "Awardments.sav";

                  // One line per entry in list order, each ended by Environment.NewLine; with
                  // entries complete, incomplete, complete the text is 1, 0 and 1 on three lines.
                  // FileMode.Create below replaces any old file.
                  string fileContent = string.Empty;

                  foreach (Awardment thisAwardment in Items)
                  {
                     fileContent += Convert.ToInt32(thisAwardment.Complete).ToString() + Environment.NewLine;
                  }

                  using (Stream stream = container.OpenFile(awardmentFileName, FileMode.Create))
                  using (StreamWriter writer = new StreamWriter(stream))
                  {
                     writer.Write(fileContent);
                  }
               }
            }
         }
         catch (Exception e)
         {
            Console.WriteLine(e);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Marks every entry incomplete in memory only; it neither saves nor sets NeedToSave.
      /// </summary>
      public void SetAllFalse()
      {
         foreach (Awardment thisAwardment in Items)
         {
            thisAwardment.Complete = false;
         }
      }

      #endregion
   }
}
