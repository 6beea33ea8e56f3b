using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace HyperShip
{
    //This class is used to handle drawing and updating the level including the collisions
    //between various parts of the level and the ship

    public class Level                          //Each level has a list of waves, and each wave has a background, asteroids and powerups.
    {                                           //Level Class is where majority of collisions are handled and drawn 
        #region Constants
        /// <summary>
        /// Speeds are in units per second; SPEED_ACCELERATOR is the base rise per second of scroll
        /// speed, and INITIAL_LOW_SPEED is both the starting cap and the point where acceleration
        /// slows.
        /// </summary>
        private const float LOW_Y_SPEED = 0f;
        private const float SPEED_ACCELERATOR = 15f;
        private const float INITIAL_LOW_SPEED = 700f;
        #endregion

        #region Fields 
        private bool maxSpeedReached, reversedBlocks;                   
        public int CurrentWave,HighestWave;                                    
        public List<Wave> Waves;
        /// <summary>
        /// MaxSpeedIncreaseTimer counts down to zero in Update; nothing shown here raises
        /// MaxYSpeed.
        /// </summary>
        public float MaxYSpeed,MaxSpeedIncreaseTimer;
        #endregion

        #region Methods
        //Method: Level()
        //Pre: 
        //Post: Level is instantiated
        //Desc: Consturctor method for the Level object
        public Level()
        {
            Waves = new List<Wave>();
            CurrentWave = 0;
            HighestWave = 0;
            StopLevel();
            MaxYSpeed = INITIAL_LOW_SPEED;
            maxSpeedReached = false;
            MaxSpeedIncreaseTimer = 0;
            reversedBlocks = false;
        }

        //Method: StopLevel()
        //Pre: Level defined,LevelSpeed defined
        //Post: LevelSpeed set to zero
        //Desc: Method to set the level to stop
        public void StopLevel()                        //Stops the level from scrolling
        {
            Program.LevelSpeed = 0f;  
        }

        //Method: LoadWaves()
        //Pre: Content manager, StringBuilder, and int defined
        //Post: Waves loaded each with all blocks initialized
        //Desc: Method to load all of the waves and blocks
        public void LoadWaves(ContentManager content, StringBuilder percentComplete, out int loadingLength)       
        {
            // Resets the cap before loading so a reload starts at the slow speed. Waves are
            // appended, so calling this twice doubles the list.
            MaxYSpeed = INITIAL_LOW_SPEED;
            Wave wave1 = new Wave(content, 1);
            Wave wave2 = new Wave(content, 2);
            Wave wave3 = new Wave(content, 3);
            Wave wave4 = new Wave(content, 4);
            Wave wave5 = new Wave(content, 5);
            Wave wave6 = new Wave(content, 6);
            Wave wave7 = new Wave(content, 7);
            Wave wave8 = new Wave(content, 8);
            Wave wave9 = new Wave(content, 9);
            Wave wave10 = new Wave(content, 10);
            Wave wave11 = new Wave(content, 11);

            // Clearing the shared StringBuilder in place lets the loading screen keep one
            // reference and see each new message.
            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 1 of 10");
            wave1.Load(content, "Wave0.txt");
            // Progress climbs from 35 to 85 in steps of 5 per wave, leaving the rest of the bar to
            // the caller. The text counts ten waves, but eleven are loaded; the eleventh shows as
            // "Almost done".
            loadingLength = 35;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 2 of 10");
            wave2.Load(content, "Wave1.txt");
            loadingLength = 40;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 3 of 10");
            wave3.Load(content, "Wave2.txt");
            loadingLength = 45;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 4 of 10");
            wave4.Load(content, "Wave3.txt");
            loadingLength = 50;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 5 of 10");
            wave5.Load(content, "Wave4.txt");
            loadingLength = 55;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 6 of 10");
            wave6.Load(content, "Wave5.txt");
            loadingLength = 60;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 7 of 10");
            wave7.Load(content, "Wave6.txt");
            loadingLength = 65;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 8 of 10");
            wave8.Load(content, "Wave7.txt");
            loadingLength = 70;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 9 of 10");
            wave9.Load(content, "Wave8.txt");
            loadingLength = 75;

            percentComplete.Length = 0;
            percentComplete.Append("Loading Wave 10 of 10");
            wave10.Load(content, "Wave9.txt");
            loadingLength = 80;
            
            percentComplete.Length = 0;
            percentComplete.Append("Almost done");
            wave11.Load(content, "Wave10.txt");
            loadingLength = 85;

            // Waves are added only after all of them have loaded, and in file order Wave0 to
            // Wave10, so CurrentWave indexes them in that order.
            Waves.Add(wave1);
            Waves.Add(wave2);
            Waves.Add(wave3);
            Waves.Add(wave4);
            Waves.Add(wave5);
            Waves.Add(wave6);
            Waves.Add(wave7);
            Waves.Add(wave8);
            Waves.Add(wave9);
            Waves.Add(wave10);
            Waves.Add(wave11);
        }

        //Method: ResetLevel()
        //Pre: Level defined,LevelSpeed defined
        //Post: LevelSpeed reset and all blocks and items of every wave are reset
        //Desc: Method to reset the level.
        public void ResetLevel()                              //Resets the level position to start at the beginning
        {

            // This does not change the reversed flag or block order; a reversed level needs
            // UnReverseLevel as well.
            StopLevel();
            MaxYSpeed = INITIAL_LOW_SPEED;
            maxSpeedReached = false;
            MaxSpeedIncreaseTimer = 0f;

            for (int i = 0; i < Waves.Count(); i++)
            {
                Waves[i].CurrentBlocks.Reset();
                Waves[i].CurrentItems.Reset();
                // Every wave's texture goes back to y = -162 and its offset to zero, so each wave
                // restarts in the same place.
                Waves[i].WaveTexturePosition = new Vector2(0, -162);
                Waves[i].Position = Vector2.Zero;
                for (int j = 0; j < Waves[i].CurrentItems.ListOfItems.Count(); j++)  //Also have to reset all the power ups
                {
                    Waves[i].CurrentItems.ListOfItems[j].Reset();
                }
            }
        }

        //Method: ReverseLevel()
        //Pre: Level defined,LevelSpeed defined
        //Post: Level reversed and matches with last level
        //Desc: This method allows us to reverse the level so the player can play it in reverse
        public void ReverseLevel()
        {
            for (int i = 0; i < Waves.Count(); i++)         
            {
                // Reversing the list order keeps it sorted in spawn order once the positions below
                // are mirrored.
                Waves[i].CurrentBlocks.ListOfBlocks.Reverse();
                Waves[i].CurrentItems.ListOfItems.Reverse();
            }

            for (int i = 0; i < Waves.Count(); i++)
            {
                //Set Spawn points to be on the opposite end of the level
                for (int j = 0; j < Waves[i].CurrentBlocks.ListOfBlocks.Count; j++)
                {
                    // Mirrors y inside a wave of height LevelSize: newY = -LevelSize - oldY -
                    // Height. With LevelSize 1000, y = -100 and Height 50, the block moves to
                    // -950, so its top edge becomes the old bottom edge measured from the other
                    // end. InitialPosition is updated too, so a later reset keeps the mirrored
                    // layout.
                    Waves[i].CurrentBlocks.ListOfBlocks[j].Position = new Vector2(Waves[i].CurrentBlocks.ListOfBlocks[j].Position.X, ((-1 * (Waves[i]).LevelSize) - Waves[i].CurrentBlocks.ListOfBlocks[j].Position.Y) - Waves[i].CurrentBlocks.ListOfBlocks[j].Height);
                    Waves[i].CurrentBlocks.ListOfBlocks[j].InitialPosition = Waves[i].CurrentBlocks.ListOfBlocks[j].Position;
                }

                for (int j = 0; j < Waves[i].CurrentItems.ListOfItems.Count; j++)
                {
                    Waves[i].CurrentItems.ListOfItems[j].Position = new Vector2(Waves[i].CurrentItems.ListOfItems[j].Position.X, ((-1 * (Waves[i]).LevelSize) - Waves[i].CurrentItems.ListOfItems[j].Position.Y) - Waves[i].CurrentItems.ListOfItems[j].Height);
                    Waves[i].CurrentItems.ListOfItems[j].InitialPosition = Waves[i].CurrentItems.ListOfItems[j].Position;
                }
            }
        }

        /// <summary>
        /// Repeats the same mirror, which undoes itself: applying it twice gives back the original
        /// y and the original list order.
        /// </summary>
        public void UnReverseLevel()                        //This method unreverses the level if the player dies while in reverse mode
        {
            for (int i = 0; i < Waves.Count(); i++)
            {
                Waves[i].CurrentBlocks.ListOfBlocks.Reverse();
                Waves[i].CurrentItems.ListOfItems.Reverse();
            }

            for (int i = 0; i < Waves.Count(); i++)
            {
                //Set Spawn points to be on the opposite end of the level
                for (int j = 0; j < Waves[i].CurrentBlocks.ListOfBlocks.Count; j++)
                {
                    Waves[i].CurrentBlocks.ListOfBlocks[j].Position = new Vector2(Waves[i].CurrentBlocks.ListOfBlocks[j].Position.X, ((-1 * (Waves[i]).LevelSize) - Waves[i].CurrentBlocks.ListOfBlocks[j].Position.Y) - Waves[i].CurrentBlocks.ListOfBlocks[j].Height);
                    Waves[i].CurrentBlocks.ListOfBlocks[j].InitialPosition = Waves[i].CurrentBlocks.ListOfBlocks[j].Position;
                }

                for (int j = 0; j < Waves[i].CurrentItems.ListOfItems.Count; j++)
                {
                    Waves[i].CurrentItems.ListOfItems[j].Position = new Vector2(Waves[i].CurrentItems.ListOfItems[j].Position.X, ((-1 * (Waves[i]).LevelSize) - Waves[i].CurrentItems.ListOfItems[j].Position.Y) - Waves[i].CurrentItems.ListOfItems[j].Height);
                    Waves[i].CurrentItems.ListOfItems[j].InitialPosition = Waves[i].CurrentItems.ListOfItems[j].Position;
                }
            }
        }

        //Method: Update()
        //Pre: Level object defined with all Blocks inside of it
        //Post: Level updated and speed is changed if nececssary
        //Desc: This method is called every update frame. It is used to change the YSpeed of the Level
        //      and must update the actuall Stars speed because they don't have the same YSpeed as the blocks
        public void Update(Blocks currentBlocks, Stars currentStars, bool shipAlive, SoundBank soundBank, GameState.GameMode currentGameMode)
        {
            // The timer only counts down toward zero; it can end slightly below zero.
            if (MaxSpeedIncreaseTimer > 0)
            {
                MaxSpeedIncreaseTimer -= Program.ElapsedTime;
            }

            if (shipAlive)                                  //If the ship is alive we always speed the game up slightly
            {
                // Three acceleration bands: 30 units/s² below 300, 15 up to 700, then 6 above.
                // Going from 0 to 300 takes about 10 s, and from 300 to 700 about 27 s.
                if (Program.LevelSpeed < 300)               //If YSpeed is less than we go slower to allow time to leave lower portion of screen
                {
                    Program.LevelSpeed += Program.ElapsedTime * (SPEED_ACCELERATOR * 2);    //This allows us to speed up and slow down quicker
                }
                else if (Program.LevelSpeed < INITIAL_LOW_SPEED)
                {
                    Program.LevelSpeed += Program.ElapsedTime * (SPEED_ACCELERATOR);
                }
                else
                {
                    Program.LevelSpeed += Program.ElapsedTime * (SPEED_ACCELERATOR * .4f);
                }
            }
            else                                //If ship isn't alive we set the speed to zero
            {
                Program.LevelSpeed = 0;
            }

            // SuperSpeed skips the cap altogether. The cue plays only on the frame the cap is
            // first hit; speed exactly equal to the cap keeps the flag set, so the sound does not
            // repeat every frame.
            if (Program.LevelSpeed > MaxYSpeed && currentGameMode != GameState.GameMode.SuperSpeed)
            {
                Program.LevelSpeed = MaxYSpeed;
                if (!maxSpeedReached)
                {
                    soundBank.PlayCue("HighSpeedReached");
                }
                maxSpeedReached = true;
            }
            else if (Program.LevelSpeed < MaxYSpeed)
            {
                maxSpeedReached = false;
            }
            // Stars are given the level speed directly each frame, which replaces their default
            // speed of 50.
            for (int i = 0; i < currentStars.ListOfStars.Count(); i++)
            {
                currentStars.ListOfStars[i].Speed.Y = Program.LevelSpeed;
            }
        }
        #endregion
    }
}
