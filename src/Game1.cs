/*
 * Sets up the game window, frame timing, audio and the few assets needed to show a loading screen,
 * and declares the state that the rest of the partial Game1 class works on. The constructor sets
 * the back buffer, frame rate and the starting values of timers and flags. Initialize then
 * registers gamer services and opens the audio banks, and its call to base.Initialize runs
 * LoadContent. LoadContent creates the game state, the music and a shared random generator, loads
 * the loading-screen images, debug textures and menu font, and picks one loading tip. Most
 * texture, font and object fields declared here are not assigned by these three methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace HyperShip
{
    public partial class Game1 : Game
    {
        // Variables for this class
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The audio engine, wave bank and sound bank are all created in Initialize from raw file
        /// paths, not through the Content manager.
        /// </summary>
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        Stars currentStars;
        Camera currentCamera;
        Level currentLevel;
        Blocks introBlocks;
        Awardments currentAwardments;
        Texture2D red;
        Texture2D darkRed;
        Texture2D safeZone;
        Texture2D leftBorder;
        Texture2D rightBorder;
        Texture2D elnoRiaBackground;
        Texture2D title;
        Texture2D join;
        Texture2D black;
        Texture2D gameOver;
        Texture2D credits1;
        Texture2D credits2;
        Texture2D help1;
        Texture2D help2;
        Texture2D help3;
        Texture2D help4;
        Texture2D awardments;
        Texture2D options;
        Texture2D toggleOn;
        Texture2D toggleOff;
        Texture2D arrowLeft;
        Texture2D arrowRight;
        Texture2D endMessage;
        Texture2D trialEndMessage;
        Texture2D exitConfirmation;
        Texture2D quitConfirmation;
        Texture2D highScores;
        Texture2D buyNow;
        Texture2D moreGames;
        Texture2D pause;
        Texture2D intro1;
        Texture2D intro2;
        Texture2D intro3;
        Texture2D intro4;
        Texture2D speedBorder1;
        Texture2D speedBorder2;
        Texture2D speedBorder3;
        Texture2D loading1;
        Texture2D loading2;
        Texture2D loading3;
        Texture2D loading4;
        Texture2D max;
        Texture2D menuHighlight;
        Texture2D menuHighlightLong;
        Texture2D inactiveShip1;
        Texture2D inactiveShip2;
        Texture2D inactiveShip3;
        Texture2D inactiveShip4;
        Texture2D speedMeter1;
        Texture2D speedMeter2;
        Texture2D speedMeter3;
        Texture2D gameMode;
        Texture2D lockImage;
        Texture2D rightShoulder;
        Texture2D leftShoulder;
        Texture2D restart;
        Texture2D otherGames1;
        Texture2D otherGames2;
        Texture2D otherGames3;
        Texture2D otherGames4;
        Texture2D otherGames5;
        Texture2D noHighScores;
        /// <summary>
        /// pressStartColor and pressStartColorTimer get their starting values in the constructor:
        /// red and PRESS_START_COLOR_TIMER.
        /// </summary>
        Color pressStartColor;
        float pressStartColorTimer;
        float endMessageTimer;
        Blocks currentBlocks;
        GameState currentGameState;
        Menu currentMenu;
        Ships currentShips;
        Editor currentEditor;
        Music currentMusic;
        SpriteFont scoreSpriteFont;
        SpriteFont menuSpriteFont;
        SpriteFont speedSpriteFont;
        SpriteFont hugeSpriteFont;
        GameTime loadStartTime;
        PlayerIndex lastPlayerIndex;
        float elnoRiaIntroTimer;
        float introTimer;
        float loadScreenTimer;
        float LiveRequiredTimer;
        float upsellTimer;
        float introShotTimer;
        float controllerDisconnectedTimer;
        float fileSaveErrorTimer;
        int introShotCount;
        int loadScreenFrame;
        int maxWaves;
        int currentOtherGame;
        Ship introShip;
        Item menuCoin;
        Item gameModeCoin;
        Item gameOverCoin;
        Vector2 menuHighlightPosition;
        Vector2 gameModeHighlightPosition;
        bool playFirstBullet;
        bool playSecondBullet;
        bool playThirdBullet;
        bool playFourthBullet;
        bool isMaxSpeed;
        Vector2 positionOffset;
        string fileSaveMessage;
        bool storageDeviceSelected;
        Color speedColor;
        int speedPosition;
        bool isHighscores;
        int gameTypeFilter;
        int startingDisplayScore;
        bool updateShotPositions;
        Rectangle maxSource;
        bool storageStarted;
        Vector2 shotPositionOffset;
        bool reviveShipFound;
        float fps;
        float deltaFPSTime;
        float displayFPS;
        bool shipAlive;
        Color logoColor;
        string highScoreName;
        bool isDraw;
        bool isUpdate;
        long currentTime;
        long elapsedTicks;
        TimeSpan elapsedTime;
        Random loadRandom;
        string loadRandomText;
        int loadRandomInt;
        /// <summary>
        /// These two scales start at 1.0 with their up flags set to true. They are set at the
        /// declaration, as are completedAllWavesCount, titleShips, isHighScoresMenu and gametypes;
        /// most other fields get their values in the constructor.
        /// </summary>
        float maxImageScale = 1.0f;
        bool maxImageScaleUp = true;
        Rectangle speedBorderRectangle;
        float amountPer;
        float tally;
        int itemCount;
        Level fakeLevel;
        Items fakeItems;
        bool isGameOver;
        StringBuilder percentComplete;
        Particles skullParticles;
        Vector2 skullLocation;
        int loadingLength;
        float coinDownTime;
        bool gameOverSaveComplete;
        float updateTrialModeCounter;
        int awardmentScrollPosition;
        float oldCameraYPosition;
        float menuDownHeld;
        float menuUpHeld;
        float menuLeftHeld;
        float menuRightHeld;
        int creditsPage;
        bool previousIsTrialMode;
        bool storageDisconnected;
        bool sharingStarted;
        bool goldUserFound;
        float maybeAutoSaveTimer;
        float loadingElapsedTime;
        bool reverseMode;
        float updateAudioTimer;
        /// <summary>
        /// titleShips is created empty here, so it is never null even before any ship is added.
        /// </summary>
        int completedAllWavesCount = 0;
        List<Ship> titleShips = new List<Ship>();
        List<string> localGamers;
        float ohNoScale = 1.0f;
        bool ohNoScaleUp = true;
        bool isHighScoresMenu = false;
        /// <summary>
        /// Holds game type names at indices 1 to 9. Indices 6 to 9 are the Reverse forms of indices
        /// 1 to 4: Normal, Hardcore, SuperSpeed and CoinDown. Practice, at index 5, has no Reverse
        /// entry.
        /// </summary>
        string[] gametypes = {"", "Normal", "Hardcore", "SuperSpeed", "CoinDown", "Practice", "NormalReverse", "HardcoreReverse", "SuperSpeedReverse", "CoinDownReverse"};

        // Threading
        Thread loadingScreenThread;
        /// <summary>
        /// Each worker Thread field has its own EventWaitHandle next to it. The three
        /// updateThreadNComplete flags line up with thread3 to thread5. gameTimeForThreads is a
        /// single GameTime field, not one per thread.
        /// </summary>
        EventWaitHandle loadingScreenThreadExit;
        Thread thread3;
        EventWaitHandle thread3Exit;
        Thread thread4;
        EventWaitHandle thread4Exit;
        Thread thread5;
        EventWaitHandle thread5Exit;
        Thread saveOnGameOver;
        EventWaitHandle saveOnGameOverThreadExit;
        GameTime gameTimeForThreads;
        bool updateThread3Complete;
        bool updateThread4Complete;
        bool updateThread5Complete;
        bool doGameOverSave;

        // Inputs
        GamePadState player1GamePadState;
        /// <summary>
        /// All four pads and the keyboard each have a current and a previous state field, so input
        /// is held as pairs of states.
        /// </summary>
        GamePadState player2GamePadState;
        GamePadState player3GamePadState;
        GamePadState player4GamePadState;
        GamePadState previousPlayer1GamePadState;
        GamePadState previousPlayer2GamePadState;
        GamePadState previousPlayer3GamePadState;
        GamePadState previousPlayer4GamePadState;
        KeyboardState currentKeyboardState;
        KeyboardState previousKeyboardState;

        // Constants for this class
        const float ELNORIA_INTRO_TIME = 7f;
        /// <summary>
        /// Every constant here is a float duration except AWARDMENT_SCROLL_AMOUNT, which is an int
        /// step. The constructor uses several of them to seed their timers: PRESS_START_COLOR_TIMER
        /// (0.1), LOAD_SCREEN_FRAME_TIME (0.25), INTRO_SHOT_TIME (0.3) and MAYBE_AUTOSAVE_TIME
        /// (30).
        /// </summary>
        const float INTRO_TIME = 16.0f;
        const float PRESS_START_COLOR_TIMER = 0.1f;
        const float MAX_SPEED_INCREASE = 10f;
        const float END_MESSAGE_TIME = 7f;
        const float FILE_SAVE_INITIAL_TIME = 2.5f;
        const float LOAD_SCREEN_FRAME_TIME = 0.25f;
        const float UPSELL_TIME = 7.5f;
        const float INTRO_SHOT_TIME = 0.3f;
        const float ERROR_DISPLAY_TIME = 3.0f;
        const float COIN_DOWN_TIME = 0.31f;
        const int AWARDMENT_SCROLL_AMOUNT = 5;
        const float MENU_SCROLL_TIME = 0.35f;
        const float MAYBE_AUTOSAVE_TIME = 30f;
        const float AUDIO_TIME = 2.0f;

        /// <summary>
        /// Runs before the graphics device exists, so it only records preferences on the
        /// GraphicsDeviceManager. The framework creates the device with these settings when the
        /// game starts running, before Initialize is called.
        /// </summary>
        public Game1()
        {
            // The signed-in gamer flag starts false and storage starts marked as disconnected.
            // Program.FunModeUnlocked and Program.PCVersion are also set to false further down, so
            // these static Program flags start from known values each time a Game1 is built.
            Program.SignedInGamerFound = false;
            storageDisconnected = true;

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Asks for a 1280 by 720 back buffer in a window with the mouse cursor shown. Screen
            // positions such as speedBorderRectangle below are given in this 1280 by 720 space.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = false;
            IsMouseVisible = true;

            elnoRiaIntroTimer = 0;
            pressStartColorTimer = PRESS_START_COLOR_TIMER;
            pressStartColor = Color.Red;
            endMessageTimer = 0;
            // The loading animation starts on frame 1, with a full LOAD_SCREEN_FRAME_TIME of 0.25
            // before the first change. This matches the four images loading1 to loading4 that
            // LoadContent loads.
            loadScreenFrame = 1;
            loadScreenTimer = LOAD_SCREEN_FRAME_TIME;
            introShotTimer = INTRO_SHOT_TIME;
            introShotCount = 0;
            currentOtherGame = 1;
            controllerDisconnectedTimer = 0;
            awardmentScrollPosition = 0;
            displayFPS = 0;
            loadingLength = 1;
            // Covers x from 988 to 1148 and y from 78 to 166, which sits in the upper right part
            // of the 1280 by 720 back buffer.
            speedBorderRectangle = new Rectangle(988, 78, 160, 88);
            // A StringBuilder lets the progress text be changed in place. It starts with one
            // message before any loading work reports progress.
            percentComplete = new StringBuilder();
            percentComplete.Append("Collecting pixels...");
            // All four bullet flags start true, and shot position updates start off.
            playFirstBullet = true;
            playSecondBullet = true;
            playThirdBullet = true;
            playFourthBullet = true;
            updateShotPositions = false;
            // Starts at 1, not 0. A change to this field's starting value changes when it first
            // reaches any threshold it is counted against.
            updateTrialModeCounter = 1;
            Program.FunModeUnlocked = false;
            maybeAutoSaveTimer = MAYBE_AUTOSAVE_TIME;
            storageStarted = false;
            reverseMode = false;
            // Sets the rich presence mode only for gamers who are already signed in when the game
            // object is constructed. Gamers who sign in later are not covered by this loop.
            foreach (SignedInGamer signedInGamer in SignedInGamer.SignedInGamers)
            {
                signedInGamer.Presence.PresenceMode = GamerPresenceMode.SurvivalMode;
            }

            // With a fixed time step, Update is called at the target interval. 222222 ticks of 100
            // nanoseconds is about 22.2 milliseconds, so the target is roughly 45 updates per
            // second. Vertical sync also ties presenting frames to the display refresh.
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(222222L);
            graphics.SynchronizeWithVerticalRetrace = true;

            // Seeded with the trial state at construction, so later code has a starting value to
            // compare the current Guide.IsTrialMode against.
            previousIsTrialMode = Guide.IsTrialMode;
            Program.PCVersion = false;
        }
        /// <summary>
        /// Adds the gamer services component before base.Initialize, so the framework initializes
        /// it along with the other registered components. The audio objects and menu are created
        /// here, before LoadContent runs.
        /// </summary>
        protected override void Initialize()
        {
            Components.Add(new GamerServicesComponent(this));

            // Initialize the Audio Engine
            audioEngine = new AudioEngine("Content\\Audio\\HyperShipSounds.xgs");
            // The wave bank and sound bank both take the engine as an argument, so the engine must
            // be created first. Changing this order would pass a null engine to the banks.
            waveBank = new WaveBank(audioEngine, "Content\\Audio\\WaveBank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\Audio\\SoundBank.xsb");
            currentMenu = new Menu();
            // The flags start with isUpdate on and isDraw off.
            isUpdate = true;
            isDraw = false;
            // base.Initialize initializes the registered components and then calls LoadContent. So
            // the audio objects, the menu and the flags above already exist when LoadContent runs.
            base.Initialize();
        }
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Create gamestate before shipblocks are created
            currentGameState = new GameState();
            // Music receives the shared Content manager. Program.RandomNumber is a static
            // generator created here, separate from the loadRandom instance used below for the
            // tip.
            currentMusic = new Music(Content);
            Program.RandomNumber = new Random();
            // Load the Load Screen Textures
            loading1 = Content.Load<Texture2D>("UI\\Loading1");
            loading2 = Content.Load<Texture2D>("UI\\Loading2");
            loading3 = Content.Load<Texture2D>("UI\\Loading3");
            loading4 = Content.Load<Texture2D>("UI\\Loading4");
            // Load the primitive textures
            red = Content.Load<Texture2D>("Debug\\Red");
            darkRed = Content.Load<Texture2D>("Debug\\DarkRed");
            safeZone = Content.Load<Texture2D>("Debug\\SafeZone");
            // Load the menu font.
            menuSpriteFont = Content.Load<SpriteFont>("Fonts\\ArcadeFontTextureBig");
            // Determine Loading text
            loadRandom = new Random();
            // Random.Next excludes its upper bound, so the value is between 1 and 37, and each of
            // those values has its own case. For example, a roll of 3 selects the cactus line.
            // LoadContent runs once, so one tip is fixed for the whole session.
            loadRandomInt = loadRandom.Next(1, 38);
            switch (loadRandomInt)
            {
                case 1:
                    // Tips built with Environment.NewLine are drawn as two lines, so each half has
                    // to fit the loading screen width on its own.
                    loadRandomText = "Blinking eyeballs are" + System.Environment.NewLine + "common in space";
                    break;
                case 2:
                    loadRandomText = "Asteroids are made out of pixels";
                    break;
                case 3:
                    loadRandomText = "The best co-pilot is a cactus";
                    break;
                case 4:
                    loadRandomText = "Turtles could not survive" + System.Environment.NewLine + "in space";
                    break;
                case 5:
                    loadRandomText = "Only 8 bit music can be" + System.Environment.NewLine + "heard in space";
                    break;
                case 6:
                    loadRandomText = "Colored blocks were put into" + System.Environment.NewLine + "space to stop zombies";
                    break;
                case 7:
                    loadRandomText = "Space travel will probably" + System.Environment.NewLine + "kill you";
                    break;
                case 8:
                    loadRandomText = "Three fish were hugged during " + System.Environment.NewLine + "the making of this game";
                    break;
                case 9:
                    loadRandomText = "Going max speed makes " + System.Environment.NewLine + "lasers more strong";
                    break;
                case 10:
                    loadRandomText = "This load screen can " + System.Environment.NewLine + "read your mind";
                    break;
                case 11:
                    loadRandomText = "i locked my keys " + System.Environment.NewLine + "in my hypership";
                    break;
                case 12:
                    loadRandomText = "my other ride is " + System.Environment.NewLine + "a hypership";
                    break;
                case 13:
                    loadRandomText = "a chicken never dared " + System.Environment.NewLine + "cross a hypership";
                    break;
                case 14:
                    loadRandomText = "flying into the sun " + System.Environment.NewLine + "would be bad";
                    break;
                case 15:
                    loadRandomText = "A wood chuck can not " + System.Environment.NewLine + "chuck wood";
                    break;
                case 16:
                    loadRandomText = "Pants should be worn " + System.Environment.NewLine + "when flying a Hypership";
                    break;
                case 17:
                    loadRandomText = "Floating space blocks" + System.Environment.NewLine + "are real";
                    break;
                case 18:
                    loadRandomText = "Everyone hates " + System.Environment.NewLine + "space mines";
                    break;
                case 19:
                    loadRandomText = "space is evil";
                    break;
                case 20:
                    loadRandomText = "space is good";
                    break;
                case 21:
                    loadRandomText = "Giraffes cannot fly" + System.Environment.NewLine + "hyperships";
                    break;
                case 22:
                    loadRandomText = "space bees sting";
                    break;
                case 23:
                    loadRandomText = "airbags do not save you" + System.Environment.NewLine + "from space explosions";
                    break;
                case 24:
                    loadRandomText = "running into a pillow" + System.Environment.NewLine + "will not kill you";
                    break;
                case 25:
                    loadRandomText = "travel back in time by" + System.Environment.NewLine + "playing reverse mode";
                    break;
                case 26:
                    loadRandomText = "lamps are not " + System.Environment.NewLine + "space ships";
                    break;
                case 27:
                    loadRandomText = "this load screen is" + System.Environment.NewLine + "only a dream";
                    break;
                case 28:
                    loadRandomText = "hyperships cannot be flown" + System.Environment.NewLine + "by snails";
                    break;
                case 29:
                    loadRandomText = "Space is really evil";
                    break;
                case 30:
                    loadRandomText = "pluto is a planet";
                    break;
                case 31:
                    loadRandomText = "the speed of light" + System.Environment.NewLine + "is slow";
                    break;
                case 32:
                    loadRandomText = "the speed of sound" + System.Environment.NewLine + "sucks";
                    break;
                case 33:
                    loadRandomText = "never stare directly at" + System.Environment.NewLine + "a hypership";
                    break;
                case 34:
                    loadRandomText = "hyperships run on souls" + System.Environment.NewLine + "of the damned";
                    break;
                case 35:
                    loadRandomText = "coins were placed in space" + System.Environment.NewLine + "by ancient gods";
                    break;
                case 36:
                    loadRandomText = "Do not zeg when" + System.Environment.NewLine + "you should zug";
                    break;
                case 37:
                    loadRandomText = "Do not zug when" + System.Environment.NewLine + "you should zeg";
                    break;
                default:
                    loadRandomText = "this is the best game" + System.Environment.NewLine + "you are playing now";
                    break;
            }
        }
    }
}
