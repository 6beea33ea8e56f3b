/*
 * Models one obstacle or target block in a vertically scrolling level: it holds its sprite region,
 * size, score value, health, particle effect and timers, and derives its collision rectangle or
 * circle from its position on each read. The typed constructor fills these values from a per-type
 * table, and the content-only constructor builds a logo block whose type stays null. Each frame
 * the caller runs Update, which advances rotation, hit, blink and score timers, moves and wraps
 * the block horizontally, and deactivates it once it falls far enough below the camera. Draw or
 * DrawLogo then renders it. Hit sets HitTimer, which Update counts down and Draw reads to show the
 * hit image. Destroyed marks the block inactive, which hides its sprite and starts the
 * score-display countdown.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace HyperShip
{
    /// <summary>
    /// Sorting compares the other block's Y with this one's, so a sort puts blocks with larger Y
    /// first.
    /// </summary>
    public class Block : IComparable
    {
        /// <summary>
        /// Only Active blocks draw their sprite and run the hit, blink and movement steps in
        /// Update. Inactive blocks still draw particles and count down ScoreDisplayTimer.
        /// </summary>
        public enum BlockStatus
        {
            Active, Inactive
        }

        /// <summary>
        /// Each member has an explicit number, so a stored numeric value keeps naming the same
        /// member even if the members are reordered.
        /// </summary>
        public enum BlockType
        {
            Blue = 1,
            Green = 2,
            Orange = 3,
            Red = 4,
            SmallAsteroid1 = 5,
            SmallAsteroid2 = 6,
            MediumAsteriod1 = 7,
            MediumAsteroid2 = 8,
            BigAsteroid1 = 9,
            BigAsteroid2 = 10,
            GreenSquare = 11,
            GreenLong = 12,
            SpaceMine = 13,
            OrangeCracked1 = 14,
            GreenSand = 15,
            BlueWithEye = 16,
            Bars1 = 17,
            Bars2 = 18,
            GreenWithHole = 19,
            OrangeCracked2 = 20,
            Bars3 = 21,
            Purple = 22,
            Skull1 = 23,
            Yellow = 24,
            White = 25,
            YellowSand = 26,
            WhiteSquare = 27,
            DeflectorRed = 28,
            DeflectorBlue = 29,
            DeflectorGreen = 30,
            BlueSand = 31,
            WhiteSand = 32,
            BlackSand = 33,
            YellowFace = 34,
            SpaceBees = 35,
            Black = 36,
            Logo = 37,
        }

        #region Fields

        /// <summary>
        /// Value that Hit writes into HitTimer. Update subtracts Program.ElapsedTime from it, and
        /// Draw shows the hit image while it is above zero.
        /// </summary>
        private const float HIT_TIME = 0.1f;
        /// <summary>
        /// Length of one blink cycle. BlinkTimer counts down from this value, and Draw shows the
        /// blink frame while the timer is above 0.8 of it, so from 1.0 down to 0.8.
        /// </summary>
        private const float BLINK_TIME = 1f;
        /// <summary>
        /// Interval between new random horizontal speeds for SpaceBees blocks.
        /// </summary>
        private const float SPEED_CHANGE_TIME = 0.25f;

        /// <summary>
        /// Measured size of the logo's score string. Only the content-only constructor sets it.
        /// </summary>
        private Vector2 textSize;
        private Vector2 direction;

        /// <summary>
        /// Loaded only by the content-only constructor. Typed blocks take their score-string size
        /// from the Points table at the end of their constructor instead.
        /// </summary>
        private SpriteFont scoreSpriteFont;

        /// <summary>
        /// True only for blocks built by the content-only constructor.
        /// </summary>
        private bool isLogo;
        /// <summary>
        /// Instance that the CollissionCircle getter refills and returns on every read.
        /// </summary>
        private Circle collissionCircle;

        private Vector2 centerPosition;

        /// <summary>
        /// Counts down to the next SpaceBees speed change. It starts at 0, so the first Update of a
        /// bee picks a speed at once.
        /// </summary>
        private float speedChangeTimer;
        

        public int BlockID;
        /// <summary>
        /// Top-left corner in level coordinates. Drawing, the collision shapes, the horizontal wrap
        /// and the camera-distance check all read it.
        /// </summary>
        public Vector2 Position;
        public Vector2 InitialPosition;
        /// <summary>
        /// Velocity that Update adds, scaled by Program.ElapsedTime, but only while Speed.X is
        /// nonzero.
        /// </summary>
        public Vector2 Speed;
        public BlockStatus CurrentBlockStatus;
        /// <summary>
        /// Null for the logo block built without a type. A null value matches no case in this
        /// class's switches.
        /// </summary>
        public BlockType? CurrentBlockType;
        /// <summary>
        /// Pixel size of DisplayString. For the logo it is measured with the font; for typed blocks
        /// it comes from the table keyed by Points.
        /// </summary>
        public int ScoreStringWidth;
        public int ScoreStringHeight;
        public string DisplayString;
        public float HitTimer;
        public float BlinkTimer;
        public Texture2D HitTexture;
        public bool IsBlinking;
        public float Rotation;
        public float RotationSpeed;
        public Vector2 RotationCenterPosition;
        public Rectangle BlinkRectangle;
        public Rectangle HitTextureRectangle;
        /// <summary>
        /// Set to true for the medium and big asteroid types.
        /// </summary>
        public bool UseCircle;
        public bool UsePixelCollissions;
        public Rectangle SourceRectangle;
        public bool UseSourceRectangle;
        public bool Destroyable;
        /// <summary>
        /// Starts at 75 for typed blocks and 180 for the logo. Some types lower it: 50 for
        /// SpaceMine, 125 for the deflectors, 1 for the sand types and SpaceBees.
        /// </summary>
        public int Health;
        /// <summary>
        /// Particle effect drawn by Draw and DrawLogo even after the block is inactive.
        /// </summary>
        public Particles CurrentParticles;
        public int Width;
        public int Height;
        public int Points;
        /// <summary>
        /// Starts at 1. Update lowers it only while the block is Inactive, so it measures time
        /// since deactivation.
        /// </summary>
        public float ScoreDisplayTimer;
        /// <summary>
        /// Copy of Health taken after all per-type overrides in each constructor.
        /// </summary>
        public int InitialHealth;
        public bool CauseDeflection;
        public int StartPosition;
        /// <summary>
        /// Size of the collision rectangle placed at the origin, without the block's position.
        /// </summary>
        public Rectangle TempCollissionRectangle;

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt from Position, Width and Height on every read by shrinking the sprite box by a
        /// per-type inset. For example, a default 64x64 block at (100, 200) gives (104, 204, 56,
        /// 56). Convert.ToInt32 rounds the float position to the nearest integer. A block from the
        /// content-only constructor has a null type, which matches no case, so it takes the default
        /// inset. The Logo case applies only to a block given Logo as its type.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                switch (CurrentBlockType)
                {
                    case BlockType.Black:
                    case BlockType.BlueWithEye:
                    case BlockType.GreenSand:
                        return new Rectangle(Convert.ToInt32(Position.X + 4), Convert.ToInt32(Position.Y + 4), Width - 8, Height - 8);
                        break;
                    case BlockType.Logo:
                        // No inset on the left or top sides; only the bottom 30 pixels are cut
                        // off.
                        return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height - 30);
                        break;
                    case BlockType.SmallAsteroid1:
                    case BlockType.SmallAsteroid2:
                        // Each side is inset by 3, so a 64x64 small asteroid gets a 58x58 box.
                        return new Rectangle(Convert.ToInt32(Position.X + 3), Convert.ToInt32(Position.Y + 3), Width - 6, Height - 6);
                        break;
                    case BlockType.MediumAsteriod1:
                    case BlockType.MediumAsteroid2:
                        // Same 3-pixel inset, so a 256x256 medium asteroid gets a 250x250 box.
                        return new Rectangle(Convert.ToInt32(Position.X + 3), Convert.ToInt32(Position.Y + 3), Width - 6, Height - 6);
                        break;
                    case BlockType.BigAsteroid1:
                    case BlockType.BigAsteroid2:
                    case BlockType.GreenSquare:
                    case BlockType.GreenLong:
                    case BlockType.SpaceMine:
                    case BlockType.OrangeCracked1:
                        // Each side is inset by 6. A 512 big asteroid becomes 500x500, and
                        // GreenLong's 64x320 becomes 52x308.
                        return new Rectangle(Convert.ToInt32(Position.X + 6), Convert.ToInt32(Position.Y + 6), Width - 12, Height - 12);
                        break;
                    case BlockType.Bars1:
                        // Inset 12 horizontally and 4 vertically, so a 64x64 block gives a 40x56
                        // box.
                        return new Rectangle(Convert.ToInt32(Position.X + 12), Convert.ToInt32(Position.Y + 4), Width - 24, Height - 8);
                        break;
                    case BlockType.Bars2:
                        // The reverse of Bars1: inset 4 horizontally and 12 vertically, giving
                        // 56x40.
                        return new Rectangle(Convert.ToInt32(Position.X + 4), Convert.ToInt32(Position.Y + 12), Width - 8, Height - 24);
                        break;
                    case BlockType.SpaceBees:
                        // Inset 12 on every side, so a 64x64 bee gives a 40x40 box.
                        return new Rectangle(Convert.ToInt32(Position.X + 12), Convert.ToInt32(Position.Y + 12), Width - 24, Height - 24);
                        break;
                    default:
                        return new Rectangle(Convert.ToInt32(Position.X + 4), Convert.ToInt32(Position.Y + 4), Width - 8, Height - 8);
                        break;
                }
            }
        }

        /// <summary>
        /// Recomputes the center and radius from the current Position each time, then writes them
        /// into the shared collissionCircle and returns it. The radius comes from Width alone, so
        /// the shape fits square blocks. For a 256-wide medium asteroid at (0, 0), the center is
        /// (128, 128) and the radius is 124.
        /// </summary>
        public Circle CollissionCircle
        {
            get
            {
                // Width / 2 and Height / 2 are integer divisions done before they are added to the
                // float position, so an odd size drops the half pixel. A width of 65 gives an
                // offset of 32.
                centerPosition = new Vector2(Position.X + Width / 2, Position.Y + Height / 2);
                collissionCircle.Radius = Width / 2 - 4;
                collissionCircle.Center = centerPosition;
                return collissionCircle;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// For this block at Y 100 and the other at Y 300, 300.CompareTo(100) returns 1, so this
        /// block sorts after the other. A null argument or a non-Block fails the type test and
        /// throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Block)
            {
                Block otherBlock = obj as Block;
                return otherBlock.Position.Y.CompareTo(Position.Y);
            }
            else
                throw new ArgumentException("Error sorting blocks.");
        }

        /// <summary>
        /// Builds the logo block. It first sets shared defaults and then overrides several of them:
        /// Destroyable becomes true, StartPosition becomes 11 and Points becomes 500. It loads its
        /// own font and hit texture, creates 100 particles, and takes its size from texture 36 of
        /// Program.CurrentTextureManager. That manager must therefore be loaded before this
        /// constructor runs.
        /// </summary>
        public Block(ContentManager content)
        {
            scoreSpriteFont = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");
            direction = new Vector2(0, 1);
            CurrentBlockType = null;
            CurrentBlockStatus = BlockStatus.Active;
            UsePixelCollissions = false;
            Destroyable = false;
            Health = 180;
            HitTimer = 0;
            StartPosition = 0;
            ScoreDisplayTimer = 1f;
            InitialHealth = 0;
            UseCircle = false;

            // Everything from here on overrides the defaults set above, so this block ends up
            // Destroyable with StartPosition 11. Health stays 180.
            CurrentParticles = new Particles(100, content, Particle.ParticleType.ElnoRiaIntro);
            HitTexture = content.Load<Texture2D>(@"Blocks\ElnoRiaLogoHit");
            Destroyable = true;
            Points = 500;
            StartPosition = 11;
            UseSourceRectangle = true;
            SourceRectangle = new Rectangle(0, 0, 555, 160);
            // DisplayString becomes "+500". Its measured float size is rounded to integers for the
            // width and height fields.
            DisplayString = "+" + Points.ToString();
            textSize = scoreSpriteFont.MeasureString(DisplayString);
            ScoreStringWidth = Convert.ToInt32(textSize.X);
            ScoreStringHeight = Convert.ToInt32(textSize.Y);

            // DrawLogo draws this same texture at its natural size when not hit, so Width and
            // Height match what appears on screen.
            Width = Program.CurrentTextureManager.Textures[36].Width;
            Height = Program.CurrentTextureManager.Textures[36].Height;
            InitialHealth = Health;
            isLogo = true;
            collissionCircle = new Circle();

            Speed = Vector2.Zero;
            IsBlinking = false;
            Rotation = 0f;
            RotationSpeed = 0f;

            speedChangeTimer = 0f;

            // Uses the full Width and Height. The typed constructor instead uses the inset
            // collision rectangle's size.
            TempCollissionRectangle = new Rectangle(0, 0, Width, Height);
        }

        /// <summary>
        /// Builds a block of the given type. Defaults are set first, and the switch then overrides
        /// points, sprite region, size, particles and, for some types, health and flags. The tail
        /// of the constructor reads the values the switch produced, so those steps must stay after
        /// it. CurrentBlockType is assigned before the switch because both the switch and the
        /// CollissionRectangle getter read it.
        /// </summary>
        public Block(ContentManager content, BlockType initialBlockType)
        {
            direction = new Vector2(0, 1);
            CurrentBlockType = initialBlockType;
            CurrentBlockStatus = BlockStatus.Active;
            UsePixelCollissions = false;
            Destroyable = false;
            Health = 75;
            HitTimer = 0;
            Points = 0;
            StartPosition = 0;
            ScoreDisplayTimer = 1f;
            InitialHealth = 0;
            UseCircle = false;
            UseSourceRectangle = false;
            isLogo = false;
            // collissionCircle is never created in this constructor, so reading CollissionCircle on
            // a typed block depends on what Circle does when it is left at its default value.
            Speed = Vector2.Zero;
            CauseDeflection = false;

            speedChangeTimer = 0f;

            // Each listed case creates 25 particles and sets a source region on the shared sprite
            // sheet that Draw uses, with Width and Height equal to that region's size. Logo and
            // any unlisted value reach default and keep the values set above: Points 0, Width and
            // Height 0, and no Particles created.
            switch (CurrentBlockType)
            {
                case BlockType.Bars1:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(960, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Bars2:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Gray);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1024, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Bars3:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Gray);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(960, 64, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Blue:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Blue);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(000, 000, 64, 064);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.BlueWithEye:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Blue);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(832, 0, 64, 64);
                    // Alternate region that Draw shows during the blink window. BlinkTimer starts
                    // full, so the first blink frame appears as soon as the block is active.
                    BlinkRectangle = new Rectangle(896, 0, 64, 64);
                    BlinkTimer = BLINK_TIME;
                    Width = 64;
                    Height = 64;
                    IsBlinking = true;
                    break;
                case BlockType.Green:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Green);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(064, 000, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.GreenWithHole:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Green);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1088, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Orange:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(128, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Red:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Red);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(192, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                // Small asteroids are Destroyable and spin at RotationSpeed 2. Update advances
                // Rotation, but Draw here does not apply it.
                case BlockType.SmallAsteroid1:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.SmallAsteroid);
                    Points = 150;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(256, 0, 64, 64);
                    HitTextureRectangle = new Rectangle(320, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    RotationSpeed = 2f;
                    break;
                case BlockType.SmallAsteroid2:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.SmallAsteroid);
                    Points = 150;
                    StartPosition = 10;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(384, 0, 64, 64);
                    HitTextureRectangle = new Rectangle(448, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    RotationSpeed = 2f;
                    break;
                // Medium asteroids set UseCircle and use 256x256 regions. Their lower rotation
                // speed is 0.5.
                case BlockType.MediumAsteriod1:       
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.SmallAsteroid);
                    Points = 300;
                    StartPosition = 35;
                    UseCircle = true;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(0, 65, 256, 256);
                    Width = 256;
                    Height = 256;
                    RotationSpeed = 0.5f;
                    break;
                case BlockType.MediumAsteroid2:           
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.SmallAsteroid);
                    Points = 300;
                    StartPosition = 44;
                    UseCircle = true;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(252, 65, 256, 256);
                    Width = 256;
                    Height = 256;
                    RotationSpeed = 0.5f;
                    break;
                // Big asteroids use 512x512 regions, give 600 points and use the LargeAsteroid
                // particle type.
                case BlockType.BigAsteroid1:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.LargeAsteroid);
                    Points = 600;
                    StartPosition = 76;
                    UseCircle = true;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(0, 320, 512, 512);
                    Width = 512;
                    Height = 512;
                    RotationSpeed = 0.5f;
                    break;
                case BlockType.BigAsteroid2:             
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.LargeAsteroid);
                    Points = 600;
                    StartPosition = 69;
                    UseCircle = true;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 320, 512, 512);
                    Width = 512;
                    Height = 512;
                    RotationSpeed = 0.5f;
                    break;
                case BlockType.GreenSquare:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Green);
                    Points = 400;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(576, 0, 128, 128);
                    Width = 128;
                    Height = 128;
                    break;
                case BlockType.WhiteSquare:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 400;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(576, 128, 128, 128);
                    Width = 128;
                    Height = 128;
                    break;
                case BlockType.GreenLong:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Green);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(704, 0, 64, 320);
                    Width = 64;
                    Height = 320;
                    break;
                // The mine has less health than the default (50 instead of 75) and the fastest
                // rotation, 5.
                case BlockType.SpaceMine:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 250;
                    StartPosition = 11;
                    Health = 50;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(768, 0, 64, 64);
                    HitTextureRectangle = new Rectangle(768, 64, 64, 64);
                    Width = 64;
                    Height = 64;
                    RotationSpeed = 5f;
                    break;
                // The three deflectors share health 125, CauseDeflection, and the same hit region.
                // They differ only in their normal sprite region.
                case BlockType.DeflectorRed:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 350;
                    StartPosition = 11;
                    Health = 125;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(768, 128, 64, 64);
                    HitTextureRectangle = new Rectangle(768, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    CauseDeflection = true;
                    RotationSpeed = 5f;
                    break;
                case BlockType.DeflectorBlue:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 350;
                    StartPosition = 11;
                    Health = 125;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1024, 64, 64, 64);
                    HitTextureRectangle = new Rectangle(768, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    CauseDeflection = true;
                    RotationSpeed = 5f;
                    break;
                case BlockType.DeflectorGreen:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 350;
                    StartPosition = 11;
                    Health = 125;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1024, 128, 64, 64);
                    HitTextureRectangle = new Rectangle(768, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    CauseDeflection = true;
                    RotationSpeed = 5f;
                    break;
                case BlockType.OrangeCracked1:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1152, 0, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.OrangeCracked2:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Orange);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(1152, 64, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                // The sand types have Health 1. UsePixelCollissions is set to false again here,
                // which matches the default above.
                case BlockType.GreenSand:
                    Health = 1;
                    UsePixelCollissions = false;
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.GreenSand);
                    Points = 200;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 000, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.BlueSand:
                    Health = 1;
                    UsePixelCollissions = false;
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Blue);
                    Points = 200;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 128, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.WhiteSand:
                    Health = 1;
                    UsePixelCollissions = false;
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.White);
                    Points = 200;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.BlackSand:
                    Health = 1;
                    UsePixelCollissions = false;
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Gray);
                    Points = 200;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 256, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.YellowSand:
                    Health = 1;
                    UsePixelCollissions = false;
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Yellow);
                    Points = 200;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(512, 064, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Purple:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Purple);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(832, 64, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                // Skull1 blinks like BlueWithEye, using its own alternate region.
                case BlockType.Skull1:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Purple);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(896, 64, 64, 64);
                    Width = 64;
                    Height = 64;
                    BlinkRectangle = new Rectangle(896, 128, 64, 64);
                    BlinkTimer = BLINK_TIME;
                    IsBlinking = true;
                    break;
                case BlockType.Yellow:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Yellow);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(832, 128, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.YellowFace:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Yellow);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(896, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.White:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.White);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(832, 192, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                case BlockType.Black:
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Gray);
                    Points = 200;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(832, 256, 64, 64);
                    Width = 64;
                    Height = 64;
                    break;
                // Bees have Health 1 and 150 points. Update gives them a new random horizontal
                // speed at each speed-change interval.
                case BlockType.SpaceBees:
                    Destroyable = true;
                    CurrentParticles = new Particles(25, content, Particle.ParticleType.Yellow);
                    Points = 150;
                    StartPosition = 11;
                    UseSourceRectangle = true;
                    SourceRectangle = new Rectangle(960, 128, 64, 64);
                    Width = 64;
                    Height = 64;
                    Health = 1;
                    Destroyable = true;
                    break;
                default:
                    break;
            }

            // Typed blocks load no font, so the score-string size comes from this table keyed by
            // Points. A Points value not in the table, such as 0, leaves both sizes at 0. Any new
            // Points value needs its own row.
            DisplayString = "+" + Points.ToString();
            switch (Points)
            {
                case 150:
                    ScoreStringWidth = 58;
                    ScoreStringHeight = 32;
                    break;
                case 200:
                    ScoreStringWidth = 60;
                    ScoreStringHeight = 32;
                    break;
                case 250:
                    ScoreStringWidth = 60;
                    ScoreStringHeight = 32;
                    break;
                case 300:
                    ScoreStringWidth = 61;
                    ScoreStringHeight = 32;
                    break;
                case 350:
                    ScoreStringWidth = 61;
                    ScoreStringHeight = 32;
                    break;
                case 400:
                    ScoreStringWidth = 60;
                    ScoreStringHeight = 32;
                    break;
                case 600:
                    ScoreStringWidth = 60;
                    ScoreStringHeight = 32;
                    break;
                default:
                    break;
            }

            // CollissionRectangle reads Width, Height and the type set above. Only its size is
            // kept here. For Bars1 this gives (0, 0, 40, 56).
            TempCollissionRectangle = new Rectangle(0, 0, CollissionRectangle.Width, CollissionRectangle.Height);

            // Taken after the switch so it captures the per-type health, for example 125 for a
            // deflector.
            InitialHealth = Health;
            // Integer half-size, for example (32, 32) for a 64x64 block.
            RotationCenterPosition = new Vector2(Width / 2, Height / 2);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every step below runs only while Position.Y is under 720, including the camera-based
        /// deactivation. A block at or below 720 keeps its state unchanged. The levelSpeed argument
        /// is not read in this body.
        /// </summary>
        public void Update(Vector2 levelSpeed, Camera currentCamera)
        {
            if (Position.Y < 720)
            {
                // Rotation resets to 0 once it passes 2π instead of subtracting 2π, so the amount
                // past the full turn is dropped.
                if (Rotation > MathHelper.TwoPi)
                    Rotation = 0;
                else
                    Rotation += RotationSpeed * Program.ElapsedTime;

                // Runs even for inactive bees. When the timer reaches 0 or below, Random.Next
                // picks an integer X speed from -100 to 99 (its upper bound is exclusive), and the
                // timer restarts at SPEED_CHANGE_TIME.
                if (CurrentBlockType.HasValue && CurrentBlockType.Value == BlockType.SpaceBees)
                {
                    if (speedChangeTimer > 0)
                        speedChangeTimer -= Program.ElapsedTime;
                    else
                    {
                        Speed.X = Program.RandomNumber.Next(-100, 100);
                        speedChangeTimer = SPEED_CHANGE_TIME;
                    }
                }

                // Counts down only after Destroyed or the camera check has made the block
                // Inactive, starting from its initial value of 1.
                if (ScoreDisplayTimer > 0 && CurrentBlockStatus == BlockStatus.Inactive)
                {
                    ScoreDisplayTimer -= Program.ElapsedTime;
                }

                if (CurrentBlockStatus == BlockStatus.Active)
                {
                    // The timer can end slightly below zero. Draw only tests whether it is above
                    // zero.
                    if (HitTimer > 0)
                        HitTimer -= Program.ElapsedTime;

                    // Counts from BLINK_TIME down past zero, then jumps back to BLINK_TIME, which
                    // gives a repeating cycle.
                    if (IsBlinking)
                        if (BlinkTimer > 0)
                            BlinkTimer -= Program.ElapsedTime;
                        else
                            BlinkTimer = BLINK_TIME;

                    // Position moves, including its Y component, only when Speed.X is nonzero. The
                    // block then wraps across the horizontal band from 128 to 1152. Moving right
                    // past 1152, it reappears at 128 - Width, just outside the left edge; a
                    // 64-wide block goes to X 64. Moving left with its right edge under 128, it
                    // reappears at X 1152.
                    if (Speed.X != 0)
                    {
                        Position += (Speed) * Program.ElapsedTime;
                        if (Speed.X > 0 && Position.X > 1152)
                        {
                            Position.X = 128 - Width;
                        }
                        else if (Speed.X < 0 && Position.X + Width < 128)
                        {
                            Position.X = 1152;
                        }
                    }
                }

                // Deactivates once the block is more than 360 below the camera's Y. This path
                // plays no sound and does not touch ScoreDisplayTimer beyond what the inactive
                // countdown above already does.
                if (Position.Y - currentCamera.Position.Y > 360)
                    CurrentBlockStatus = BlockStatus.Inactive;
            }

        }

        /// <summary>
        /// Advances the particle effect with no status check, so particles keep animating after the
        /// block is destroyed. The currentLevel argument is not read in this body.
        /// </summary>
        public void UpdateParticles(Level currentLevel)
        {
            CurrentParticles.Update();
        }

        /// <summary>
        /// Rendering path for the logo block. While HitTimer is above zero, it draws HitTexture
        /// stretched to Width by Height. Otherwise it draws texture 36 at its natural size. There
        /// is no status check here. Particles are drawn last, so they appear on top of the logo.
        /// </summary>
        public void DrawLogo(SpriteBatch spriteBatch)
        {
            if (HitTimer > 0)
            {
                spriteBatch.Draw(HitTexture, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y),
                    Width, Height), Color.White);
            }
            else
                spriteBatch.Draw(Program.CurrentTextureManager.Textures[36], Position, Color.White);

            CurrentParticles.Draw(spriteBatch);
        }

        /// <summary>
        /// The sprite is drawn only while the block is Active, choosing the hit image first, then
        /// the blink frame, then the normal region. Each is stretched to Width by Height at the
        /// rounded position. Particles are drawn whatever the status, so an explosion stays visible
        /// after Destroyed. The isEditor argument is not read in this body.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, bool isEditor)
        {
            if (CurrentBlockStatus == BlockStatus.Active)
            {
                if (this.HitTimer > 0)
                {
                    spriteBatch.Draw(HitTexture, new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y),
                        Width, Height), Color.White);
                }
                else
                {
                    // With BLINK_TIME 1, a BlinkTimer of 0.9 shows BlinkRectangle and 0.5 shows
                    // SourceRectangle. A non-blinking block always uses SourceRectangle.
                    if (IsBlinking && BlinkTimer > BLINK_TIME * 0.8)
                    {
                        spriteBatch.Draw(Program.CurrentTextureManager.Textures[35], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y),
                            Width, Height), BlinkRectangle, Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(Program.CurrentTextureManager.Textures[35], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y),
                            Width, Height), SourceRectangle, Color.White);
                    }
                }
            }

            CurrentParticles.Draw(spriteBatch);
        }

        /// <summary>
        /// Same as the two-argument overload with playSounds set to true.
        /// </summary>
        public void Destroyed(SoundBank soundBank)
        {
            Destroyed(soundBank, true);
        }

        /// <summary>
        /// Marks the block Inactive first. This hides its sprite in Draw and starts the
        /// ScoreDisplayTimer countdown in Update. Health is not changed here. When playSounds is
        /// true, a cue is chosen by type, and a null type or any unlisted type plays
        /// "AsteroidDestroyed".
        /// </summary>
        public void Destroyed(SoundBank soundBank, bool playSounds)
        {
            CurrentBlockStatus = BlockStatus.Inactive;

            if (playSounds)
            {
                switch (CurrentBlockType)
                {
                    case BlockType.BigAsteroid1:
                    case BlockType.BigAsteroid2:
                    case BlockType.SpaceMine:
                        soundBank.PlayCue("BigExplossion");
                        break;
                    case BlockType.GreenSand:
                    case BlockType.YellowSand:
                    case BlockType.BlueSand:
                    case BlockType.WhiteSand:
                    case BlockType.BlackSand:
                        soundBank.PlayCue("SandExplode");
                        break;
                    case BlockType.SpaceBees:
                        soundBank.PlayCue("SpaceBeesKilled");
                        break;
                    default:
                        soundBank.PlayCue("AsteroidDestroyed");
                        break;
                }
            }      
        }

        /// <summary>
        /// Restarts the hit timer at HIT_TIME rather than adding to it, so rapid repeated hits keep
        /// the hit image for HIT_TIME after the last hit. Health is left to the caller.
        /// </summary>
        public void Hit()
        {
            HitTimer = HIT_TIME;
        }

        #endregion
    }
}
