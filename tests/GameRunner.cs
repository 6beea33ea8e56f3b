using System;
using System.Collections;
using System.IO;
using System.Reflection;
using HyperShip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        public static void Run(Func<Game1, int, bool> script, int maxFrames, string saveFolder = null)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveFolder ?? NewSaveFolder());
            Exception failure = null;
            bool done = false;
            using (Game1 game = new Game1())
            {
                game.Components.Add(new ScriptComponent(game, frame =>
                {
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
