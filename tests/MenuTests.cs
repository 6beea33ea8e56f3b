/*
 * Drives the game's menus through scripted button presses and checks the states, fields, files and
 * sound that result. Each test builds a list of step functions that take the running Game1 and
 * return a bool, usually starting with ToMenu and the presses from Open, and passes it to Run with
 * a number and, where files matter, a folder from NewSaveFolder. WriteScores seeds that folder
 * before the run so high scores exist at start, and the options test runs twice on one folder so
 * the second start reads what the first one saved. Values are fetched by member name through Field
 * and checked through Check, InState or asserts after Run returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HyperShip;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static HyperShip.Tests.GameRunner;

namespace HyperShip.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Shorthand for the state most scripts return to; the tests compare against it through
        /// State and InState.
        /// </summary>
        const GameState.GameStateType Menu = GameState.GameStateType.Menu;

        /// <summary>From the title, to the main menu, down the menu and A.</summary>
        static List<Func<Game1, bool>> Open(int downs)
        {
            // ToMenu comes first so the presses land on the main menu; for example Open(3) gives
            // five steps: ToMenu, three DPadDown presses, then A.
            var steps = new List<Func<Game1, bool>> { ToMenu() };
            for (int i = 0; i < downs; i++)
                steps.Add(Press(Buttons.DPadDown));
            steps.Add(Press(Buttons.A));
            return steps;
        }

        /// <summary>
        /// Fetches the game's Music object by field name so the asserts can read its volume levels.
        /// </summary>
        static Music MusicOf(Game1 game)
        {
            return Field<Music>(game, "currentMusic");
        }

        /// <summary>
        /// Writes HypershipT2/HighScores.txt under the given folder with one encoded HighScore per
        /// line, count lines per mode. For (Normal, 3) the names are Normal1 to Normal3 with scores
        /// 1000, 2000 and 3000, and the other fields are the same on every line.
        /// </summary>
        static void WriteScores(string saveFolder, params (GameState.GameMode mode, int count)[] scores)
        {
            string folder = Path.Combine(saveFolder, "HypershipT2");
            // The subfolder must exist before WriteAllLines, which throws on a missing directory;
            // an existing folder is left as it is.
            Directory.CreateDirectory(folder);
            // WriteAllLines replaces any earlier file, so one call sets the whole list.
            File.WriteAllLines(Path.Combine(folder, "HighScores.txt"), scores.SelectMany(s => Enumerable.Range(1, s.count).Select(i =>
                new HighScore { Name = s.mode + i.ToString(), Score = 1000 * i, MaxSpeed = 700, Waves = 2, ScoreDate = DateTime.Today, GameMode = s.mode }.Encode())));
        }

        [Fact]
        public void OptionsChangedAreSavedWhenLeavingAndReadBackOnTheNextStart()
        {
            string save = NewSaveFolder();
            string file = Path.Combine(save, "HypershipT2", "Options.sav");
            // First run: Open(3) reaches Options, then Left on the first row and Right on each of
            // the next two before B leaves. The last step keeps the run going until the menu is
            // back and Options.sav exists with three lines, so the file is written before the
            // second run starts.
            Run(Script(Open(3), InState(GameState.GameStateType.Options),
                Press(Buttons.DPadLeft), Press(Buttons.DPadDown), Press(Buttons.DPadRight), Press(Buttons.DPadDown), Press(Buttons.DPadRight),
                Press(Buttons.B), game => State(game) == Menu && File.Exists(file) && File.ReadAllLines(file).Length == 3), 400, save);
            // Second run on the same folder goes just to the menu; the asserts then see the values
            // the game read back from Options.sav.
            Run(Steps(ToMenu(), Check(game =>
            {
                Assert.Equal(Music.VolumeLevel.Two, MusicOf(game).CurrentSoundEffectVolumeLevel);
                Assert.Equal(Music.VolumeLevel.Three, MusicOf(game).CurrentMusicVolumeLevel);
                // MediaPlayer.Volume is checked as well as the level, so the loaded music level
                // must also reach the player; Three is expected to give 0.5.
                Assert.Equal(0.5f, MediaPlayer.Volume);
                Assert.False(Field<GameState>(game, "currentGameState").EnableRumble);
            })), 400, save);
        }

        [Fact]
        public void VolumeLevelsStopAtZeroAndFive()
        {
            // Open(3) again reaches Options; four Left presses on the first row and four Right
            // presses on the second are expected to end at Off and Five.
            var steps = Open(3);
            for (int i = 0; i < 4; i++)
                steps.Add(Press(Buttons.DPadLeft));
            steps.Add(Press(Buttons.DPadDown));
            for (int i = 0; i < 4; i++)
                steps.Add(Press(Buttons.DPadRight));
            Run(Script(steps, Check(game =>
            {
                Assert.Equal(Music.VolumeLevel.Off, MusicOf(game).CurrentSoundEffectVolumeLevel);
                Assert.Equal(Music.VolumeLevel.Five, MusicOf(game).CurrentMusicVolumeLevel);
                // Five is expected to put the player at full volume, 1.
                Assert.Equal(1f, MediaPlayer.Volume);
            })), 400);
        }

        [Fact]
        public void TheAwardmentsListScrollsByFiveWithinTheListAndBLeaves()
        {
            // at(n) builds a step that asserts the awardment scroll position is n.
            Func<int, Func<Game1, bool>> at = position => Check(game => Assert.Equal(position, Field<int>(game, "awardmentScrollPosition")));
            // Down moves 5, two more reach 15 and a further Down keeps 15, so the position stops
            // at 15 for this list; Up goes back 5 to 10, and B returns to the menu.
            Run(Script(Open(1), InState(GameState.GameStateType.Awardments),
                Press(Buttons.DPadDown), at(5), Press(Buttons.DPadDown), Press(Buttons.DPadDown), at(15), Press(Buttons.DPadDown), at(15),
                Press(Buttons.DPadUp), at(10), Press(Buttons.B), InState(Menu)), 400);
        }

        [Fact]
        public void HighScoresSavedBeforeTheStartShowUnderTheirModeAndYShowsTheNoOnlineScoresPage()
        {
            string save = NewSaveFolder();
            // Three Normal and two Hardcore scores are seeded before the game starts.
            WriteScores(save, (GameState.GameMode.Normal, 3), (GameState.GameMode.Hardcore, 2));
            // shows(mode, n) asserts that the filtered list has n entries, all of that mode.
            Func<GameState.GameMode, int, Func<Game1, bool>> shows = (mode, count) => Check(game =>
            {
                Assert.Equal(count, Program.CurrentHighScores.FilteredHighScores.Count);
                Assert.All(Program.CurrentHighScores.FilteredHighScores, score => Assert.Equal(mode, score.GameMode));
            });
            // Open(2) opens High Scores on the Normal filter and Right switches to Hardcore. Y
            // leads to NoOnlineScores, whose B returns to High Scores, and a second B returns to
            // the menu.
            Run(Script(Open(2), InState(GameState.GameStateType.HighScores), shows(GameState.GameMode.Normal, 3),
                Press(Buttons.DPadRight), shows(GameState.GameMode.Hardcore, 2),
                Press(Buttons.Y), InState(GameState.GameStateType.NoOnlineScores), Press(Buttons.B), InState(GameState.GameStateType.HighScores),
                Press(Buttons.B), InState(Menu)), 400, save);
        }

        [Fact]
        public void TheHighScoreFilterWrapsOverModesOneToNineWithoutPracticeAndPagesHoldEight()
        {
            string save = NewSaveFolder();
            // Ten scores at eight per page give two pages, the first starting at 0 and the second
            // at 8.
            WriteScores(save, (GameState.GameMode.Normal, 10));
            Func<int, Func<Game1, bool>> filter = mode => Check(game => Assert.Equal(mode, Field<int>(game, "gameTypeFilter")));
            Func<int, Func<Game1, bool>> page = first => Check(game => Assert.Equal(first, Field<int>(game, "startingDisplayScore")));
            // Down goes to 8 and a second Down stays there; Up goes to 0 and stays there. Left
            // from the start gives 9 and Right from 9 wraps to 1; three Rights reach 4, the next
            // Right gives 6, skipping 5, and Left from 6 returns to 4.
            Run(Script(Open(2), InState(GameState.GameStateType.HighScores),
                Press(Buttons.DPadDown), page(8), Press(Buttons.DPadDown), page(8), Press(Buttons.DPadUp), page(0), Press(Buttons.DPadUp), page(0),
                Press(Buttons.DPadLeft), filter(9), Press(Buttons.DPadRight), filter(1),
                Press(Buttons.DPadRight), Press(Buttons.DPadRight), Press(Buttons.DPadRight), filter(4), Press(Buttons.DPadRight), filter(6),
                Press(Buttons.DPadLeft), filter(4)), 400, save);
        }

        [Fact]
        public void HelpCreditsAndOtherGamesTurnTheirPagesWithAAndLeaveWithB()
        {
            // onPage(read, n) asserts that the page read from the game equals n; help, credits and
            // otherGames each read one screen's page.
            Func<Func<Game1, int>, int, Func<Game1, bool>> onPage = (page, number) => Check(game => Assert.Equal(number, page(game)));
            Func<Game1, int> help = game => Field<Menu>(game, "currentMenu").HelpScreen;
            Func<Game1, int> credits = game => Field<int>(game, "creditsPage");
            Func<Game1, int> otherGames = game => Field<int>(game, "currentOtherGame");
            var steps = Open(4);
            // Help goes from 1 to 4 with three A presses and wraps to 1 on the fourth, then B
            // returns to the menu. Down and A then open Credits, which relies on the menu cursor
            // still being on Help's entry, and its two pages alternate with A. Y from the menu
            // opens Other Games, where four A presses reach 5 and the fifth wraps to 1.
            steps.AddRange(new[] { InState(GameState.GameStateType.Help), onPage(help, 1), Press(Buttons.A), Press(Buttons.A), Press(Buttons.A),
                onPage(help, 4), Press(Buttons.A), onPage(help, 1), Press(Buttons.B), InState(Menu),
                Press(Buttons.DPadDown), Press(Buttons.A), InState(GameState.GameStateType.Credits), Press(Buttons.A), onPage(credits, 2),
                Press(Buttons.A), onPage(credits, 1), Press(Buttons.B), InState(Menu),
                Press(Buttons.Y), InState(GameState.GameStateType.OtherGames), Press(Buttons.A), Press(Buttons.A), Press(Buttons.A),
                Press(Buttons.A), onPage(otherGames, 5), Press(Buttons.A), onPage(otherGames, 1), Press(Buttons.B) });
            Run(Script(steps, InState(Menu)), 600);
        }

        [Fact]
        public void BuyingWithNobodySignedInShowsTheLiveMessageForThreeSecondsAndStaysATrial()
        {
            // frames is incremented before the check, so shownFrom becomes 1 on the first call
            // after X and zero only means not yet set.
            int shownFrom = 0, frames = 0;
            Run(Steps(ToMenu(), Press(Buttons.X), game =>
            {
                frames++;
                if (shownFrom == 0)
                    shownFrom = frames;
                // Ends the run once the live-required timer has counted down to zero or below.
                return Field<float>(game, "LiveRequiredTimer") <= 0;
            }), 400);
            // The counted frames are scaled by 0.0222222 and must land between 2.8 and 3.2; for
            // example 135 frames give about 3.0.
            Assert.InRange((frames - shownFrom) * 0.0222222f, 2.8f, 3.2f);
            // The purchase attempt must leave the game in trial mode.
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void ExitAsksToConfirmBReturnsToTheMenuAndAEndsTheProgram()
        {
            // Holds the state seen on the most recent frame so it can be checked after Run
            // returns.
            GameState.GameStateType last = Menu;
            // Up then A from where ToMenu leaves the cursor opens Exit; B returns to the menu, and
            // A there opens Exit again because the cursor is still on that entry.
            Run(Steps(ToMenu(), Press(Buttons.DPadUp), Press(Buttons.A), InState(GameState.GameStateType.Exit), Press(Buttons.B), InState(Menu),
                Press(Buttons.A), InState(GameState.GameStateType.Exit), game =>
                {
                    // A is tapped on each frame that still shows Exit, and the step ends once the
                    // game reaches DisposeGame.
                    if ((last = State(game)) == GameState.GameStateType.Exit)
                        Tap(Buttons.A);
                    return last == GameState.GameStateType.DisposeGame;
                }), 400);
            // Checked after Run so the test fails if the steps stop before DisposeGame was seen.
            Assert.Equal(GameState.GameStateType.DisposeGame, last);
        }

        [Fact]
        public void TheMenuSongPlaysInTheMenus()
        {
            Run(Steps(ToMenu(), Check(game =>
            {
                // Once the menu is shown, the song named HypershipMenu must be the active one and
                // playing.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Equal("HypershipMenu", MediaPlayer.Queue.ActiveSong.Name);
            })), 400);
        }
    }
}
