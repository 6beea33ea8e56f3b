using HyperShip;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace HyperShip.Tests
{
    public class ControllerTests
    {
        const int SdlKeyReturn = 13;
        const int SdlKeyA = 97;

        [Fact]
        public void StartOnPadOneGoesThroughTheIntrosAndTheTitleToTheMainMenu()
        {
            GameRunner.Run(GameRunner.Steps(GameRunner.PressStartUntil(GameState.GameStateType.Menu), game =>
            {
                Assert.NotNull(Program.Device);
                Assert.True(GameRunner.Field<bool>(game, "storageStarted"));
                Assert.Null(GameRunner.Field<string>(game, "fileSaveMessage"));
                return true;
            }), 400);
        }

        [Fact]
        public void EnterSelectsExitOnTheMainMenuAndTheKeyboardsAEndsTheProgram()
        {
            GameState.GameStateType last = GameState.GameStateType.LoadGame;
            GameRunner.Run(GameRunner.Steps(
                GameRunner.PressStartUntil(GameState.GameStateType.Menu),
                game => { GameRunner.Tap(Buttons.DPadUp); return true; },
                game => { GameRunner.TapKey(SdlKeyReturn); return true; },
                game => GameRunner.State(game) == GameState.GameStateType.Exit,
                game => { GameRunner.TapKey(SdlKeyA); return true; },
                game => (last = GameRunner.State(game)) == GameState.GameStateType.DisposeGame), 400);
            Assert.Equal(GameState.GameStateType.DisposeGame, last);
        }
    }
}
