/*
 * Holds the screen the game is on, the highlighted options entry, the chosen game mode and the
 * pause, rumble and in-game flags as public fields that other code reads and sets. A new instance
 * starts in LoadGame with Normal mode, rumble on and nothing paused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace HyperShip
{
    public class GameState
    {
        /// <summary>
        /// Values start at 1, so the default value 0 names no state; casting an int to this enum
        /// does not check its range.
        /// </summary>
        public enum GameStateType
        {
            ElnoRiaIntro = 1,
            TitleScreen = 2,
            Menu = 3,
            Join = 4,
            NormalGame = 5,
            Editor = 6,
            Exit = 7,
            Credits = 8,
            Help = 9,
            Options = 10,
            Awardments = 11,
            HighScores = 12,
            QuitConfirmation = 13,
            Intro = 14,
            LoadGame = 15,
            DisposeGame = 16,
            OtherGames = 17,
            GameMode = 18,
            Restart = 19,
            NoOnlineScores = 20
        }

        public GameStateType CurrentGameState;
        public OptionsMenuOption CurrentOptionMenuOption;
        public GameMode CurrentGameMode;

        public bool Paused;
        public bool EnableRumble;
        public bool InGame;

        public enum OptionsMenuOption
        {
            SoundEffectVolume = 1,
            MusicVolume = 2,
            Rumble = 3

        }

        /// <summary>
        /// Each reverse mode is its base mode's number plus 5, from NormalReverse 6 to
        /// CoinDownReverse 9; Practice has no reverse.
        /// </summary>
        public enum GameMode
        { 
             Normal = 1,
             Hardcore = 2,
             SuperSpeed = 3,
             CoinDown = 4,
             Practice = 5,
             NormalReverse = 6,
             HardcoreReverse = 7,
             SuperSpeedReverse = 8,
             CoinDownReverse = 9
        }

        public GameState()
        {
            CurrentGameState = GameStateType.LoadGame;
            CurrentOptionMenuOption = OptionsMenuOption.SoundEffectVolume;
            Paused = false;
            EnableRumble = true;
            InGame = false;
            CurrentGameMode = GameMode.Normal;

        }


        
    }
}
