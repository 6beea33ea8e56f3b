/*
 * Drives the running game from the title through virtual pad buttons and pushed SDL key events,
 * one GameRunner step per frame, and checks the game's private state through reflection. The last
 * test passes no pads to Run, so pad One appears only when the StartupHook attaches it and mirrors
 * real X server key presses onto it.
 */
using System;
using HyperShip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Stubs;
using Xunit;
using static HyperShip.Tests.GameRunner;

namespace HyperShip.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// SDL key codes for Return and lowercase a, in the form TapKey pushes them.
        /// </summary>
        const int SdlKeyReturn = 13;
        const int SdlKeyA = 97;

        [Fact]
        public void StartOnPadOneGoesThroughTheIntrosAndTheTitleToTheMainMenu()
        {
            GameRunner.Run(GameRunner.Steps(GameRunner.PressStartUntil(GameState.GameStateType.Menu), game =>
            {
                Assert.NotNull(Program.Device);
                // By the time the menu shows, storage has started and no file save message is set.
                Assert.True(GameRunner.Field<bool>(game, "storageStarted"));
                Assert.Null(GameRunner.Field<string>(game, "fileSaveMessage"));
                return true;
            }), 400);
        }

        [Fact]
        public void EnterSelectsExitOnTheMainMenuAndTheKeyboardsAEndsTheProgram()
        {
            // Holds the last state the final step saw. It starts at LoadGame, so the assertion
            // below fails unless that step saw DisposeGame.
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

        [Fact]
        public void ReturnThroughTheKeyboardHookOpensOptionsAndTheyStayOpen()
        {
            const ulong XKeyReturn = 0xff0d;
            Func<int, Func<Game1, bool>> wait = count =>
            {
                int frames = 0;
                return game => ++frames == count;
            };
            // The second step waits until the hook has attached pad One. Return is then held at
            // the X server for five frames, and the state is checked ten frames after its release,
            // so Options must still be open by then.
            Run(Steps(
                Once(() => typeof(VirtualGamePad).Assembly.GetType("StartupHook").GetMethod("Initialize").Invoke(null, null)),
                game => GamePad.GetState(PlayerIndex.One).IsConnected,
                ToMenu(), Press(Buttons.DPadDown), Press(Buttons.DPadDown), Press(Buttons.DPadDown),
                Once(() => XKey(XKeyReturn, true)), wait(5), Once(() => XKey(XKeyReturn, false)), wait(10),
                Check(game => Assert.Equal(GameState.GameStateType.Options, State(game)))), 400, pads: 0);
        }
    }
}
