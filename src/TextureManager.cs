#region Using Statements
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;
#endregion

namespace HyperShip
{
    /// <summary>
    /// This class manages all the textures of the game.  It allows for multiple texture animation and provides the
    /// static textures.  Changing any of these textures changes everything.  In my observation, files can be reused
    /// and do not load multiple times.
    /// 
    /// The texture manager loads the initial textures into a list.
    /// </summary>
    public class TextureManager
    {
        #region Variables

        /// <summary>
        /// File location.
        /// </summary>
        private string fileLocation;

        /// <summary>
        /// Textures that are apart of this game.
        /// </summary>
        private List<Texture2D> textures;

        #endregion

        #region Properties

        /// <summary>
        /// Get/Set the textures of the blocks.
        /// </summary>
        public List<Texture2D> Textures
        {
            get { return textures; }
            // Assigning a new list replaces every texture ID at once; Items index into whatever
            // list is held here.
            set { textures = value; }
        }

        #endregion

        #region Constructor Region

        /// <summary>
        /// Texture manager constructor.  Contains a list of every texture in the game.
        /// </summary>
        /// <param name="content">The game's content manager.</param>
        public TextureManager(ContentManager content)
        {
            // A texture's ID is its position in this list, so the order of the Add calls below
            // must match Item's textureIDs (0 to 18). Inserting or removing an entry shifts every
            // later ID.
            Textures = new List<Texture2D>();

            //Insert all texture2d's into the "textures" list here.  The location is in the list (for reference in the editor) but
            //it is not read by the loader.
            Textures.Add(content.Load<Texture2D>("Units\\Coin1a"));//0-3
            Textures.Add(content.Load<Texture2D>("Units\\Coin1b"));
            Textures.Add(content.Load<Texture2D>("Units\\Coin1c"));
            Textures.Add(content.Load<Texture2D>("Units\\Coin1d"));

            Textures.Add(content.Load<Texture2D>("Units\\Coin2a"));//4-7
            Textures.Add(content.Load<Texture2D>("Units\\Coin2b"));
            Textures.Add(content.Load<Texture2D>("Units\\Coin2c"));
            Textures.Add(content.Load<Texture2D>("Units\\Coin2d"));

            Textures.Add(content.Load<Texture2D>("Items\\Coin3a"));//8-11
            Textures.Add(content.Load<Texture2D>("Items\\Coin3b"));
            Textures.Add(content.Load<Texture2D>("Items\\Coin3c"));
            Textures.Add(content.Load<Texture2D>("Items\\Coin3d"));

            Textures.Add(content.Load<Texture2D>("Items\\PowerShot"));//12
            Textures.Add(content.Load<Texture2D>("Items\\SlowDown"));//13
            Textures.Add(content.Load<Texture2D>("Items\\DestroyAll"));//14
            Textures.Add(content.Load<Texture2D>("Items\\Shield"));//15
            Textures.Add(content.Load<Texture2D>("Items\\MaxSpeed"));//16
            Textures.Add(content.Load<Texture2D>("Items\\Invinsible"));//17
            Textures.Add(content.Load<Texture2D>("Items\\FunSloth"));//18

            //remaining textures
            AddTexture("Particles\\Blue", content); //19
            // IDs continue from 20: Engine 20, Gray 21, Green 22 and 23, GreenSand 24, BrownLarge
            // 25, Orange 26, Purple 27, Red 28, Skull1 29, Brown 30, White 31, Yellow 32, Pink 33,
            // Orange again 34, All 35, FunInfusedLogo 36.
            AddTexture("Particles\\Engine", content);
            AddTexture("Particles\\Gray", content);
            AddTexture("Particles\\Green", content);
            // Loading the same asset again returns ContentManager's cached texture, so IDs 22 and
            // 23 share one Texture2D. The entry still holds an index, and removing it would
            // renumber everything after it.
            AddTexture("Particles\\Green", content); //dupe
            AddTexture("Particles\\GreenSand", content);
            AddTexture("Particles\\BrownLarge", content);
            AddTexture("Particles\\Orange", content);
            AddTexture("Particles\\Purple", content);
            AddTexture("Particles\\Red", content);
            AddTexture("Particles\\Skull1", content);
            AddTexture("Particles\\Brown", content);
            AddTexture("Particles\\White", content);
            AddTexture("Particles\\Yellow", content);
            AddTexture("Particles\\Pink", content);
            // Same asset as ID 26. It occupies ID 34 and shares that texture.
            AddTexture("Particles\\Orange", content);
            AddTexture("SpriteSheets\\All", content);
            AddTexture("Blocks\\FunInfusedLogo", content);

            //Done.
        }

        /// <summary>
        /// Load a texture into the texture manager.
        /// </summary>
        /// <param name="location">The location of the texture.</param>
        /// <param name="content">The game's content manager.</param>
        private void AddTexture(string location, ContentManager content)
        {
            // A missing asset makes Load throw a ContentLoadException out of the constructor.
            // Appending gives this texture the next free index as its ID.
            Textures.Add(content.Load<Texture2D>(location));
            fileLocation = location;
        }
        #endregion
    }
}
