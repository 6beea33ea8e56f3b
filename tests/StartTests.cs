/*
 * Checks start-up: the order of states up to the title screen, the wave files read into the level,
 * awardments saved and loaded, the local gamer list read back, and the art drawn first. Most tests
 * pass GameRunner.Run a lambda that takes the game and a frame, returns false while Loaded says
 * the game is still in LoadGame, then runs its asserts and returns true. The local gamer test
 * instead seeds a save folder, reaches the menu and calls a private loader through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HyperShip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace HyperShip.Tests
{
    public class StartTests
    {
        static bool Loaded(Game1 game)
        {
            return GameRunner.State(game) != GameState.GameStateType.LoadGame;
        }

        [Fact]
        public void TheGameLoadsAndReachesTheTitleScreenAfterTheIntros()
        {
            // Adds a state only when it differs from the last one added, so the list holds the
            // order of changes rather than one entry per frame.
            var seen = new List<GameState.GameStateType>();
            GameRunner.Run((game, frame) =>
            {
                GameState.GameStateType state = GameRunner.State(game);
                if (seen.Count == 0 || seen[seen.Count - 1] != state)
                    seen.Add(state);
                if (state != GameState.GameStateType.TitleScreen)
                    return false;
                // By the title screen the level must hold its 11 waves.
                Assert.Equal(11, GameRunner.Field<Level>(game, "currentLevel").Waves.Count);
                // The intro's blocks: one that has passed below the view leaves the later ones updated.
                var blocks = new Blocks(game.Content);
                // later starts with HitTimer 1 at y 300, while the block added before it sits at y
                // 1300.
                var later = new Block(game.Content, Block.BlockType.Blue) { Position = new Vector2(640, 300), HitTimer = 1 };
                blocks.ListOfBlocks.AddRange(new[] { new Block(game.Content, Block.BlockType.Blue) { Position = new Vector2(640, 1300) }, later });
                // Called twice; the assert expects later's timer to have fallen below its starting
                // 1.
                blocks.UpdateIntro(Vector2.Zero, new Camera());
                blocks.UpdateIntro(Vector2.Zero, new Camera());
                Assert.True(later.HitTimer < 1);
                return true;
            }, 2500);
            // After the leading LoadGame entries are dropped, the states must be exactly
            // ElnoRiaIntro, Intro and TitleScreen in that order, with nothing between them.
            Assert.Equal(new[] { GameState.GameStateType.ElnoRiaIntro, GameState.GameStateType.Intro, GameState.GameStateType.TitleScreen },
                seen.SkipWhile(s => s == GameState.GameStateType.LoadGame));
        }

        [Fact]
        public void LoadWavesReadsEveryWaveFileIntoItsBlocksAndItems()
        {
            GameRunner.Run((game, frame) =>
            {
                if (!Loaded(game))
                    return false;
                Level level = GameRunner.Field<Level>(game, "currentLevel");
                for (int i = 0; i < 11; i++)
                {
                    // Each file splits at *END* into a block section first and an item section
                    // second.
                    string[] sections = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Waves", "Wave" + i + ".txt")).Split("*END*");
                    // Lines are trimmed, and blank lines and lines starting with '-' are dropped.
                    Func<string, List<string>> lines = text => text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '-').ToList();
                    Wave wave = level.Waves[i];
                    // Each block is written as type, x, y and x speed joined by commas, e.g. a
                    // type 2 block at (640, 300) with speed 3 gives "2, 640, 300, 3", and the list
                    // must match the file's lines in order; items use type, x and y.
                    Assert.Equal(lines(sections[0]), wave.CurrentBlocks.ListOfBlocks.Select(b =>
                        string.Join(", ", (int)b.CurrentBlockType, b.Position.X, b.Position.Y, b.Speed.X)));
                    Assert.Equal(lines(sections[1]), wave.CurrentItems.ListOfItems.Select(it =>
                        string.Join(", ", (int)it.CurrentItemType, it.Position.X, it.Position.Y)));
                    // Every wave must hold at least one block.
                    Assert.NotEmpty(wave.CurrentBlocks.ListOfBlocks);
                }
                return true;
            }, 500);
        }

        [Fact]
        public void AwardmentsSavedAndLoadedKeepTheirCompletionsAndAFirstLoadSucceeds()
        {
            GameRunner.Run((game, frame) =>
            {
                if (!Loaded(game))
                    return false;
                // EndShowSelector waits for the selector started with no callback, so the device
                // is ready before the loads.
                StorageDevice device = StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(null, null));
                var saved = new Awardments(game.Content);
                // A first load on a new set is expected to succeed with no awardment complete.
                Assert.True(saved.LoadAwardments(device));
                Assert.All(saved, a => Assert.False(a.Complete));
                // Marks entries 0 and 7 so the round trip carries both complete and incomplete
                // flags.
                saved[0].Complete = true;
                saved[7].Complete = true;
                Assert.True(saved.SaveAwardments(device));
                var loaded = new Awardments(game.Content);
                Assert.True(loaded.LoadAwardments(device));
                // A fresh set loaded from the same device must give the same flags in the same
                // order.
                Assert.Equal(saved.Select(a => a.Complete), loaded.Select(a => a.Complete));
                return true;
            }, 500);
        }

        [Fact]
        public void LocalGamersSavedInTheContainerAreReadBack()
        {
            string save = GameRunner.NewSaveFolder();
            Directory.CreateDirectory(Path.Combine(save, "HypershipT2"));
            // Writes two names, one per line, into the gamer list file before the game starts.
            File.WriteAllLines(Path.Combine(save, "HypershipT2", "LocalLocalGamerList.sav"), new[] { "One", "Two" });
            GameRunner.Run(GameRunner.Steps(GameRunner.ToMenu(), GameRunner.Check(game =>
            {
                // The loader is private, so it is looked up with instance and non-public flags and
                // invoked with no arguments after the menu is reached.
                typeof(Game1).GetMethod("LoadLocalGamersOnThisXbox", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
                Assert.Equal(new[] { "One", "Two" }, GameRunner.Field<List<string>>(game, "localGamers"));
            })), 400, save);
        }

        [Fact]
        public void TheArtEachFrameIsDrawnOnFirstCoversTheWholeScreen()
        {
            GameRunner.Run((game, frame) =>
            {
                if (!Loaded(game))
                    return false;
                // The four loading textures plus the star background held by the Stars object.
                var first = new[] { "loading1", "loading2", "loading3", "loading4" }.Select(name => GameRunner.Field<Texture2D>(game, name))
                    .Append(GameRunner.Field<Texture2D>(GameRunner.Field<Stars>(game, "currentStars"), "starBackground"));
                foreach (Texture2D texture in first)
                {
                    // The array holds one Color per pixel of the texture.
                    Color[] pixels = new Color[texture.Width * texture.Height];
                    texture.GetData(pixels);
                    // Each must be at least 1280 by 720 with every pixel fully opaque, so nothing
                    // drawn before it shows through.
                    Assert.True(texture.Width >= 1280 && texture.Height >= 720);
                    Assert.True(pixels.All(pixel => pixel.A == 255));
                }
                return true;
            }, 500);
        }
    }
}
