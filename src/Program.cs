/*
 * Holds the entry point and static values shared across the game. Main reads the command line into
 * StartInEditor, then runs Game1 inside a using block so it is disposed when Run returns. Stars
 * reads ElapsedTime and LevelSpeed from here every frame, so they must be set before its passes
 * run. The enums for shots, menus, awardments, editor modes, items, overlay colours and shot
 * status follow the class.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace HyperShip
{
    public static class Program
    {
        public static Random RandomNumber;
        public static bool PCVersion;
        /// <summary>
        /// Stars multiplies its layer speeds, colour fades and twinkle countdown by this value.
        /// </summary>
        public static float ElapsedTime;
        /// <summary>
        /// Stars scrolls its layers at one half, one quarter and one eighth of this value.
        /// </summary>
        public static float LevelSpeed;
        public static bool SignedInGamerFound;
        public static bool FunModeUnlocked;
        public static TextureManager CurrentTextureManager;
        public static int PlayerCount;
        public static StorageDevice Device;
        public static HighScores CurrentHighScores;
        public static int BlockLoopCount;
        public static int ItemLoopCount;
        /// <summary>
        /// Set by the "editor" argument: loading then ends in the level editor instead of the
        /// intro.
        /// </summary>
        public static bool StartInEditor;

        static void Main(string[] args)
        {
            // Array.IndexOf compares with string equality, so the argument must be exactly
            // "editor" in lower case, at any position.
            StartInEditor = Array.IndexOf(args, "editor") >= 0;
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }

        public static float Thread3Time = 0f;
        public static float Thread4Time = 0f;
        public static float Thread5Time = 0f;
        public static float UpdateNormalGameTime = 0f;
        public static float DrawNormalGameTime = 0f;

    }

    /// <summary>
    /// No explicit values, so Laser1 is 0 and PowerShot is 4.
    /// </summary>
    public enum ShotType
    {
        Laser1,
        Laser2,
        Laser3,
        Laser4,
        PowerShot
    }

    public enum MenuOption
    {
        NewGame = 1,
        Awardments = 2,
        HighScores = 3,
        Options = 4,
        Help = 5,
        Credits = 6,
        Exit = 7
    }

    public enum AwardmentType
    {
        ReachMaxSpeed,
        DestroyGiantAsteroid,
        CompleteAllWaves,
        Collect1000Coins,
        Collect2000Coins,
        Score150k,
        CompleteWavesTwice,
        TenGreenCoins,
        DestorySpaceMines,
        FiveXMultiplier,
        Reach1200Speed,
        CompleteAllHardCoreWaves,
        Reach1500Speed,
        Collect200CoinDown,
        ItTakesTwo,
        FunSloth,
        NoFiring,
        ThreeBombs,
        CompleteAllCoinDownWaves,
        SpaceBees
    }

    public enum BlockMode
    {
        Add = 1,
        Remove = 2
    }

    public enum ItemMode
    {
        Add = 1,
        Remove = 2
    }

    public enum GameOverMenuOption
    {
        TryAgain = 1,
        Quit = 2
    }

    public enum InGameMenuOption
    {
        Resume = 1,
        Restart = 2,
        Options = 3,
        Help = 4,
        Quit = 5
    }

    public enum EditorMode
    {
        Blocks = 1,
        Items = 2,
        Select = 3
    }

    public enum ItemType
    {
        YellowCoin = 1,
        RedCoin = 2,
        PowerShot = 3,
        SlowDown = 4,
        DestroyAll = 5,
        Shield = 6,
        MaxSpeed = 7,
        GreenCoin = 8,
        Invinsible = 9,
        FunSloth = 10
    }

    /// <summary>
    /// Stars steps its overlay through these in the order Red, Blue, Green, then back to Red.
    /// </summary>
    public enum ColorOverlayType
    {
        Red,
        Blue,
        Green,
    }

    public enum ShotStatus
    {
        Active = 1,
        InActive = 2
    }
}
