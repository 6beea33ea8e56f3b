/*
 * Models one player's ship as a state machine over Status. Update runs once per frame: it reads
 * that player's gamepad and counts down the shared timers. While Alive it also moves and clamps
 * the ship to the camera, fires from the shot pool, spends bombs and tests block collisions, then
 * stores the pad state so the next frame can spot fresh presses. A collision either strips the
 * shield or calls Killed, which sets Dead; Dead waits out RespawnTimer and NewLifeRespawnTimer
 * before Respawn calls ResetShip, or it switches to GameOver once lives, or coins in CoinDown
 * mode, run out. The caller drives UpdateParticles, UpdateShots and Draw alongside Update, and can
 * call SetGamePadStates to sync both pad states.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace HyperShip
{
    /// <summary>
    /// One instance serves one pad: the constructor picks textures, laser type, colour and HUD
    /// layout from the PlayerIndex it is given.
    /// </summary>
    public class Ship
    {
        /// <summary>
        /// Pixels per second at full input, multiplied by the per-axis Speed magnitude, so a stick
        /// pushed to 0.5 moves the ship 450 pixels per second.
        /// </summary>
        private const float MOVEMENT_SPEED = 900;
        private const float INITIAL_Y_POSITION = 600;

        private const float TOP_SAFE_ZONE = 72;
        private const float BOTTOM_SAFE_ZONE = 616;
        /// <summary>
        /// UpdateMovement clamps X between LEFT_SAFE_ZONE and RIGHT_SAFE_ZONE minus Width, so a
        /// ship 64 pixels wide can sit anywhere from X 128 to X 1088.
        /// </summary>
        private const float LEFT_SAFE_ZONE = 128;
        private const float RIGHT_SAFE_ZONE = 1152;

        /// <summary>
        /// Score grows by ElapsedTime × 0.15 × LevelSpeed × SpeedScoreMultiplier each Alive frame;
        /// at level speed 600 and multiplier 1 that is 90 points a second.
        /// </summary>
        private const float SCORE_ACCELERATOR = 0.15f;
        /// <summary>
        /// Seconds spent Dead before the lives or coins check runs; Killed loads it into
        /// RespawnTimer.
        /// </summary>
        private const float RESPAWN_TIME = 1.5f;

        /// <summary>
        /// Seconds each of the four normal animation frames is held before the index advances.
        /// </summary>
        private const float NORMAL_ANIMATION_FRAME_TIME = 0.1f;

        /// <summary>
        /// Seconds of collision immunity granted by ResetShip and by losing a shield.
        /// </summary>
        private const float INVUNERABLE_TIME = 5;

        /// <summary>
        /// Repeat interval while A or the right trigger stays held; ALLOW_SHOT_TIME is the separate
        /// minimum gap between any two volleys.
        /// </summary>
        private const float HOLD_DOWN_SHOT_TIME = 0.15f;
        private const float ALLOW_SHOT_TIME = 0.145f;

        private const int INITIAL_LIVES = 4;

        /// <summary>
        /// A shoulder-button dodge slides the ship at 1300 pixels per second for 0.10 seconds,
        /// about 130 pixels, on top of stick movement.
        /// </summary>
        private const float BOOST_SPEED = 1300;
        private const float BOOST_TIME = 0.10f;

        /// <summary>
        /// Both intervals are shorter than a frame at normal rates, so a reset countdown goes
        /// negative on the next frame and triggers on the one after: the engine emits and the trail
        /// shifts every second frame.
        /// </summary>
        private const float ENGINE_PARTICLE_TIME = 0.005f;
        private const float PREVIOUS_POSITION_TIME = 0.0005f;

        /// <summary>
        /// Seconds between rebuilds of ScoreDisplayString, so the digits are not reformatted every
        /// frame.
        /// </summary>
        private const float SCORE_UPDATE_TIME = 0.10f;

        /// <summary>
        /// Extra wait in Dead that starts counting only after RespawnTimer has run out, so a normal
        /// respawn comes about 1.5 + 9.9 seconds after death.
        /// </summary>
        private const float NEW_LIFE_RESPAWN_TIME = 9.9f;

        //JOYPAD INPUT STATES
        GamePadState previousGamePadState;

        //normal animation
        float normalAnimationTimer;
        /// <summary>
        /// Index into NormalTextures, wrapped to 0 after the last entry; it also chooses the
        /// texture handed to the block collision test.
        /// </summary>
        int normalAnimationFrame;


        //boost
        float boostLeftTimer;
        /// <summary>
        /// A new dodge starts only when both boost countdowns are at or below zero, so left and
        /// right dodges never overlap.
        /// </summary>
        float boostRightTimer;

        /// <summary>
        /// Cycles from 0.3 down to zero while respawn immunity lasts; Draw shows the ship at 25%
        /// opacity above 0.15 and at 75% below it.
        /// </summary>
        float blinkTimer;

        /// <summary>
        /// Cycles from 0.4 down while InvinsibleTimer runs; Draw adds the invincible overlay only
        /// while it is above 0.1.
        /// </summary>
        float invinsibleBlinkTimer;

        /// <summary>
        /// Countdown between engine particle emissions, reset to ENGINE_PARTICLE_TIME whenever one
        /// fires.
        /// </summary>
        float engineTimer;

        //shots
        bool fireShot;
        /// <summary>
        /// Minimum gap between volleys; Update counts it down in every status and UpdateShooting
        /// resets it to ALLOW_SHOT_TIME when a volley fires.
        /// </summary>
        float allowShotTimer;

        Texture2D red;

        Texture2D shield;

        float previousPositionTimer;

        /// <summary>
        /// Spawn points of the two laser shots, recomputed from Position each time a volley fires.
        /// </summary>
        Vector2 leftShot;
        Vector2 rightShot;
        /// <summary>
        /// Free pool entries of the kind about to be fired; counting stops once it passes 1.
        /// </summary>
        int shotsToFire;
        /// <summary>
        /// Passed to FireShot; true when the level speed has reached the level's MaxYSpeed at the
        /// moment of firing.
        /// </summary>
        bool maxSpeed;

        Vector2 centerShot;

        /// <summary>
        /// Tint of the main sprite, chosen each Draw from the respawn blink state.
        /// </summary>
        Color drawColor;
        /// <summary>
        /// Horizontal spawn offset from the centre line, chosen in ResetShip by player index: -300,
        /// -100, 100 or 300.
        /// </summary>
        int playerOffset;

        /// <summary>
        /// Trail tints at 15%, 10% and 5% white, newest to oldest, so the echoes fade with age.
        /// </summary>
        Color previousDrawColor1;
        Color previousDrawColor2;
        Color previousDrawColor3;

        /// <summary>
        /// Countdown to the next ScoreDisplayString rebuild.
        /// </summary>
        float scoreUpdateTimer;

        /// <summary>
        /// Scratch value holding the centre of a block destroyed by Respawn, where its explosion
        /// starts.
        /// </summary>
        Vector2 centerPosition;

        /// <summary>
        /// Alive runs input and collisions, Dead counts toward respawn or game over, and GameOver
        /// does nothing in Update. InActive has no Update case, so only the shared timers tick.
        /// </summary>
        public enum Status
        {
            Alive,
            Dead,
            GameOver,
            InActive
        }

        /// <summary>
        /// Top-left corner of the sprite in world coordinates; Y falls as the ship climbs with the
        /// level.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Per-axis movement magnitude, written by the four direction helpers as a side effect and
        /// read straight afterwards by UpdateMovement; an axis keeps its last value while there is
        /// no input on it.
        /// </summary>
        public Vector2 Speed;

        /// <summary>
        /// Selects which gamepad Update reads and which assets the constructor loads.
        /// </summary>
        public PlayerIndex CurrentPlayerIndex;
        /// <summary>
        /// When true, Draw skips the three trail echoes.
        /// </summary>
        public bool HideTrails;

        public int WavesCompleted;
        public bool CollectedSloth;

        /// <summary>
        /// Raised when a living ship with lives left presses Y; nothing in this class clears it.
        /// </summary>
        public bool ReviveShips;

        /// <summary>
        /// Deaths counted in CoinDown mode only, where each one adds 50 to the coin penalty.
        /// </summary>
        public int Deaths;

        /// <summary>
        /// Drives both Update and Draw; set to Alive by ResetShip, Dead by Killed and GameOver when
        /// lives or coins run out.
        /// </summary>
        public Status CurrentStatus;

        public GamePadState CurrentGamePadState;

        /// <summary>
        /// Highest Program.LevelSpeed seen while Alive.
        /// </summary>
        public float HighSpeedReached;

        /// <summary>
        /// Spare lives; outside CoinDown, Respawn spends one, and Dead turns into GameOver once no
        /// lives remain.
        /// </summary>
        public int Lives;

        /// <summary>
        /// Bomb stock spent by FireDestroyAllBomb, one per use.
        /// </summary>
        public int DestroyAllBombs;

        /// <summary>
        /// Score shown as at least eight zero-padded digits, rebuilt in place every
        /// SCORE_UPDATE_TIME while Alive.
        /// </summary>
        public StringBuilder ScoreDisplayString;

        public int SpaceMinesDetroyed;

        /// <summary>
        /// Frame counter that spaces out the warning cue in the last 3 seconds of invincibility.
        /// </summary>
        int playSoundCount;
        /// <summary>
        /// Same spacing counter for the last 3 seconds of the power shot; Killed and ResetShip zero
        /// it.
        /// </summary>
        int powerShotPlaySoundCount;

        /// <summary>
        /// Size of the first normal animation frame, used for clamping, shot spawn points, hit
        /// boxes and spawn placement.
        /// </summary>
        public int Width;
        public int Height;

        /// <summary>
        /// Coin total reduced together with CurrentCoinCount by the CoinDown death penalty; the
        /// Dead state ends the game when it reaches zero in that mode.
        /// </summary>
        public int Coins;

        //shields
        public bool HasShield;

        /// <summary>
        /// Seconds left before the Dead state checks for game over or a new life.
        /// </summary>
        public float RespawnTimer;
        /// <summary>
        /// While above zero the block collision test is skipped and the ship blinks.
        /// </summary>
        public float InvunerableOnRespawnTimer;

        /// <summary>
        /// Kept as a float so the per-frame speed income can be fractional; rounded only when
        /// displayed.
        /// </summary>
        public float Score;

        /// <summary>
        /// Cooldown set to 1 second once a bomb destroys at least one block; no bomb can fire until
        /// it reaches zero.
        /// </summary>
        public float DestroyBombTime;
        /// <summary>
        /// Seconds of invincibility; during its last 3 seconds the overlay blinks three times
        /// faster and a warning cue repeats.
        /// </summary>
        public float InvinsibleTimer;

        /// <summary>
        /// Countdown that repeats shots while the fire input is held; reset to the full interval on
        /// release and by ResetShip.
        /// </summary>
        public float HoldDownShotTimer;

        /// <summary>
        /// Hit box handed to the block test. Without a shield it is inset; with one it grows, e.g.
        /// Position (200, 500) and a 64 by 64 sprite give (208, 512, 48, 48) bare and (193, 493,
        /// 78, 78) shielded.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get 
            {
                if (!HasShield)
                {
                    return new Rectangle(Convert.ToInt32(Position.X + 8), Convert.ToInt32(Position.Y + 12), Width - 16, Height - 16);
               }
                else
                {
                    return new Rectangle(Convert.ToInt32(Position.X - 7), Convert.ToInt32(Position.Y - 7), Width + 14, Height + 14);
                }
            }
        }
        /// <summary>
        /// Draw point of the shield sprite, 24 pixels left of and 20 pixels above the ship's
        /// corner.
        /// </summary>
        public Vector2 ShieldPosition
        {
            get { return new Vector2(Position.X - 24, Position.Y - 20); }
        }

        /// <summary>
        /// The four animation frames in order; index 0 also sets Width and Height.
        /// </summary>
        List<Texture2D> NormalTextures = new List<Texture2D>();

        /// <summary>
        /// Centre of the ship at the moment of death, where the explosion starts.
        /// </summary>
        Vector2 killedCenterPosition;



        /// <summary>
        /// Explosion particles started by Killed; 100 of them, advanced by UpdateParticles only
        /// while the ship is not Alive.
        /// </summary>
        public Particles ShipParticles;
        /// <summary>
        /// Ten exhaust particles, each running on its own timer, fed one at a time by
        /// UpdateEngineParticles.
        /// </summary>
        public Particles EngineParticles;

        /// <summary>
        /// Shot pool holding ten lasers of the player's type plus six power shots; firing reuses
        /// inactive entries.
        /// </summary>
        public Shots CurrentShots;

        public Texture2D LivesIcon;

        public Rumble RumbleObject = new Rumble();

        /// <summary>
        /// Trail points, newest first; each shift moves 1 into 2, 2 into 3, and then copies
        /// Position into 1.
        /// </summary>
        public Vector2 PreviousPosition1;
        public Vector2 PreviousPosition2;
        public Vector2 PreviousPosition3;

        bool performRespawn;

        /// <summary>
        /// While above zero each volley is one centred power shot instead of two lasers, and only
        /// free PowerShot entries count toward firing; Killed and ResetShip zero it.
        /// </summary>
        public float PowerShotTimer;

        /// <summary>
        /// Overlay drawn over the normal frame during invincibility blinks.
        /// </summary>
        Texture2D invinsibleShip;

        public bool SlowDownGame;
        public bool MaxSpeedGame;
        /// <summary>
        /// Factor in the per-frame score income; the constructor sets it to 1.
        /// </summary>
        public int SpeedScoreMultiplier;

        public int CurrentCoinCount;
        /// <summary>
        /// ResetShip sets it back to 1.
        /// </summary>
        public int CoinScoreMultipler;

        public int GreenCoinCount;

        /// <summary>
        /// Counted down in every status at the start of Update.
        /// </summary>
        public float MultiplierIncreasedTimer;

        public Color UIColor;
        /// <summary>
        /// HUD box one column wide per player, at X = 112 + PlayerBorderOffset: 112, 304, 496 or
        /// 688.
        /// </summary>
        public Rectangle ScoreBorderRectangle;

        /// <summary>
        /// 0, 192, 384 or 576 by player, one 192-pixel HUD column each; every HUD position below
        /// adds it.
        /// </summary>
        public int PlayerBorderOffset;

        //score position
        public Vector2 CoinScoreMultiplerPosition;
        public Vector2 XScorePosition;

        public Vector2 XCoinPosition;
        public Vector2 CoinCountPosition;
        public Vector2 CoinCountCoinDownPosition;

        public Vector2 MultiplierDrawPosition;
        public Vector2 RespawnDrawPosition;
        public Vector2 ScoreDrawPosition;

        /// <summary>
        /// Wait that runs only after RespawnTimer has expired; Killed sets it and ResetShip clears
        /// it.
        /// </summary>
        public float NewLifeRespawnTimer;

        /// <summary>
        /// Set whenever UpdateShooting fires a volley; nothing in this class clears it.
        /// </summary>
        public bool HasFiredThisWave;

        /// <summary>
        /// Both sticks after Utilities.CircleToSquare, refreshed at the start of every
        /// UpdateMovement and read by the direction helpers.
        /// </summary>
        Vector2 goodLeftThumbstick;
        Vector2 goodRightThumbstick;

        /// <summary>
        /// Loads per-player assets, builds the shot pool and lays out the HUD. It ends with
        /// CurrentStatus InActive, overriding the Alive set by its own ResetShip call; Respawn
        /// refuses an InActive ship, so only a later ResetShip brings it into play.
        /// </summary>
        public Ship(ContentManager content, PlayerIndex initialPlayerIndex)
        {
            HideTrails = false;

            HasShield = false;

            CurrentPlayerIndex = initialPlayerIndex;
            Lives = 3;
            Score = 0;
            ShipParticles = new Particles(100, content, Particle.ParticleType.Orange);
            EngineParticles = new Particles(10, content, Particle.ParticleType.Engine);
            EngineParticles.UseIndividualParticleTimer = true;

            // Places the ship with activePlayers 0, which applies the per-player offset, and
            // zeroes its respawn state against a fresh Camera.
            ResetShip(0, new Camera(), GameState.GameMode.Normal);

            PowerShotTimer = 0;

            SlowDownGame = false;
            MaxSpeedGame = false;
            SpeedScoreMultiplier = 1;

            DestroyAllBombs = 0;
            DestroyBombTime = 0;

            blinkTimer = 0;

            Coins = 0;
            SpaceMinesDetroyed = 0;

            engineTimer = ENGINE_PARTICLE_TIME;
            allowShotTimer = 0;

            // Every trail point starts on the ship itself, so the echoes coincide with it until
            // the trail shifts.
            PreviousPosition1 = Position;
            PreviousPosition2 = Position;
            PreviousPosition3 = Position;

            previousDrawColor1 = new Color(1f, 1f, 1f) * 0.15f;
            previousDrawColor2 = new Color(1f, 1f, 1f) * 0.10f;
            previousDrawColor3 = new Color(1f, 1f, 1f) * 0.05f;

            scoreUpdateTimer = 0;
            
            ScoreDisplayString = new StringBuilder();

            // Placeholder digits shown until the first rebuild while Alive.
            ScoreDisplayString.Append("00000000");

            GreenCoinCount = 0;
            WavesCompleted = 0;

            InvinsibleTimer = 0;

            playSoundCount = 0;

            CollectedSloth = false;
            HasFiredThisWave = false;

            Deaths = 0;
            powerShotPlaySoundCount = 0;

            ReviveShips = false;

            red = content.Load<Texture2D>("Debug\\Red");

            // Each case loads ten lasers of the player's own type plus that player's lives icon,
            // shield and HUD colour, then places the HUD box one 192-pixel column further right
            // per player.
            switch (CurrentPlayerIndex)
            {
                case PlayerIndex.One:
                    CurrentShots = new Shots(content);

                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser1));

                    LivesIcon = content.Load<Texture2D>("UI\\LivesIcon1");
                    shield = content.Load<Texture2D>("Units\\Shield1");

                    UIColor = new Color(1f, 0f, 0f);
                    PlayerBorderOffset = 0;
                    ScoreBorderRectangle = new Rectangle(128 + PlayerBorderOffset - 16, 78, 192, 88);
                    break;

                case PlayerIndex.Two:
                    CurrentShots = new Shots(content);

                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser2));

                    LivesIcon = content.Load<Texture2D>("UI\\LivesIcon2");
                    shield = content.Load<Texture2D>("Units\\Shield2");
                    UIColor = new Color(0f, 0f, 1f);
                    PlayerBorderOffset = 192;
                    ScoreBorderRectangle = new Rectangle(128 + PlayerBorderOffset - 16, 78, 192, 88);
                    break;

                case PlayerIndex.Three:
                    CurrentShots = new Shots(content);

                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser3));

                    LivesIcon = content.Load<Texture2D>("UI\\LivesIcon3");
                    shield = content.Load<Texture2D>("Units\\Shield3");
                    UIColor = new Color(0f, 1f, 0f);
                    PlayerBorderOffset = 384;
                    ScoreBorderRectangle = new Rectangle(128 + PlayerBorderOffset - 16, 78, 192, 88);
                    break;

                case PlayerIndex.Four:
                    CurrentShots = new Shots(content);

                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));
                    CurrentShots.ListOfShots.Add(new Shot(content, ShotType.Laser4));

                    LivesIcon = content.Load<Texture2D>("UI\\LivesIcon4");
                    shield = content.Load<Texture2D>("Units\\Shield4");

                    UIColor = Color.Purple;
                    PlayerBorderOffset = 576;
                    ScoreBorderRectangle = new Rectangle(128 + PlayerBorderOffset - 16, 78, 192, 88);
                    break;
            }

            //power shots
            // Six power-shot slots live in the same pool and are told apart by ShotType when
            // counting free shots.
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));
            CurrentShots.ListOfShots.Add(new Shot(content, ShotType.PowerShot));


            // Set after ResetShip so a newly built ship takes no input and is not drawn until
            // placed again.
            CurrentStatus = Status.InActive;
            InvunerableOnRespawnTimer = 0;

            Texture2D normalTexture1 = null;
            Texture2D normalTexture2= null;
            Texture2D normalTexture3 = null;
            Texture2D normalTexture4 = null;
            
            // Four animation frames and an invincible overlay per player; all four players use the
            // same Units naming pattern.
            switch (CurrentPlayerIndex)
            {
                case PlayerIndex.One:
                    normalTexture1 = content.Load<Texture2D>("Units\\Ship1Normal1");
                    normalTexture2 = content.Load<Texture2D>("Units\\Ship1Normal2");
                    normalTexture3 = content.Load<Texture2D>("Units\\Ship1Normal3");
                    normalTexture4 = content.Load<Texture2D>("Units\\Ship1Normal4");
                    invinsibleShip = content.Load<Texture2D>("Units\\Ship1Invinsible");
                    break;
                case PlayerIndex.Two:
                    normalTexture1 = content.Load<Texture2D>("Units\\Ship2Normal1");
                    normalTexture2 = content.Load<Texture2D>("Units\\Ship2Normal2");
                    normalTexture3 = content.Load<Texture2D>("Units\\Ship2Normal3");
                    normalTexture4 = content.Load<Texture2D>("Units\\Ship2Normal4");
                    invinsibleShip = content.Load<Texture2D>("Units\\Ship2Invinsible");
                    break;
                case PlayerIndex.Three:
                    normalTexture1 = content.Load<Texture2D>("Units\\Ship3Normal1");
                    normalTexture2 = content.Load<Texture2D>("Units\\Ship3Normal2");
                    normalTexture3 = content.Load<Texture2D>("Units\\Ship3Normal3");
                    normalTexture4 = content.Load<Texture2D>("Units\\Ship3Normal4");
                    invinsibleShip = content.Load<Texture2D>("Units\\Ship3Invinsible");
                    break;
                case PlayerIndex.Four:
                    normalTexture1 = content.Load<Texture2D>("Units\\Ship4Normal1");
                    normalTexture2 = content.Load<Texture2D>("Units\\Ship4Normal2");
                    normalTexture3 = content.Load<Texture2D>("Units\\Ship4Normal3");
                    normalTexture4 = content.Load<Texture2D>("Units\\Ship4Normal4");
                    invinsibleShip = content.Load<Texture2D>("Units\\Ship4Invinsible");
                    break;
            }

            NormalTextures.Add(normalTexture1);
            NormalTextures.Add(normalTexture2);
            NormalTextures.Add(normalTexture3);
            NormalTextures.Add(normalTexture4);
            normalAnimationTimer = NORMAL_ANIMATION_FRAME_TIME;
            normalAnimationFrame = 0;

            // Taken from the first frame, so every frame is treated as having this size for hit
            // boxes and clamping.
            Width = normalTexture1.Width;
            Height = normalTexture1.Height;

            // HUD anchors shifted by PlayerBorderOffset; for player Two the score sits at (320,
            // 88) and the multiplier at (330, 160).
            CoinScoreMultiplerPosition = new Vector2(215 + PlayerBorderOffset, 122);
            XScorePosition = new Vector2(235f + PlayerBorderOffset, 88f + 40f);

            XCoinPosition = new Vector2(235f + PlayerBorderOffset - 110f, 128);
            CoinCountPosition = new Vector2(254 + PlayerBorderOffset, 122f);
            CoinCountCoinDownPosition = new Vector2(254 + PlayerBorderOffset - 20, 122f);

            MultiplierDrawPosition = new Vector2(138 + PlayerBorderOffset, 160);
            RespawnDrawPosition = new Vector2(198 + PlayerBorderOffset, 180);
            ScoreDrawPosition = new Vector2(128 + PlayerBorderOffset, 88);
        }

        /// <summary>
        /// Explosion particles advance only while the ship is not Alive, and engine particles
        /// advance every call, so exhaust already emitted keeps fading after death.
        /// </summary>
        public void UpdateParticles(Level currentLevel)
        {
            if (CurrentStatus != Status.Alive)
            {
                ShipParticles.Update();
            }

            EngineParticles.Update();
        }
        
        /// <summary>
        /// Advances only the animation and the trail: no input, movement or collisions, so the
        /// caller is expected to set Position itself.
        /// </summary>
        public void UpdateAutoPilotShip()
        {
            //normal animation
            if (normalAnimationTimer > 0)
            {
                normalAnimationTimer -= Program.ElapsedTime;
            }
            else
            {
                normalAnimationFrame++;
                normalAnimationTimer = NORMAL_ANIMATION_FRAME_TIME;

                // With four frames the index runs 0, 1, 2, 3 and wraps back to 0.
                if (normalAnimationFrame > NormalTextures.Count() - 1)
                {
                    normalAnimationFrame = 0;
                }
            }

            if (previousPositionTimer > 0)
            {
                previousPositionTimer -= Program.ElapsedTime;
            }
            else
            {
                previousPositionTimer = PREVIOUS_POSITION_TIME;

                PreviousPosition3 = PreviousPosition2;
                PreviousPosition2 = PreviousPosition1;
                PreviousPosition1 = Position;
            }
        }

        /// <summary>
        /// Fires a pair of lasers at once with maxSpeed false; it does not check allowShotTimer or
        /// how many pool entries are free.
        /// </summary>
        public void AutoFireShot(SoundBank soundBank)
        {
            soundBank.PlayCue("LaserVersion2");

            leftShot = new Vector2(Position.X + 10, Position.Y + 8);
            rightShot = new Vector2(Position.X + Width - 21, Position.Y + 8);

            CurrentShots.FireShot(leftShot, false, PowerShotTimer);
            CurrentShots.FireShot(rightShot, false, PowerShotTimer);
        }

        /// <summary>
        /// Per-frame driver. Timers shared by all statuses tick first; then the Alive or Dead
        /// branch runs, and the pad state is saved last so the edge checks in the helpers compare
        /// this frame with the previous one.
        /// </summary>
        public void Update(Blocks currentBlocks, SoundBank soundBank, Camera currentCamera, bool rumbleEnabled, Items currentItems, int activePlayers, Level currentLevel, GameState.GameMode currentGameMode, Awardments currentAwardments)
        {
            // Read before any helper runs so all of them see this frame's input.
            CurrentGamePadState = GamePad.GetState(CurrentPlayerIndex);

            // These three countdowns run in every status, so a bomb cooldown or shot gap can
            // expire while the ship is dead.
            if (DestroyBombTime > 0)
            {
                DestroyBombTime -= Program.ElapsedTime;
            }

            if (allowShotTimer > 0)
            {
                allowShotTimer -= Program.ElapsedTime;
            }

            if (MultiplierIncreasedTimer > 0)
            {
                MultiplierIncreasedTimer -= Program.ElapsedTime;
            }

            switch (CurrentStatus)
            {
                //==============================================ALIVE=========================================================
                case Status.Alive:

                    // Blink pacing for invincibility: normal speed while more than 3 seconds
                    // remain, then faster with a repeating warning cue.
                    if (InvinsibleTimer > 0)
                    {
                        if (invinsibleBlinkTimer > 0)
                        {
                            if (InvinsibleTimer > 3)
                            {
                                invinsibleBlinkTimer -= Program.ElapsedTime;
                            }
                            else
                            {
                                // One count per frame, so the cue plays on every ninth frame,
                                // about 6.7 times a second at 60 frames per second.
                                playSoundCount++;

                                if (playSoundCount > 8)
                                {
                                    soundBank.PlayCue("InvinsibleEnding");
                                    playSoundCount = 0;
                                }

                                // At triple speed a 0.4 blink cycle lasts about 0.13 seconds, so
                                // the overlay flickers faster as invincibility ends.
                                invinsibleBlinkTimer -= Program.ElapsedTime * 3;
                            }
                            
                        }
                        else
                        {
                            // Restarts the cycle once it reaches zero, giving a visible phase of
                            // 0.3 seconds per 0.4 at normal speed.
                            invinsibleBlinkTimer = 0.4f;
                        }
                        InvinsibleTimer -= Program.ElapsedTime;
                    }

                    if (Program.LevelSpeed > HighSpeedReached)
                    {
                        HighSpeedReached = Program.LevelSpeed;
                    }

                    // Blink cycle for respawn immunity, restarted at 0.3 each time it runs out.
                    if (InvunerableOnRespawnTimer > 0)
                    {
                        if (blinkTimer > 0)
                        {
                            blinkTimer -= Program.ElapsedTime;
                        }
                        else
                        {
                            blinkTimer = 0.3f;
                        }
                        InvunerableOnRespawnTimer -= Program.ElapsedTime;
                    }

                    if (PowerShotTimer > 0)
                    {
                        PowerShotTimer -= Program.ElapsedTime;

                        // The last 3 seconds of a power shot repeat the same warning cue every
                        // ninth frame.
                        if (PowerShotTimer < 3)
                        {
                            powerShotPlaySoundCount++;

                            if (powerShotPlaySoundCount > 8)
                            {
                                soundBank.PlayCue("InvinsibleEnding");
                                powerShotPlaySoundCount = 0;
                            }
                        }
                    }

                    //boost
                    if (boostRightTimer > 0)
                    {
                        // Dodges are applied in UpdateMovement while these are above zero.
                        boostRightTimer -= Program.ElapsedTime;
                    }

                    if (boostLeftTimer > 0)
                    {
                        boostLeftTimer -= Program.ElapsedTime;
                    }

                    //previous position
                    if (previousPositionTimer > 0)
                    {
                        previousPositionTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        // Trail points are captured only while Alive here, or in
                        // UpdateAutoPilotShip, so they stay where the ship died.
                        previousPositionTimer = PREVIOUS_POSITION_TIME;

                        PreviousPosition3 = PreviousPosition2;
                        PreviousPosition2 = PreviousPosition1;
                        PreviousPosition1 = Position;
                    }

                    //score display
                    if (scoreUpdateTimer > 0)
                    {
                        scoreUpdateTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        // Example: a Score of 1234.7 rounds to 1235 and pads to "00001235".
                        scoreUpdateTimer = SCORE_UPDATE_TIME;

                        // Clearing the length reuses the same builder instead of allocating a new
                        // string each refresh.
                        ScoreDisplayString.Length = 0;
                        ScoreDisplayString.Append(Convert.ToInt32(Score).ToString());
                        
                        // Padding only adds digits, so a score of nine or more digits is shown in
                        // full.
                        while (ScoreDisplayString.Length < 8)
                        {
                            ScoreDisplayString.Insert(0, "0");
                        }
                    }

                    UpdateEngineParticles();

                    //normal animation
                    if (normalAnimationTimer > 0)
                    {
                        normalAnimationTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        normalAnimationFrame++;
                        normalAnimationTimer = NORMAL_ANIMATION_FRAME_TIME;

                        if (normalAnimationFrame > NormalTextures.Count() - 1)
                        {
                            normalAnimationFrame = 0;
                        }
                    }

                    // Y is edge-detected, so holding it raises the flag once per press.
                    if (Lives > 0 && ButtonYPressed())
                    {
                        ReviveShips = true;
                    }

                    // Movement runs before the collision test so the hit box uses this frame's
                    // position.
                    UpdateMovement(soundBank, currentCamera);
                    UpdateShooting(soundBank, currentLevel);
                    FireDestroyAllBomb(currentBlocks, soundBank, currentCamera);
                    
                    
                    //check for banner collission
                    if (InvunerableOnRespawnTimer <= 0 && currentBlocks.CheckCollission(CollissionRectangle, NormalTextures[normalAnimationFrame], soundBank, this, currentCamera, currentAwardments))
                    {
                        // While respawn immunity runs the block test is skipped entirely. A shield
                        // absorbs the hit: it is removed, the pad rumbles and 5 seconds of
                        // immunity follow instead of a death.
                        if (HasShield)
                        {
                            soundBank.PlayCue("ShieldDown");
                            HasShield = false;

                            RumbleObject.Rumble_Killed(CurrentPlayerIndex);
                            InvunerableOnRespawnTimer = INVUNERABLE_TIME;
                        }
                        else
                        {

                            // CoinDown death penalty grows by 50 each death: the first costs 50,
                            // the second 100, so two deaths remove 150 coins. If CurrentCoinCount
                            // would go negative, both counts are zeroed.
                            if (currentGameMode == GameState.GameMode.CoinDown)
                            {
                                Deaths++;
                                CurrentCoinCount -= (50 * Deaths);
                                Coins -= (50 * Deaths);

                                if (CurrentCoinCount < 0)
                                {
                                    CurrentCoinCount = 0;
                                    Coins = 0;
                                }

                            }


                            Killed(soundBank);
                        }
                    }

                    // Speed income accrues only while Alive.
                    Score += Program.ElapsedTime * SCORE_ACCELERATOR * Program.LevelSpeed * SpeedScoreMultiplier;

                    break;

                //==============================================DEAD=========================================================
                case Status.Dead:
                    //respawn timer
                    if (RespawnTimer > 0)
                    {
                        // After RespawnTimer expires, CoinDown mode ends the game on Coins, every
                        // other mode on Lives.
                        RespawnTimer -= Program.ElapsedTime;
                    }
                    else
                    {
                        //Remove a life and respawn
                        if ((Lives <= 0 && currentGameMode != GameState.GameMode.CoinDown) || (Coins <= 0 && currentGameMode == GameState.GameMode.CoinDown))
                        {
                            CurrentStatus = Status.GameOver;
                        }
                        else
                        {
                            // The second wait runs only once the first has expired and the ship
                            // still has lives or coins.
                            if (NewLifeRespawnTimer > 0)
                            {
                                NewLifeRespawnTimer -= Program.ElapsedTime;
                            }
                            else
                            {
                                // Respawn itself rechecks lives or coins and ignores InActive
                                // ships.
                                if (Lives > 0)
                                {
                                    Respawn(soundBank, currentLevel, currentCamera, performRespawn, activePlayers, currentGameMode);
                                }
                            }
                        }
                    }
                    break;

                //==============================================GAME OVER=========================================================
                case Status.GameOver:

                    break;


            }

            // Saved last so ButtonBPressed, ButtonYPressed, the shoulder dodges and the trigger
            // edges see a press for only one frame.
            previousGamePadState = CurrentGamePadState;
        }

        /// <summary>
        /// Moves the ship to Dead, starts both respawn waits, ends any power shot and bursts the
        /// explosion from the ship's centre.
        /// </summary>
        public void Killed(SoundBank soundBank)
        {
            soundBank.PlayCue("ShipExplossion");

            CurrentStatus = Status.Dead;

            RespawnTimer = RESPAWN_TIME;
            NewLifeRespawnTimer = NEW_LIFE_RESPAWN_TIME;

            powerShotPlaySoundCount = 0;
            PowerShotTimer = 0;

            // Width / 2 is integer division: a 64 by 64 ship at (400, 300) explodes at (432, 332).
            killedCenterPosition = new Vector2(Position.X + Width / 2, Position.Y + Height / 2);

            ShipParticles.StartExplosion(killedCenterPosition);

            RumbleObject.Rumble_Killed(CurrentPlayerIndex);
        }

        /// <summary>
        /// Emits at most one particle per interval: the first inactive one is placed under the
        /// ship's exhaust, at X + 16 plus its own spread and Y + Height, with its timer restarted;
        /// if all ten are active nothing is emitted.
        /// </summary>
        public void UpdateEngineParticles()
        {
            if (engineTimer > 0)
            {
                engineTimer -= Program.ElapsedTime;
            }
            else
            {
                engineTimer = ENGINE_PARTICLE_TIME;

                for (int counter = 0; counter < EngineParticles.ListOfParticles.Count; counter++)
                {
                    if (!EngineParticles.ListOfParticles[counter].Active)
                    {
                        EngineParticles.ListOfParticles[counter].Position = new Vector2(Position.X + 16 + EngineParticles.ListOfParticles[counter].RandomSpreadDistance, Position.Y + Height);
                        EngineParticles.ListOfParticles[counter].ParticleTimer = EngineParticles.ListOfParticles[counter].ParticleTimerStartValue;
                        EngineParticles.ListOfParticles[counter].Active = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Outside CoinDown it spends a life; then ResetShip places the ship again. Any active
        /// block in the current wave whose circle or rectangle overlaps the new hit box is
        /// destroyed, its points are awarded and it explodes. A CoinDown ship that is Dead with no
        /// coins goes to GameOver instead.
        /// </summary>
        public void Respawn(SoundBank soundBank, Level currentLevel, Camera currentCamera, bool performRespawn, int currentActivePlayers, GameState.GameMode currentGameMode)
        {
            if ((Lives > 0 && CurrentStatus != Status.InActive && currentGameMode != GameState.GameMode.CoinDown) || (CurrentCoinCount > 0 && CurrentStatus != Status.InActive && currentGameMode == GameState.GameMode.CoinDown))
            {
                soundBank.PlayCue("Respawn");

                if (currentGameMode != GameState.GameMode.CoinDown)
                {
                    Lives--;
                }


                // ResetShip clears HasShield before the overlap scan, so the scan uses the
                // smaller, unshielded hit box.
                ResetShip(currentActivePlayers, currentCamera, currentGameMode);
                performRespawn = true;

                // Scanning starts at LastInactiveBlock and stops at the first block lying more
                // than 872 pixels above the camera, so blocks listed after it are not checked.
                for (int counter = currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.LastInactiveBlock; counter < currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks.Count; counter++)
                {
                    if (currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Position.Y < currentCamera.Position.Y - 360 - 512)
                    {
                        break;
                    }

                    // Each block is tested with only one shape, its circle or its rectangle,
                    // chosen by UseCircle.
                    if (currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].CurrentBlockStatus == Block.BlockStatus.Active)
                    {
                        if (currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].UseCircle &&
                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].CollissionCircle.Intersects(CollissionRectangle))
                        {
                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Destroyed(soundBank);
                            Score += currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Points;

                            // Explosion centre is the block's middle, using integer halves of
                            // Width and Height.
                            centerPosition = new Vector2(currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Position.X +
                                currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Width / 2,
                                    currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Position.Y +
                                currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Height / 2);

                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].CurrentParticles.StartExplosion(centerPosition);
                        }
                        else if (!currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].UseCircle &&
                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].CollissionRectangle.Intersects(CollissionRectangle))
                        {
                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Destroyed(soundBank);
                            Score += currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Points;

                            centerPosition = new Vector2(currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Position.X +
                                currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Width / 2,
                                    currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Position.Y +
                                currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].Height / 2);

                            currentLevel.Waves[currentLevel.CurrentWave].CurrentBlocks.ListOfBlocks[counter].CurrentParticles.StartExplosion(centerPosition);
                        }
                    }
                }
            }
            else if (currentGameMode == GameState.GameMode.CoinDown && CurrentStatus == Status.Dead && CurrentCoinCount <= 0)
            {
                // A dead CoinDown ship with no coins ends here without respawning.
                CurrentStatus = Status.GameOver;
            }
        }

        /// <summary>
        /// B or a fresh left-trigger crossing of 0.25 fires a bomb while the cooldown is over. With
        /// no bombs only the NoBombs cue plays. Otherwise one bomb is spent and every active block
        /// from LastInactiveBlock onward lying below camera Y − 1160 is destroyed.
        /// </summary>
        private void FireDestroyAllBomb(Blocks currentBlocks, SoundBank soundBank, Camera currentCamera)
        {
            //fire a destroy all bomb at the press of B
            if (DestroyBombTime <= 0 && (ButtonBPressed() || ((CurrentGamePadState.Triggers.Left > 0.25f && previousGamePadState.Triggers.Left < 0.25f))))
            {
                // A press with an empty stock changes no state.
                if (DestroyAllBombs <= 0)
                {
                    soundBank.PlayCue("NoBombs");
                }
                else
                {
                    DestroyAllBombs--;

                    soundBank.PlayCue("DestroyAllExplossion");

                    //destroy all blocks
                    for (int counter = currentBlocks.LastInactiveBlock; counter < currentBlocks.ListOfBlocks.Count(); counter++)
                    {
                        // Only the upper limit at camera Y − 1160 bounds the scan, so every active
                        // block below that line is hit.
                        if (currentBlocks.ListOfBlocks[counter].CurrentBlockStatus == Block.BlockStatus.Active && currentBlocks.ListOfBlocks[counter].Position.Y > currentCamera.Position.Y - 800 - 360)
                        {
                            currentBlocks.ListOfBlocks[counter].Destroyed(soundBank, false); //destroy without points
                            Score += currentBlocks.ListOfBlocks[counter].Points; //add points anyway
                            // The cooldown starts only if at least one block was destroyed; a bomb
                            // that hits nothing is still spent.
                            DestroyBombTime = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the camera, blocks, this ship and the level size to the shot pool so shots can
        /// be updated and scored.
        /// </summary>
        public void UpdateShots(Camera currentCamera, Blocks currentBlocks, SoundBank soundBank, Awardments currentAwardments, float levelSize)
        {
            CurrentShots.Update(currentCamera, currentBlocks, this, soundBank, currentAwardments, levelSize);
        }

        /// <summary>
        /// Input movement, then any dodge, then the scroll step, then clamping; the clamp comes
        /// last so neither input nor a dodge can leave the play area.
        /// </summary>
        private void UpdateMovement(SoundBank soundBank, Camera currentCamera)
        {


            //Try to fix joystick range    
            goodLeftThumbstick = Utilities.CircleToSquare(CurrentGamePadState.ThumbSticks.Left, 3.0);
            // Both sticks go through the same conversion, and either one can steer when the left
            // stick is idle.
            goodRightThumbstick = Utilities.CircleToSquare(CurrentGamePadState.ThumbSticks.Right, 3.0);

            // The axes are handled independently, so a diagonal D-pad press moves 900 pixels per
            // second on each axis.
            if (LeftPressed())
            {
                Position.X += -MOVEMENT_SPEED * Speed.X * Program.ElapsedTime;
            }

            if (RightPressed())
            {
                Position.X += MOVEMENT_SPEED * Speed.X * Program.ElapsedTime;
            }

            if (UpPressed())
            {
                Position.Y += -MOVEMENT_SPEED * Speed.Y * Program.ElapsedTime;
            }

            if (DownPressed())
            {
                Position.Y += MOVEMENT_SPEED * Speed.Y * Program.ElapsedTime;
            }

            //boost
            if (boostLeftTimer <= 0 && boostRightTimer <= 0 && CurrentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed &&
                previousGamePadState.Buttons.LeftShoulder != ButtonState.Pressed)
            {
                soundBank.PlayCue("Dodge");
                boostLeftTimer = BOOST_TIME;
            }

            // Checked after the left dodge, so pressing both shoulders on the same frame starts
            // only a left dodge.
            if (boostLeftTimer <= 0 && boostRightTimer <= 0 && CurrentGamePadState.Buttons.RightShoulder == ButtonState.Pressed &&
                previousGamePadState.Buttons.RightShoulder != ButtonState.Pressed)
            {
                soundBank.PlayCue("Dodge");
                 boostRightTimer = BOOST_TIME;
            }

            // The dodge ignores Speed and stacks with any stick movement in either direction.
            if (boostLeftTimer > 0)
            {
                Position.X -= BOOST_SPEED * Program.ElapsedTime;
            }

            if (boostRightTimer > 0)
            {
                Position.X += BOOST_SPEED * Program.ElapsedTime;
            }

            //Move up with level scroll
            Position.Y -= Program.ElapsedTime * Program.LevelSpeed;

            //Check x-axis
            if (Position.X > RIGHT_SAFE_ZONE - Width)
            {
                // Keeps the whole sprite inside the horizontal bounds by subtracting Width from
                // the right edge.
                Position.X = RIGHT_SAFE_ZONE - Width;
            }

            if (Position.X < LEFT_SAFE_ZONE)
            {
                Position.X = LEFT_SAFE_ZONE;
            }

            // The vertical range runs from camera Y − 300 to camera Y + 250 and is applied after
            // the scroll step, so with no input the ship rises with the level at a fixed screen
            // offset.
            if (Position.Y < currentCamera.Position.Y - 300)
            {
                Position.Y = currentCamera.Position.Y - 300;
            }

            if (Position.Y > currentCamera.Position.Y + 250)
            {
                Position.Y = currentCamera.Position.Y + 250;
            }
        }

        /// <summary>
        /// Counts free pool entries, works out whether held or freshly pressed fire input allows a
        /// volley, and then fires one centred power shot or two lasers.
        /// </summary>
        private void UpdateShooting(SoundBank soundBank, Level currentLevel)
        {
            shotsToFire = 0;

            //check for firing shot
            for (int counter = 0; counter < CurrentShots.ListOfShots.Count(); counter++)
            {
                // During a power shot only PowerShot entries count, and otherwise only lasers, so
                // the two kinds never borrow from each other.
                if (PowerShotTimer > 0)
                {
                    if (CurrentShots.ListOfShots[counter].CurrentShotStatus == ShotStatus.InActive && CurrentShots.ListOfShots[counter].CurrentShotType == ShotType.PowerShot)
                    {
                        shotsToFire++;
                    }
                }
                else
                {
                    if (CurrentShots.ListOfShots[counter].CurrentShotStatus == ShotStatus.InActive && CurrentShots.ListOfShots[counter].CurrentShotType != ShotType.PowerShot)
                    {
                        shotsToFire++;
                    }
                }

                // Two free entries are enough to decide, so the scan stops there.
                if (shotsToFire > 1)
                {
                    break;
                }
            }

            fireShot = false;

            // Held input means A, or the right trigger above 0.25, on both this frame and the
            // previous one; the first frame of a press is handled as a fresh press below.
            if (CurrentGamePadState.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A == ButtonState.Pressed ||
                CurrentGamePadState.Triggers.Right > 0.25f && previousGamePadState.Triggers.Right > 0.25f)
            {
                // While held, a shot comes each time this reaches zero, every 0.15 seconds.
                HoldDownShotTimer -= Program.ElapsedTime;

                if (HoldDownShotTimer <= 0)
                {
                    HoldDownShotTimer = HOLD_DOWN_SHOT_TIME;
                    fireShot = true;
                }
            }
            else
            {
                // Releasing restores the full interval, so a new hold waits 0.15 seconds before
                // repeating.
                HoldDownShotTimer = HOLD_DOWN_SHOT_TIME;
            }


            // A volley needs the shot gap to have expired and at least two free entries, even
            // though a power shot uses only one. A fresh A press or a trigger crossing 0.25 fires
            // at once; held input fires through fireShot.
            if (allowShotTimer <= 0 && shotsToFire > 1 && (fireShot || 
                CurrentGamePadState.Buttons.A == ButtonState.Pressed && previousGamePadState.Buttons.A != ButtonState.Pressed ||
                CurrentGamePadState.Triggers.Right > 0.25f && previousGamePadState.Triggers.Right <= 0.25f))
            {
                maxSpeed = false;
                
                allowShotTimer = ALLOW_SHOT_TIME;

                HasFiredThisWave = true;

                // Compares against the level's maximum, so maxSpeed is true only when LevelSpeed
                // has reached it.
                if (Program.LevelSpeed >= currentLevel.MaxYSpeed)
                {
                    maxSpeed = true;
                }

                //update for power shot timer
                if (PowerShotTimer > 0)
                {
                    soundBank.PlayCue("PowerShot");
                    //have single shot come from center of ship
                    centerShot = new Vector2(Position.X + Width / 2 - 20, Position.Y + 8);

                    // Centre uses integer Width / 2: a 64-pixel ship fires from X + 12.
                    CurrentShots.FireShot(centerShot, maxSpeed, PowerShotTimer);
                }
                else
                {
                    soundBank.PlayCue("LaserVersion2");

                    leftShot = new Vector2(Position.X + 9, Position.Y + 8);
                    // Mirrored offsets from each side of the sprite; both shots share the same Y.
                    rightShot = new Vector2(Position.X + Width - 20, Position.Y + 8);

                    CurrentShots.FireShot(leftShot, maxSpeed, PowerShotTimer);
                    CurrentShots.FireShot(rightShot, maxSpeed, PowerShotTimer);
                }
            }
        }

        /// <summary>
        /// Particles and shots are drawn in every status, so explosions and shots still in flight
        /// stay visible after death; the ship, its trail, its overlay and its shield appear only
        /// while Alive.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            ShipParticles.Draw(spriteBatch);
            CurrentShots.Draw(spriteBatch);
            EngineParticles.DrawWithIndividialTimers(spriteBatch);

            switch (CurrentStatus)
            {
                case Status.Alive:

                    // Alternates between 25% and 75% opacity over each 0.3-second blink cycle
                    // while respawn immunity lasts.
                    if (InvunerableOnRespawnTimer > 0)
                    {
                        if (blinkTimer > 0.15f)
                        {
                            drawColor = Color.White * 0.25f;
                        }
                        else
                        {
                            drawColor = Color.White * 0.75f;
                        }
                    }
                    else
                    {
                        drawColor = Color.White;
                    }

                    //previous position trail
                    if (!HideTrails)
                    {
                        // Drawn oldest and faintest first, so newer echoes and then the ship
                        // itself land on top; every echo uses the current animation frame.
                        spriteBatch.Draw(NormalTextures[normalAnimationFrame], PreviousPosition3, previousDrawColor3);
                        spriteBatch.Draw(NormalTextures[normalAnimationFrame], PreviousPosition2, previousDrawColor2);
                        spriteBatch.Draw(NormalTextures[normalAnimationFrame], PreviousPosition1, previousDrawColor1);
                    }

                    spriteBatch.Draw(NormalTextures[normalAnimationFrame], Position, drawColor);

                    // The overlay covers the normal frame during the visible part of each
                    // invincibility blink.
                    if (InvinsibleTimer > 0 && invinsibleBlinkTimer > 0.1f)
                    {
                        spriteBatch.Draw(invinsibleShip, Position, Color.White);
                    }

                    if (HasShield)
                    {
                        spriteBatch.Draw(shield, ShieldPosition, Color.White);
                    }

                    break;
            }
        }

        /// <summary>
        /// Puts the ship back in play: zeroes respawn and power-shot state, grants 5 seconds of
        /// immunity, removes any shield, places the ship at the bottom of the camera's range and
        /// collapses the trail onto it. CoinDown keeps CurrentCoinCount; every other mode zeroes
        /// it.
        /// </summary>
        public void ResetShip(int activePlayers, Camera currentCamera, GameState.GameMode currentGameMode)
        {
            playerOffset = 0;
            CoinScoreMultipler = 1;

            playSoundCount = 0;
            powerShotPlaySoundCount = 0;

            if (currentGameMode != GameState.GameMode.CoinDown)
            {
                CurrentCoinCount = 0;
            }

            NewLifeRespawnTimer = 0;

            // Player offsets spread four ships 200 pixels apart around the centre line.
            switch (CurrentPlayerIndex)
            {
                case PlayerIndex.One:
                    playerOffset = -300;
                    break;
                case PlayerIndex.Two:
                    playerOffset = -100;
                    break;
                case PlayerIndex.Three:
                    playerOffset = 100;
                    break;
                case PlayerIndex.Four:
                    playerOffset = 300;
                    break;
            }

            // A lone player spawns centred and 0, 2, 3 or 4 players use the offset; any other
            // count leaves Position unchanged. Example: player Four, 64 pixels wide, with 2
            // players spawns at X = 640 − 64 + 300 = 876.
            switch (activePlayers)
            {
                case 0:
                    
                    // Y is camera Y + 250, the lowest position the vertical clamp allows.
                    Position = new Vector2(640 - Width + playerOffset,  currentCamera.Position.Y + 250);
                    break;
                case 1:
                    Position = new Vector2(640 - Width, currentCamera.Position.Y + 250);
                    break;
                case 2:
                    Position = new Vector2(640 - Width + playerOffset, currentCamera.Position.Y + 250);
                    break;
                case 3:
                    Position = new Vector2(640 - Width + playerOffset, currentCamera.Position.Y + 250);
                    break;
                case 4:
                    Position = new Vector2(640 - Width +playerOffset,currentCamera.Position.Y + 250);
                    break;
            }

            RespawnTimer = 0;

            CurrentStatus = Status.Alive;
            InvunerableOnRespawnTimer = INVUNERABLE_TIME;

            HoldDownShotTimer = HOLD_DOWN_SHOT_TIME;

            PowerShotTimer = 0;
            HasShield = false;

            // Collapsing the trail keeps echoes from being drawn at the death point after a
            // respawn.
            PreviousPosition1 = Position;
            PreviousPosition2 = Position;
            PreviousPosition3 = Position;
        }

        /// <summary>
        /// Makes previous equal to current, so a button already held when this runs is not seen as
        /// a fresh press on the next Update.
        /// </summary>
        public void SetGamePadStates()
        {
            CurrentGamePadState = GamePad.GetState(CurrentPlayerIndex);

            previousGamePadState = CurrentGamePadState;
        }

        /// <summary>
        /// Priority is left stick, then D-pad, then right stick; the stick value is negated so
        /// Speed.X stays a positive magnitude and the direction comes from which helper returned
        /// true.
        /// </summary>
        private bool LeftPressed()
        {
            if (goodLeftThumbstick.X < -0.25f)
            {
                Speed = new Vector2(goodLeftThumbstick.X * -1, Speed.Y); //non digital
                return true;
            }
            else if (CurrentGamePadState.DPad.Left == ButtonState.Pressed)
            {
                Speed = new Vector2(1, Speed.Y); //digital
                return true;
            }
            else if (goodRightThumbstick.X < -0.25f)
            {
                Speed = new Vector2(goodRightThumbstick.X * -1, Speed.Y); //non digital
                return true;
            }

            return false;

        }

        /// <summary>
        /// Same priority as LeftPressed; the stick value is already positive here.
        /// </summary>
        private bool RightPressed()
        {
            if (goodLeftThumbstick.X > 0.25f)
            {
                Speed = new Vector2(goodLeftThumbstick.X, Speed.Y);
                return true;
            }
            else if (CurrentGamePadState.DPad.Right == ButtonState.Pressed)
            {
                Speed = new Vector2(1, Speed.Y);
                return true;
            }
            else if (goodRightThumbstick.X > 0.25f)
            {
                Speed = new Vector2(goodRightThumbstick.X, Speed.Y);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stick Y is positive when pushed up, and UpdateMovement turns that into a falling
        /// Position.Y.
        /// </summary>
        private bool UpPressed()
        {
            if (goodLeftThumbstick.Y > 0.25f)
            {
                Speed = new Vector2(Speed.X, goodLeftThumbstick.Y);
                return true;
            }
            else if (CurrentGamePadState.DPad.Up == ButtonState.Pressed)
            {
                Speed = new Vector2(Speed.X, 1);
                return true;
            }
            else if (goodRightThumbstick.Y > 0.25f)
            {
                Speed = new Vector2(Speed.X, goodRightThumbstick.Y);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Negates the downward stick value so Speed.Y is a positive magnitude.
        /// </summary>
        private bool DownPressed()
        {
            if (goodLeftThumbstick.Y < -0.25f)
            {
                Speed = new Vector2(Speed.X, goodLeftThumbstick.Y * -1);
                return true;
            }
            else if (CurrentGamePadState.DPad.Down == ButtonState.Pressed)
            {
                Speed = new Vector2(Speed.X, 1);
                return true;
            }
            else if (goodRightThumbstick.Y < -0.25f)
            {
                Speed = new Vector2(Speed.X, goodRightThumbstick.Y * -1);
                return true;
            }

            return false;
        }
        

        /// <summary>
        /// True only on the frame B goes down, using the state saved at the end of the previous
        /// Update.
        /// </summary>
        private bool ButtonBPressed()
        {
            if (CurrentGamePadState.Buttons.B == ButtonState.Pressed && previousGamePadState.Buttons.B != ButtonState.Pressed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only on the frame Y goes down, so holding Y does not raise ReviveShips again.
        /// </summary>
        private bool ButtonYPressed()
        {
            if (CurrentGamePadState.Buttons.Y == ButtonState.Pressed && previousGamePadState.Buttons.Y != ButtonState.Pressed)
            {
                return true;
            }

            return false;
        }
    }
}
