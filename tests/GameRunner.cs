using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using HyperShip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HyperShip.Tests
{
    /// <summary>
    /// Runs the real Game1 with game.Run() and a scripted component that is called once per game
    /// logic frame; the script returns true when it is done, and a frame cap fails a stuck test.
    /// Each run gets a fresh save folder (XDG_DATA_HOME) unless the caller keeps one.
    /// </summary>
    public static class GameRunner
    {
        public static string NewSaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hypership-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static readonly List<Action> releases = new List<Action>();

        public static void Run(Func<Game1, int, bool> script, int maxFrames, string saveFolder = null, int pads = 1)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveFolder ?? NewSaveFolder());
            Exception failure = null;
            bool done = false;
            using (Game1 game = new Game1())
            {
                VirtualGamePad.Attach(pads);
                game.Components.Add(new ScriptComponent(game, frame =>
                {
                    releases.ForEach(release => release());
                    releases.Clear();
                    try
                    {
                        done = script(game, frame);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    if (done || failure != null || frame >= maxFrames)
                        game.Exit();
                }));
                game.Run();
            }
            // MonoGame deletes a disposed game's GL context during the next game's frames, after
            // SDL has been restarted, which crashes; the context went with the old window anyway.
            ((IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            if (failure != null)
                throw new Exception("The script failed", failure);
            Assert.True(done, "The script did not finish within " + maxFrames + " frames");
        }

        /// <summary>Runs each step once a frame until it returns true, then the next.</summary>
        public static Func<Game1, int, bool> Steps(params Func<Game1, bool>[] steps)
        {
            int current = 0;
            return (game, frame) => steps[current](game) && ++current == steps.Length;
        }

        /// <summary>Runs the steps given first, then the ones after them.</summary>
        public static Func<Game1, int, bool> Script(List<Func<Game1, bool>> steps, params Func<Game1, bool>[] more)
        {
            return Steps(steps.Concat(more).ToArray());
        }

        /// <summary>A step that acts once, then waits a frame.</summary>
        public static Func<Game1, bool> Once(Action act)
        {
            bool done = false;
            return game =>
            {
                if (done)
                    return true;
                act();
                done = true;
                return false;
            };
        }

        /// <summary>A step that runs the assertions once.</summary>
        public static Func<Game1, bool> Check(Action<Game1> assert)
        {
            return game => { assert(game); return true; };
        }

        /// <summary>A step that waits until the game is in the state.</summary>
        public static Func<Game1, bool> InState(GameState.GameStateType state)
        {
            return game => State(game) == state;
        }

        /// <summary>Presses a pad's button for one frame.</summary>
        public static void Tap(Buttons button, int pad = 0)
        {
            VirtualGamePad.SetButton(pad, button, true);
            releases.Add(() => VirtualGamePad.SetButton(pad, button, false));
        }

        /// <summary>A step that presses a pad's button for one frame, then waits a frame.</summary>
        public static Func<Game1, bool> Press(Buttons button, int pad = 0)
        {
            return Once(() => Tap(button, pad));
        }

        /// <summary>Presses a key (an SDL key code) for one frame.</summary>
        public static void TapKey(int sdlKeyCode)
        {
            VirtualGamePad.PushKey(sdlKeyCode, true);
            releases.Add(() => VirtualGamePad.PushKey(sdlKeyCode, false));
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, ulong keysym);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, ulong delay);

        static IntPtr display;

        static IntPtr Display()
        {
            if (display == IntPtr.Zero)
                display = XOpenDisplay(null);
            return display;
        }

        /// <summary>Presses or releases an X server mouse button (MonoGame reads the mouse from X).</summary>
        public static void XButton(uint button, bool down)
        {
            XTestFakeButtonEvent(Display(), button, down, 0);
            XFlush(display);
        }

        /// <summary>Presses or releases a key (an X keysym) at the X server, as a real keyboard does.</summary>
        public static void XKey(ulong keysym, bool down)
        {
            XTestFakeKeyEvent(Display(), XKeysymToKeycode(display, keysym), down, 0);
            XFlush(display);
        }

        public static Func<Game1, bool> ToMenu()
        {
            return PressStartUntil(GameState.GameStateType.Menu);
        }

        /// <summary>A step that presses Start every other frame until the game is in the state.</summary>
        public static Func<Game1, bool> PressStartUntil(GameState.GameStateType state)
        {
            int frame = 0;
            return game =>
            {
                if (State(game) == state)
                    return true;
                if (++frame % 2 == 0)
                    Tap(Buttons.Start);
                return false;
            };
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static GameState.GameStateType State(Game1 game)
        {
            return Field<GameState>(game, "currentGameState").CurrentGameState;
        }

        class ScriptComponent : GameComponent
        {
            readonly Action<int> step;
            int frame;

            public ScriptComponent(Game game, Action<int> step) : base(game)
            {
                this.step = step;
            }

            public override void Update(GameTime gameTime)
            {
                step(++frame);
            }
        }
    }
}
