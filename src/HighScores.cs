using System;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace HyperShip
{
    /// <summary>
    /// class derived from ObjectModel.Collection that stores
    /// a collection of high scores for display.
    /// </summary>
    public class HighScores : Collection<HighScore>
    {
        /// <summary>
        /// Sorting keeps only this many entries.
        /// </summary>
        private const int MAX_SCORES = 100;		// After this point, don't need to keep track of them

        private SpriteFont highScoresSpriteFont;
        public List<HighScore> FilteredHighScores;
        public HighScores(ContentManager content)
        {
            highScoresSpriteFont = content.Load<SpriteFont>(@"Fonts\ArcadeFontTexture");
            FilteredHighScores = new List<HighScore>();
        }

        /// <summary>
        /// Save the collection of high scores out to a file.
        /// </summary>
        public void SaveHighScores()
        {
            // open a file stream to write the high scores (if it exists, it gets overwritten)
            // open a storage container
            try
            {
                // sort the high scores
                SortHighScores();

                if (this.Count > MAX_SCORES + 100)
                {
                    int i = this.Count;
                    while (i > MAX_SCORES + 100)
                    {
                        this.Items.RemoveAt(i - 1);
                        i--;
                    }
                }

                // save the file
                if (Program.Device != null)
                {
                    // The container and file name must match LoadHighScore, or saved scores are
                    // never found.
                    using (StorageContainer container = OpenContainer(Program.Device, "HypershipT2"))
                    {
                        //Get the path of the save game
                        string filename = "HighScores.txt";

                        //Open the file, creating it if necessary
                        using (Stream stream = container.OpenFile(filename, FileMode.Create))
                        {
                            // convert the high score information to a string
                            string tempString = string.Empty;
                            // One encoded score per line. LoadHighScore reads it back line by line
                            // and skips blank lines.
                            foreach (HighScore highscore in this.Items)
                            {
                                tempString += highscore.Encode() + Environment.NewLine;
                            }

                            // write the text out to the stream
                            using (StreamWriter tempWriter = new StreamWriter(stream))
                                tempWriter.Write(tempString); // Write out the character string
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Blocks the calling thread until the container opens.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            // begin the asynchronous operation
            IAsyncResult asyncResult = storageDevice.BeginOpenContainer(saveGameName, null, null);

            // wait for the operation to finish
            asyncResult.AsyncWaitHandle.WaitOne();

            // get the opened container
            StorageContainer container = storageDevice.EndOpenContainer(asyncResult);
            asyncResult.AsyncWaitHandle.Close();

            return container;
        }

        /// <summary>
        /// Private helper method for if files already exist.
        /// </summary>
        private void SortHighScores()
        {
            List<HighScore> myList = new List<HighScore>();
            foreach (HighScore highscore in this.Items)
                myList.Add(highscore);

            // Sort uses HighScore's own comparison. The collection is emptied and refilled to take
            // that order.
            myList.Sort();

            // remove the items from the collection and add back in our
            // sorted list of items to get the collection in order
            this.Items.Clear();
            foreach (HighScore highscore in myList)
                this.Items.Add(highscore);

            // Entries past index MAX_SCORES are gathered first, then removed. Example: 130 scores,
            // indices 100 to 129 go and 100 remain.
            List<HighScore> tempList = new List<HighScore>();
            if (this.Items.Count > MAX_SCORES)
            {
                for (int i = MAX_SCORES; i < this.Items.Count; i++)
                    tempList.Add(this.Items[i]);
            }
            foreach (HighScore score in tempList)
            {
                this.Remove(score);
            }
        }

        /// <summary>
        /// Load the high scores out of a file.
        /// </summary>
        public void LoadHighScore()
        {
            try
            {
                if (Program.Device != null)
                {
                    using (StorageContainer container = OpenContainer(Program.Device, "HypershipT2"))
                    {
                        //Get the path of the save game
                        string filename = "HighScores.txt";

                        //Check to see whether the save exists.
                        if (!container.FileExists(filename))
                            // If not, return
                            return;

                        //Open the file
                        using (Stream stream = container.OpenFile(filename, FileMode.Open))
                        {
                            string temp = string.Empty;
                            using (StreamReader tempReader = new StreamReader(stream))
                            {
                                // Cleared only after the file opened. With no file, the scores in
                                // memory stay.
                                this.Items.Clear();
                                while ((temp = tempReader.ReadLine()) != null)
                                {
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        HighScore highscore = new HighScore();
                                        // If Decode throws, loading stops and the scores read so
                                        // far remain.
                                        highscore.Decode(temp);
                                        this.Items.Add(highscore);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
