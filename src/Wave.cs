/*
 * Builds one wave of the game. The constructor picks a level length and a banner texture from the
 * wave number and places the banner just above the screen, and Draw shows that banner while it is
 * in range. Load reads a wave text file from title storage, clearing and then refilling the block
 * and item lists. In the file, empty lines and lines starting with '-' are skipped, each '*END*'
 * line moves on to the next section, and every other line is comma-separated: type, x, y and, for
 * blocks, a horizontal speed.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
#endregion //using

namespace HyperShip
{
	/// <summary>
	/// Handles the loading of a wave into the game
	/// </summary>
	public class Wave
	{
        #region Variables
		private Texture2D waveTexture;
        public Blocks CurrentBlocks;
        public Items CurrentItems;
        public bool IsEditor;

        public Vector2 Position;
        public Vector2 WaveTexturePosition;

        private Block newBlock;
        private Item newItem;

        public int WaveNumber;

        public int Width;
        public int Height;
        /// <summary>
        /// Level length for this wave; 33000 unless the wave number's case below sets another
        /// value.
        /// </summary>
        public float LevelSize;

        /// <summary>
        /// Fields of the line being parsed; overwritten for each line in Load.
        /// </summary>
        private string[] fieldValues;

        private char[] delimiterChars = { ',' };
        private StreamReader levelFileStream;

        /// <summary>
        /// Section that Load is filling; reset to Blocks at the start of each load and advanced by
        /// each '*END*' line.
        /// </summary>
        private LoadType thisLoadType;
        private string thisLine;
        /// <summary>
        /// Count of block lines read so far in this load, used as the next BlockID.
        /// </summary>
        private int blockCount;

        /// <summary>
        /// Loading type for wave
        /// </summary>
        public enum LoadType
        {
            /// <summary>
            /// Load moves between sections with += 1, so Items must stay exactly one above Blocks;
            /// after a second '*END*' the value is 2, which no case handles, so later lines are
            /// split and ignored.
            /// </summary>
            Blocks = 0,
            Items = 1,
        };
        #endregion //variables

        /// <summary>
        /// Constructor for wave
        /// </summary>
        /// <param name="content">Contentmanager</param>
        /// <param name="waveNumber">Wave number used to display text</param>
		public Wave(ContentManager content, int waveNumber)
		{
            CurrentBlocks = new Blocks(content);
            CurrentItems = new Items(content);
            IsEditor = false;
            Position = Vector2.Zero;
            WaveNumber = waveNumber;
            LevelSize = 33000.0f;

            // Wave 3 has no LevelSize of its own and keeps the 33000 default. A number outside 1
            // to 11 leaves waveTexture null, so reading its Height below throws
            // NullReferenceException.
            switch (WaveNumber)
            {
                case 1:
                    LevelSize = 33000.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave1");
                    break;
                case 2:
                    LevelSize = 35000.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave2");
                    break;
                case 3:
                    waveTexture = content.Load<Texture2D>("UI\\Wave3");
                    break;
                case 4:
                    LevelSize = 33500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave4");
                    break;
                case 5:
                    LevelSize = 34500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave5");
                    break;
                case 6:
                    LevelSize = 28500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave6");
                    break;
                case 7:
                    LevelSize = 33500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave7");
                    break;
                case 8:
                    LevelSize = 33500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave8");
                    break;
                case 9:
                    LevelSize = 34500.0f;
                    waveTexture = content.Load<Texture2D>("UI\\Wave9");
                    break;
                case 10:
                    LevelSize = 35000.0f;
                    // Waves 10 and 11 share the final banner.
                    waveTexture = content.Load<Texture2D>("UI\\WaveFinal");
                    break;
                // Wave 11 loads the final banner, but Draw never shows it for this wave.
                case 11:
                    LevelSize = 10000.0f;
                    waveTexture = content.Load<Texture2D>("UI\\WaveFinal");
                    break;
            }

            // Puts the banner's bottom edge 10 pixels above the top of the screen; a
            // 100-pixel-tall texture starts at Y = -110.
            WaveTexturePosition = new Vector2(0.0f, -waveTexture.Height - 10);

            Width = waveTexture.Width;
            Height = waveTexture.Height;
		}

        /// <summary>
        /// Draws the wave text
        /// </summary>
        /// <param name="spriteBatch">Spritebatch</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Skips drawing for wave 11 and above, and once the banner's Y has reached 800.
            if (!(WaveNumber >= 11 || (WaveTexturePosition.Y >= 800)))
            {
                // Convert.ToInt32 rounds to the nearest whole pixel, with halves going to the even
                // number, so Y = -109.5 becomes -110.
                spriteBatch.Draw
                (
                    waveTexture, 
                    new Rectangle
                    (
                        Convert.ToInt32(WaveTexturePosition.X), 
                        Convert.ToInt32(WaveTexturePosition.Y), 
                        Width, 
                        Height
                    ), 
                    Color.White
                );
            }
        }

        /// <summary>
        /// Loads the block data from the strong to create the wave (level)
        /// </summary>
        /// <param name="levelName">Name of the wave file</param>
        public void Load(ContentManager content, string levelName)
        {
            // Resets the parsing state and empties both lists, so a second call replaces the
            // previous wave instead of adding to it.
            thisLoadType = LoadType.Blocks;
            thisLine = string.Empty;

            blockCount = 0;

            CurrentItems.ListOfItems.Clear();
            CurrentBlocks.ListOfBlocks.Clear();

            //Load the file
            Stream file = TitleContainer.OpenStream("Waves/" + levelName);
            levelFileStream = new StreamReader(file);

            //Read from the file process
            while ((thisLine = levelFileStream.ReadLine()) != null)
            {
                //Only process if we're not processing a comment out line
                if (thisLine.Length > 0 && thisLine[0].ToString() != "-")
                {
                    //End of section, move to the next
                    if (thisLine == "*END*")
                    {
                        thisLoadType += 1;
                    }
                    else
                    {
                        //Comma delimited values to load
                        fieldValues = thisLine.Split(delimiterChars);

                        // Each field is parsed with Convert.ToInt64, so text that is not a whole
                        // number throws FormatException and stops the load.
                        switch (thisLoadType)
                        {
                            //Load the blocks
                            case LoadType.Blocks:
                                newBlock = new Block
                                (
                                    content,
                                    (Block.BlockType)Convert.ToInt64(fieldValues[0])
                                );
                                newBlock.Position = new Vector2
                                (
                                    Convert.ToInt64(fieldValues[1]),
                                    Convert.ToInt64(fieldValues[2])
                                );
                                newBlock.InitialPosition = newBlock.Position;
                                // IDs follow block order in the file from zero, so the third block
                                // line gets ID 2; item lines do not advance the count.
                                newBlock.BlockID = blockCount;
                                //Space bees have a speed that is different from other blocks
                                if (newBlock.CurrentBlockType == Block.BlockType.SpaceBees)
                                {
                                    // Vertical speed is fixed by type (50 for space bees, 25 for
                                    // the three deflectors, 0 otherwise). Only the horizontal
                                    // speed comes from the fourth field, which every block line
                                    // must have or indexing throws IndexOutOfRangeException.
                                    newBlock.Speed = new Vector2(Convert.ToInt64(fieldValues[3]), 50.0f);
                                }
                                else if  (newBlock.CurrentBlockType == Block.BlockType.DeflectorBlue || 
                                    newBlock.CurrentBlockType == Block.BlockType.DeflectorGreen ||
                                    newBlock.CurrentBlockType == Block.BlockType.DeflectorRed)
                                {
                                    newBlock.Speed = new Vector2(Convert.ToInt64(fieldValues[3]), 25.0f);
                                }
                                else
                                {
                                    newBlock.Speed = new Vector2(Convert.ToInt64(fieldValues[3]), 0.0f);
                                }
                                CurrentBlocks.ListOfBlocks.Add(newBlock);
                                blockCount++;
                                break;
                            //Load the items
                            case LoadType.Items:
                                // Item lines use only the type and position fields; any extra
                                // fields are ignored.
                                newItem = new Item
                                (
                                    content,
                                    (ItemType)Convert.ToInt64(fieldValues[0])
                                );
                                newItem.Position = new Vector2
                                (
                                    Convert.ToInt64(fieldValues[1]),
                                    Convert.ToInt64(fieldValues[2])
                                );
                                // Stores the loaded position a second time in InitialPosition, as
                                // is done for blocks.
                                newItem.InitialPosition = newItem.Position;
                                CurrentItems.ListOfItems.Add(newItem);
                                break;
                        }
                    }
                }
            }

            // Closing this reader after the last line also closes the underlying file stream.
            levelFileStream.Close();
        }
	}
}
