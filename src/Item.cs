#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System;
#endregion

namespace HyperShip
{
    /// <summary>
    /// An item class/actor.  Used in collectible items like coins and power-ups.  Each item
    /// has its own particle effect and shows its score or text when collected.
    /// 
    /// Items can be sorted by their position.
    /// </summary>
    public class Item : IComparable
    {
        /// <summary>
        /// How long the player stays invinsible after collecting a magic star.
        /// </summary>
        private const float INVINSIBLE_TIME = 13f;

        /// <summary>
        /// Is this item currently active?
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is the current item a coin?
        /// </summary>
        public bool IsCoin;

        /// <summary>
        /// Position of the item.  (Also where the upper left corner is).
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// Where was the item originally?
        /// </summary>
        public Vector2 InitialPosition;

        /// <summary>
        /// How fast is the item moving?
        /// </summary>
        public Vector2 Speed;

        /// <summary>
        /// What direction is the item facing?
        /// </summary>
        public Vector2 Direction;

        /// <summary>
        /// What kind of item is the current item.
        /// </summary>
        public ItemType CurrentItemType;

        /// <summary>
        /// Width of the current item.
        /// </summary>
        public int Width;

        /// <summary>
        /// Height of the current item.
        /// </summary>
        public int Height;

        /// <summary>
        /// What is the texture(s) to the item?
        /// </summary>
        private List<int> textureIDs;

        /// <summary>
        /// What texture is the item currently using?
        /// </summary>
        public int CurrentTexture;

        /// <summary>
        /// How many textures are there in the current item?
        /// </summary>
        public int MaxTextures;

        /// <summary>
        /// How many points collecting the item is worth.
        /// </summary>
        public int Points;

        /// <summary>
        /// Does this item grant an extra nuke.
        /// </summary>
        public int DestroyAllBombs;

        /// <summary>
        /// How long the each item will have the score on the display before disappearing.
        /// </summary>
        public float ScoreDisplayTimer;

        /// <summary>
        /// What is the font for the Score item.
        /// </summary>
        private SpriteFont scoreSpriteFont;

        /// <summary>
        /// What is the current item's particle effect.
        /// </summary>
        public Particles CurrentParticles;

        /// <summary>
        /// What is the collission rectangle of the item.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                // The hit box is 3 pixels larger than the sprite on every side: a 32x32 item at
                // (100, 200) gives (97, 197, 38, 38).
                return new Rectangle(Convert.ToInt32(Position.X - 3),
                   Convert.ToInt32(Position.Y - 3), Width + 6, Height + 6);
            }
        }

        /// <summary>
        /// What is the current item's display text (such as the score or the power-up name.)
        /// </summary>
        public string DisplayText;

        /// <summary>
        /// String width for the current item's display text.
        /// </summary>
        int scoreStringWidth;

        /// <summary>
        /// String height of the current item's display text.
        /// </summary>
        int scoreStringHeight;

        /// <summary>
        /// Drawing color for the score.
        /// </summary>
        Microsoft.Xna.Framework.Color drawColor;

        /// <summary>
        /// Position of the center of a Score.
        /// </summary>
        Vector2 centerPosition;

        /// <summary>
        /// Scale used for the animation of a score item.
        /// </summary>
        float scoreDisplayScale;

        /// <summary>
        /// Seconds each animation frame is shown; AnimationTimer counts down from it.
        /// </summary>
        public float AnimationTime;

        public float AnimationTimer;

        /// <summary>
        /// Does this item have its own background.
        /// </summary>
        public bool HasBackground;

        /// <summary>
        /// Set false only for the three coin types.
        /// </summary>
        public bool KeepOnScreen;

        /// <summary>
        /// Default constructor for an item
        /// </summary>
        public Item()
        {
        }

        /// <summary>
        /// Constructor for an item.
        /// </summary>
        /// <param name="content">The content manager for the game.</param>
        /// <param name="initialItemType">The initial item type x.</param>
        public Item(ContentManager content, ItemType initialItemType)
        {
            // The font is loaded for every item; after the first load, ContentManager hands back
            // its cached copy.
            AnimationTime = 0.15f;
            AnimationTimer = AnimationTime;

            textureIDs = new List<int>();
            scoreSpriteFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");

            Active = true;
            Speed = Vector2.Zero;
            CurrentItemType = initialItemType;
            ScoreDisplayTimer = 1.0f; //one second.
            Points = 0;
            CurrentTexture = 0; //animatino texture.
            Direction = new Vector2(0, 1); //straight down...

            DestroyAllBombs = 0;

            HasBackground = false;
            KeepOnScreen = true;

            IsCoin = false;
            //Grab initial/default item data. ----------------------
            switch (CurrentItemType)
            {
                // Texture IDs are indices into TextureManager.Textures and must follow its load
                // order. Only coins and FunSloth have Points; power-ups keep 0, so collecting them
                // adds no score.
                case ItemType.YellowCoin:
                    CurrentParticles = new Particles(6, content, Particle.ParticleType.YellowLaser);
                    textureIDs.Add(0);
                    textureIDs.Add(1);
                    textureIDs.Add(2);
                    textureIDs.Add(3);
                    Points = 50;
                    DisplayText = "+" + Points.ToString();

                    KeepOnScreen = false;
                    IsCoin = true;
                    break;
                case ItemType.RedCoin:
                    CurrentParticles = new Particles(6, content, Particle.ParticleType.RedLaser);
                    textureIDs.Add(4);
                    textureIDs.Add(5);
                    textureIDs.Add(6);
                    textureIDs.Add(7);
                    Points = 500;
                    DisplayText = "+" + Points.ToString();

                    KeepOnScreen = false;
                    IsCoin = true;
                    break;
                case ItemType.GreenCoin:
                    CurrentParticles = new Particles(6, content, Particle.ParticleType.GreenLaser);
                    textureIDs.Add(8);
                    textureIDs.Add(9);
                    textureIDs.Add(10);
                    textureIDs.Add(11);
                    Points = 2500;
                    DisplayText = "+" + Points.ToString();

                    KeepOnScreen = false;
                    IsCoin = true;
                    break;
                case ItemType.PowerShot:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.Orange);
                    textureIDs.Add(12);
                    DisplayText = "PowerShot!";
                    HasBackground = true;
                    break;
                case ItemType.SlowDown:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.BlueLaser);
                    textureIDs.Add(13);
                    DisplayText = "SlowDown!";
                    HasBackground = true;
                    break;
                case ItemType.DestroyAll:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.GreenLaser);
                    textureIDs.Add(14);
                    DisplayText = "Destroy All!";
                    DestroyAllBombs = 1;
                    HasBackground = true;
                    break;
                case ItemType.Shield:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.BlueLaser);
                    textureIDs.Add(15);
                    DisplayText = "Shield!";
                    HasBackground = true;
                    break;
                case ItemType.MaxSpeed:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.BlueLaser);
                    textureIDs.Add(16);
                    DisplayText = "MaxSpeed!";
                    HasBackground = true;
                    break;
                case ItemType.Invinsible:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.BlueLaser);
                    textureIDs.Add(17);
                    DisplayText = "Magic Star!";
                    HasBackground = true;
                    break;
                case ItemType.FunSloth:
                    CurrentParticles = new Particles(8, content, Particle.ParticleType.Orange);
                    textureIDs.Add(18);
                    Points = 10000;
                    DisplayText = "+" + Points.ToString();
                    HasBackground = true;
                    break;
            }
            // Size comes from the first frame, so every frame of an item is taken to be that size.
            // An ItemType outside the switch leaves textureIDs empty and DisplayText null, and
            // this index throws.
            Width = Program.CurrentTextureManager.Textures[textureIDs[0]].Width;
            Height = Program.CurrentTextureManager.Textures[textureIDs[0]].Height;
            MaxTextures = textureIDs.Count;

            // Measured once at scale 1. The growing scale used in Draw is not included, so the
            // pop-up is centred on its unscaled size.
            Vector2 textWidth = scoreSpriteFont.MeasureString(DisplayText);
            scoreStringWidth = Convert.ToInt32(textWidth.X);
            scoreStringHeight = Convert.ToInt32(textWidth.Y);
        }

        /// <summary>
        /// Compare this item to another item.  The reason for this "CompareTo" is to sort items by their location.
        /// That is how the painters algorithm is used.
        /// </summary>
        /// <param name="obj">An object that is being compared (usually itself, to another item.)</param>
        public int CompareTo(object obj)
        {
            // Compares the other item's Y to this one, so a sort puts larger Y first: items at Y
            // 100 and 300 come out as 300, then 100. A non-Item, including null, throws.
            if (obj is Item)
            {
                return (obj as Item).Position.Y.CompareTo(this.Position.Y);
            }
            else
            {
                throw new ArgumentException("Error sorting items.");
            }
        }

        /// <summary>
        /// Resets the item's key parameters.
        /// </summary>
        public void Reset()
        {
            // Restores the runtime state the constructor sets; type, textures and points stay as
            // they are. InitialPosition is only assigned outside this class, so if it was never
            // set the item moves to (0, 0).
            AnimationTime = 0.15f;
            AnimationTimer = AnimationTime;

            Active = true;
            Speed = Vector2.Zero;
            ScoreDisplayTimer = 1.0f;
            CurrentTexture = 0;
            Position = InitialPosition;

        }

        public void Update(GameTime gameTime, Vector2 levelSpeed)
        {
            // Once Position.Y reaches 800, the timers and animation freeze. Update never moves the
            // item itself.
            if (Position.Y < 800)
            {
                // The score timer runs only after collection; Draw uses it for the fade and the
                // growth.
                if (!Active && ScoreDisplayTimer > 0)
                {
                    ScoreDisplayTimer -= Program.ElapsedTime;
                }

                // The timer can end below zero by up to one frame's time. Resetting drops that
                // overshoot, so the next frame is chosen on the update after it expires. Items
                // with a single texture wrap straight back to 0.
                if (AnimationTimer > 0)
                {
                    AnimationTimer -= Program.ElapsedTime;
                }
                else
                {
                    AnimationTimer = AnimationTime;
                    CurrentTexture++;
                    if (CurrentTexture > textureIDs.Count - 1)
                    {
                        CurrentTexture = 0;
                    }
                }
            }
        }

        public void UpdateParticles(Level currentLevel)
        {
            CurrentParticles.Update();
        }

        public void Draw(SpriteBatch spriteBatch, bool isEditor)
        {
            if (Active)
            {
                //Grab the correct texture and draw.
                spriteBatch.Draw(Program.CurrentTextureManager.Textures[textureIDs[CurrentTexture]]
                    , Position, Microsoft.Xna.Framework.Color.White);
            }
            else
            {
                // Colour is white times the timer, and scale is 2 minus the timer. At 1.0 the text
                // is full white at size 1; at 0.25 it is a quarter strength at size 1.75.
                if (ScoreDisplayTimer > 0)
                {
                    centerPosition = new Vector2(Position.X + Width / 2 - scoreStringWidth / 2,
                        Position.Y + Height / 2 - scoreStringHeight / 2);

                    //Control the score display (fade out, end state).
                    drawColor = Microsoft.Xna.Framework.Color.White * ScoreDisplayTimer;

                    scoreDisplayScale = (1.0f - ScoreDisplayTimer) + 1.0f;

                    spriteBatch.DrawString(scoreSpriteFont, DisplayText, centerPosition,
                        drawColor, 0.0f, Vector2.Zero, scoreDisplayScale, SpriteEffects.None, 0.0f);
                }
            }

            // Particles draw whether or not the item is active, so the collection burst stays
            // visible after the sprite is gone.
            CurrentParticles.Draw(spriteBatch);
        }

        /// <summary>
        /// Same as Draw, but the frame comes from the caller instead of CurrentTexture. It must be
        /// below MaxTextures, which is 4 for coins.
        /// </summary>
        public void DrawCoin(SpriteBatch spriteBatch, bool isEditor, int frame)
        {
            if (Active)
            {
                //Grab the correct texture and draw.
                spriteBatch.Draw(Program.CurrentTextureManager.Textures[textureIDs[frame]]
                    , Position, Microsoft.Xna.Framework.Color.White);
            }
            else
            {
                if (ScoreDisplayTimer > 0)
                {
                    centerPosition = new Vector2(Position.X + Width / 2 - scoreStringWidth / 2,
                        Position.Y + Height / 2 - scoreStringHeight / 2);

                    //Control the score display (fade out, end state).
                    drawColor = Microsoft.Xna.Framework.Color.White * ScoreDisplayTimer;

                    scoreDisplayScale = (1.0f - ScoreDisplayTimer) + 1.0f;

                    spriteBatch.DrawString(scoreSpriteFont, DisplayText, centerPosition,
                        drawColor, 0.0f, Vector2.Zero, scoreDisplayScale, SpriteEffects.None, 0.0f);
                }
            }

            CurrentParticles.Draw(spriteBatch);
        }

        /// <summary>
        /// What to do in game when an item is collected.
        /// </summary>
        /// <param name="currentShip">Currect player ship.</param>
        /// <param name="soundBank">Current sound bank.</param>
        /// <param name="currentGameMode">Current GameMode.</param>
        public void Collected(Ship currentShip, SoundBank soundBank, GameState.GameMode currentGameMode)
        {
            // Clearing Active hides the sprite and starts the score pop-up countdown in Update.
            // The score gain is Points times the multiplier: a red coin at multiplier 3 adds 1500.
            Active = false;
            currentShip.Score += Points * currentShip.CoinScoreMultipler;
            // The cap is checked before adding. Since an item grants 0 or 1, a count below 3 never
            // goes past 3 through collection.
            if (currentShip.DestroyAllBombs < 3)
            {
                currentShip.DestroyAllBombs += DestroyAllBombs;
            }
            // The item's centre is the explosion origin; Draw later overwrites this field with the
            // text position.
            centerPosition = new Vector2(Position.X + Width / 2, Position.Y + Height / 2);

            CurrentParticles.StartExplosion(centerPosition);

            switch (CurrentItemType)
            {
                case ItemType.YellowCoin:
                    // Every coin type adds one to CurrentCoinCount. The 100th since the last reset
                    // raises the multiplier, up to 5, and clears the count. In CoinDown mode, or
                    // once the multiplier is at 5, the count keeps rising without reset. Coins
                    // gained: yellow 1, red 5, green 10.
                    currentShip.CurrentCoinCount++;
                    currentShip.Coins++;
                    if (currentShip.CurrentCoinCount > 99 && currentShip.CoinScoreMultipler < 5 && currentGameMode != GameState.GameMode.CoinDown)
                    {
                        soundBank.PlayCue("Multiplier");
                        currentShip.CurrentCoinCount = 0;
                        currentShip.MultiplierIncreasedTimer = 1.5f;
                        currentShip.CoinScoreMultipler++;
                    }
                    else
                    {
                        soundBank.PlayCue("PickupCoin");
                    }
                    break;
                case ItemType.RedCoin:
                    currentShip.CurrentCoinCount++;
                    currentShip.Coins += 5;
                    if (currentShip.CurrentCoinCount > 99 && currentShip.CoinScoreMultipler < 5 && currentGameMode != GameState.GameMode.CoinDown)
                    {
                        soundBank.PlayCue("Multiplier");
                        currentShip.CurrentCoinCount = 0;
                        currentShip.MultiplierIncreasedTimer = 1.5f;
                        currentShip.CoinScoreMultipler++;
                    }
                    else
                    {
                        soundBank.PlayCue("PickupCoin");
                    }
                    break;
                case ItemType.GreenCoin:
                    currentShip.CurrentCoinCount++;
                    currentShip.GreenCoinCount++;
                    currentShip.Coins += 10;
                    if (currentShip.CurrentCoinCount > 99 && currentShip.CoinScoreMultipler < 5 && currentGameMode != GameState.GameMode.CoinDown)
                    {
                        soundBank.PlayCue("Multiplier");
                        currentShip.CurrentCoinCount = 0;
                        currentShip.MultiplierIncreasedTimer = 1.5f;
                        currentShip.CoinScoreMultipler++;
                    }
                    else
                    {
                        soundBank.PlayCue("PickupCoin");
                    }
                    break;
                case ItemType.SlowDown:
                    currentShip.SlowDownGame = true;
                    soundBank.PlayCue("PowerUp");
                    break;
                case ItemType.PowerShot:
                    soundBank.PlayCue("PowerUp");
                    // Sets rather than adds, so a second PowerShot restarts the timer at 20.
                    currentShip.PowerShotTimer = 20;
                    break;
                case ItemType.DestroyAll:
                    // The bomb itself was already granted above through DestroyAllBombs; this case
                    // only plays the cue.
                    soundBank.PlayCue("PowerUp");
                    break;
                case ItemType.Shield:
                    soundBank.PlayCue("ShieldUp");
                    currentShip.HasShield = true;
                    break;
                case ItemType.MaxSpeed:
                    currentShip.MaxSpeedGame = true;
                    soundBank.PlayCue("PowerUp");
                    break;
                case ItemType.Invinsible:
                    soundBank.PlayCue("Invinsible");
                    // Clears the respawn timer and starts the 13-second star timer; a second star
                    // restarts it.
                    currentShip.InvunerableOnRespawnTimer = 0;
                    currentShip.InvinsibleTimer = INVINSIBLE_TIME;
                    break;
                case ItemType.FunSloth:
                    soundBank.PlayCue("FunSloth");
                    currentShip.CollectedSloth = true;
                    Program.FunModeUnlocked = true;
                    break;
            }
        }
    }
}
