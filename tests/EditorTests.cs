/*
 * Tests the level editor by starting the game in it and driving it with X server mouse clicks and
 * SDL key events, then reading the editor's wave through reflection. InEditor wraps every test: it
 * restores Wave0.txt, which F1 overwrites, and clears the start-in-editor flag. Describe turns a
 * wave into strings that the save and reload checks can compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HyperShip;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static HyperShip.Tests.GameRunner;

namespace HyperShip.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// SDL key codes in the form PushKey takes them. Printable keys are their own characters,
        /// so Key('=') or Key('s') needs no constant.
        /// </summary>
        const int F1 = 0x4000003A, F2 = 0x4000003B, Enter = 13, Space = 32, RightShift = 0x400000E5;

        /// <summary>A step that clicks at a window position for one frame, then waits a frame.</summary>
        static Func<Game1, bool> Click(int x, int y)
        {
            int frame = 0;
            return game =>
            {
                // The counter spreads the step over three frames: press at the position, release,
                // then report done.
                switch (frame++)
                {
                    case 0:
                        Mouse.SetPosition(x, y);
                        XButton(1, true);
                        return false;
                    case 1:
                        XButton(1, false);
                        return false;
                    default:
                        return true;
                }
            };
        }

        /// <summary>A step that presses a key for one frame, then waits a frame.</summary>
        static Func<Game1, bool> Key(int sdlKeyCode)
        {
            return Once(() => TapKey(sdlKeyCode));
        }

        static Editor EditorOf(Game1 game)
        {
            return Field<Editor>(game, "currentEditor");
        }

        static Wave EditedWave(Game1 game)
        {
            return Field<Wave>(EditorOf(game), "currentWave");
        }

        static void InEditor(params Func<Game1, bool>[] steps)
        {
            string wave0 = Path.Combine(AppContext.BaseDirectory, "Waves", "Wave0.txt");
            string original = File.ReadAllText(wave0);
            // Set before Run creates the game and cleared in finally, together with the restored
            // wave text, even when a step throws.
            Program.StartInEditor = true;
            try
            {
                Run(Steps(new Func<Game1, bool>[] { game => State(game) == GameState.GameStateType.Editor }.Concat(steps).ToArray()), 600);
            }
            finally
            {
                Program.StartInEditor = false;
                File.WriteAllText(wave0, original);
            }
        }

        static string[] Describe(Wave wave)
        {
            // A block becomes its type, X, Y and X speed, and an item its type, X and Y. For
            // example, a type 1 block at (400, 300) with speed 55 reads "1, 400, 300, 55".
            return wave.CurrentBlocks.ListOfBlocks.Select(b => string.Join(", ", (int)b.CurrentBlockType, b.Position.X, b.Position.Y, b.Speed.X))
                .Concat(wave.CurrentItems.ListOfItems.Select(i => string.Join(", ", (int)i.CurrentItemType, i.Position.X, i.Position.Y))).ToArray();
        }

        [Fact]
        public void BlocksAndItemsPlacedWithTheMouseAreSavedWithF1AndComeBackWithF2()
        {
            string[] saved = null;
            // Clicking (410, 310) inside the first block adds no block. There, '=' and ']'
            // together take its X speed from 0 to 55. After Space and 'r', a click on the same
            // spot leaves one block, and F2 brings back exactly what F1 wrote.
            InEditor(Click(400, 300), Key(Enter), Click(600, 200), Key(Space), Click(800, 400),
                Key(Space), Click(410, 310), Key('='), Key(']'), Key(F1), Check(game =>
                {
                    saved = Describe(EditedWave(game));
                    Assert.Equal(new[] { "1, 400, 300, 55", "2, 600, 200, 0", "1, 800, 400" }, saved);
                    string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Waves", "Wave0.txt"));
                    Assert.Contains("1, 400, 300, 55", text);
                    Assert.Contains("1, 800, 400", text);
                }),
                Key(Space), Key('r'), Click(410, 310), Check(game => Assert.Single(EditedWave(game).CurrentBlocks.ListOfBlocks)),
                Key(F2), Check(game => Assert.Equal(saved, Describe(EditedWave(game)))));
        }

        [Fact]
        public void TheSnapGridTypeWrapAndSpeedStepsFollowTheirKeys()
        {
            // RightShift from block 1 wraps back to 36 and Enter wraps forward to 1. Item IDs wrap
            // the same way between 10 and 1.
            InEditor(Key(RightShift), Check(game => Assert.Equal(36, EditorOf(game).CurrentBlockID)),
                Key(Enter), Check(game => Assert.Equal(1, EditorOf(game).CurrentBlockID)),
                Key('s'), Click(405, 307), Key('s'), Click(700, 250), Key('s'), Click(1000, 500),
                Key(Space), Key(RightShift), Check(game => Assert.Equal(10, EditorOf(game).CurrentItemID)),
                Key(Enter), Check(game => Assert.Equal(1, EditorOf(game).CurrentItemID)),
                Key(Space), Click(410, 310), Key('-'), Key('['), Check(game =>
                {
                    var blocks = EditedWave(game).CurrentBlocks.ListOfBlocks;
                    // Each 's' press changes the snap grid. The expected corners fit grids of 32
                    // and 64 for the second and third clicks: 700 / 32 = 21.875 gives 21 × 32 =
                    // 672, and 1000 / 64 = 15.6 gives 15 × 64 = 960.
                    Assert.Equal(new[] { "400, 304", "672, 224", "960, 448" }, blocks.Select(b => b.Position.X + ", " + b.Position.Y));
                    Assert.Equal(-55, blocks[0].Speed.X);
                }));
        }
    }
}
