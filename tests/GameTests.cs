/*
 * Drives a real Game1 through GamePlay: keys are held frame by frame, and private fields are read
 * and written by reflection to set up positions and check results. In Game1's board, stakan, value
 * 3 marks the falling piece, 5 marks landed blocks and 1 marks an empty cell, which is what
 * ClearBoard writes. Most tests begin with StartGame, which writes the record file and chooses
 * Start Game from the menu. The tests share result_score.txt in the working directory and
 * MediaPlayer's static state, so they run one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace tetris.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Writes the record before the Game1 is built, so the file is already in place when Start
        /// Game is chosen. The default record is "0".
        /// </summary>
        static GamePlay StartGame(string record = "0")
        {
            File.WriteAllText("result_score.txt", record + "\n");
            GamePlay play = new GamePlay();
            play.Choose("Start Game");
            return play;
        }

        [Fact]
        public void StartLoadsTheContentAndShowsTheMenu()
        {
            using (GamePlay play = new GamePlay())
            {
                Assert.Equal(new[] { "Start Game", "Resume Game", "Music Game On", "Music Game Off", "sound Game On", "sound Game Off", "Exit Game" },
                    play.Menu.Items.Select(item => item.Name));
                // Resume Game is the one inactive item before any game has been started.
                Assert.Equal(new[] { true, false, true, true, true, true, true }, play.Menu.Items.Select(item => item.Active));
                Assert.Equal(GameState.Menu, play.Get<GameState>("gameState"));
            }
        }

        [Fact]
        public void MenuStepsOverInactiveItemsAndWrapsRound()
        {
            using (GamePlay play = new GamePlay())
            {
                // Down from Start Game skips the inactive Resume Game and lands on Music Game On.
                play.Press(Keys.Down);
                Assert.Equal("Music Game On", play.Menu.Items[play.CurrentItem].Name);
                play.Press(Keys.Up);
                Assert.Equal("Start Game", play.Menu.Items[play.CurrentItem].Name);
                // Up from the first item wraps round to the last.
                play.Press(Keys.Up);
                Assert.Equal("Exit Game", play.Menu.Items[play.CurrentItem].Name);

                // An inactive current item with no key pressed, then all items inactive, then none.
                play.Menu.Items[6].Active = false;
                // Menu.Update runs on a worker task with a five-second wait, so a loop that never
                // ends fails the test instead of hanging it. With Exit Game inactive, the marker
                // is expected to move on to Start Game.
                Assert.True(Task.Run(() => play.Menu.Update()).Wait(5000));
                Assert.Equal("Start Game", play.Menu.Items[play.CurrentItem].Name);
                play.Menu.Items.ForEach(item => item.Active = false);
                // With every item inactive, and then with none left, the test only checks that
                // Update returns.
                Assert.True(Task.Run(() => play.Menu.Update()).Wait(5000));
                play.Menu.Items.Clear();
                Assert.True(Task.Run(() => play.Menu.Update()).Wait(5000));
            }
        }

        [Fact]
        public void StartGameReadsTheRecordAndDropsAPiece()
        {
            using (GamePlay play = StartGame("120"))
            {
                Assert.Equal(GameState.Game, play.Get<GameState>("gameState"));
                Assert.Equal("120", play.Get<string>("result_score"));
                Assert.Equal(0, play.Get<int>("summa"));
                Assert.Equal(1, play.Get<int>("lvl"));
                // A started game holds exactly one four-cell piece.
                Assert.Equal(4, play.Cells(3).Count);
                // Once a game is running, Resume Game becomes active.
                Assert.True(play.Menu.Items[1].Active);
            }
        }

        [Fact]
        public void PieceMovesTurnsAndStopsAtTheWall()
        {
            using (GamePlay play = StartGame())
            {
                // Sets the fall timer far negative, so the piece stays still while the moves are
                // checked.
                play.Set("seconds", -1000.0);
                var before = play.Cells(3);
                play.Press(Keys.Left);
                // Left shifts every cell one column, for example (1, 6) to (1, 5), and Right
                // brings the piece back.
                Assert.Equal(before.Select(c => (c.Item1, c.Item2 - 1)), play.Cells(3));
                play.Press(Keys.Right);
                Assert.Equal(before, play.Cells(3));

                play.ClearBoard();
                // Puts an upright bar in column 2, the leftmost column of the playing area.
                foreach (int row in new[] { 1, 2, 3, 4 }) { play.Board[row, 2] = 3; }
                play.Press(Keys.Left);
                Assert.Equal(new[] { (1, 2), (2, 2), (3, 2), (4, 2) }, play.Cells(3));
                // The turn writes one column further left, so an upright bar against the wall stays.
                play.Press(Keys.Up);
                Assert.Equal(new[] { (1, 2), (2, 2), (3, 2), (4, 2) }, play.Cells(3));

                play.ClearBoard();
                // Puts an upright bar in column 4. A turn lays it flat on row 1 across columns 3
                // to 6, and a second turn stands it up again in column 4.
                foreach (int row in new[] { 1, 2, 3, 4 }) { play.Board[row, 4] = 3; }
                play.Press(Keys.Up);
                Assert.Equal(new[] { (1, 3), (1, 4), (1, 5), (1, 6) }, play.Cells(3));
                play.Press(Keys.Up);
                Assert.Equal(new[] { (1, 4), (2, 4), (3, 4), (4, 4) }, play.Cells(3));

                play.ClearBoard();
                // A square turns into itself, so its four cells stay where they are.
                foreach (var cell in new[] { (1, 5), (1, 6), (2, 5), (2, 6) }) { play.Board[cell.Item1, cell.Item2] = 3; }
                play.Press(Keys.Up);
                Assert.Equal(new[] { (1, 5), (1, 6), (2, 5), (2, 6) }, play.Cells(3));
            }
        }

        [Fact]
        public void DroppedPieceLandsAndTheNextOneComes()
        {
            using (GamePlay play = StartGame())
            {
                var piece = play.Cells(3);
                play.Press(Keys.Space);
                play.Until(() => play.Cells(5).Count == 4);
                var landed = play.Cells(5);
                // The fall is worked out from the first cell of each list. Both lists are
                // row-major, so every landed cell must be its starting cell moved down by that
                // many rows.
                int fall = landed[0].Item1 - piece[0].Item1;
                Assert.Equal(piece.Select(c => (c.Item1 + fall, c.Item2)), landed);
                // Row 19 is the lowest row of the playing area.
                Assert.Equal(19, landed.Max(c => c.Item1));
                Assert.NotEmpty(play.Cells(3));
                // The first landing leaves the preview grid stakan2 empty. After the second
                // landing it shows a piece.
                Assert.DoesNotContain(3, play.Get<int[,]>("stakan2").Cast<int>());

                play.Press(Keys.Space);
                play.Until(() => play.Cells(5).Count > 4);
                Assert.Contains(3, play.Get<int[,]>("stakan2").Cast<int>());
            }
        }

        [Fact]
        public void FullRowGoesAndScoresAtTheLevel()
        {
            using (GamePlay play = StartGame())
            {
                play.ClearBoard();
                // Fills row 19 in columns 2 to 9 and puts a one-cell piece at (18, 10). The piece
                // then falls into the gap at (19, 10) and completes the row.
                for (int j = 2; j < 10; j++) { play.Board[19, j] = 5; }
                play.Board[18, 2] = 5;
                play.Board[18, 10] = 3;
                play.Set("lvl", 2);
                play.Until(() => play.Get<int>("summa") != 0);
                // At level 2, row 19 scores 10 * (20 - 19) * 2 = 20. The block at (18, 2) then
                // drops into (19, 2).
                Assert.Equal(20, play.Get<int>("summa"));
                Assert.Equal(new[] { (19, 2) }, play.Cells(5));
            }
        }

        [Fact]
        public void TwoFullRowsGoInOneLanding()
        {
            using (GamePlay play = StartGame())
            {
                play.ClearBoard();
                // Rows 18 and 19 are full except column 10. A two-cell upright piece lands in (18,
                // 10) and (19, 10) and completes both rows.
                for (int j = 2; j < 10; j++) { play.Board[18, j] = 5; play.Board[19, j] = 5; }
                play.Board[17, 10] = 3;
                play.Board[18, 10] = 3;
                play.Until(() => play.Get<int>("summa") != 0);
                // At level 1, row 18 scores 10 * 2 = 20 and row 19 scores 10, and the two add up.
                Assert.Equal(20 + 10, play.Get<int>("summa"));
                Assert.Empty(play.Cells(5));
            }
        }

        [Fact]
        public void RowScoresTenPerRowOfHeightTimesTheLevel()
        {
            using (GamePlay play = new GamePlay())
            {
                var score = typeof(Game1).GetMethod("score", BindingFlags.Instance | BindingFlags.NonPublic);
                for (int row = 3; row < 20; row++)
                {
                    // For example, row 3 at level 3 gives 10 * 17 * 3 = 510.
                    Assert.Equal(10 * (20 - row) * 3, score.Invoke(play.Game, new object[] { row, 3 }));
                }
            }
        }

        [Fact]
        public void FallIntervalFollowsTheLevelAndTheFastKeys()
        {
            using (GamePlay play = StartGame())
            {
                play.Set("seconds", -1000.0);
                // The interval drops by 0.1 per level down to 0.1 at level 10, then by 0.01 down
                // to 0.04 at level 16. Level 17 stays at 0.04.
                double[] interval = { 1, 0.9, 0.8, 0.7, 0.6, 0.5, 0.4, 0.3, 0.2, 0.1, 0.09, 0.08, 0.07, 0.06, 0.05, 0.04, 0.04 };
                for (int level = 1; level <= 17; level++)
                {
                    play.Set("lvl", level);
                    // One frame after lvl changes, skorost reflects the new level.
                    play.Frame();
                    Assert.Equal(interval[level - 1], play.Get<double>("skorost"));
                }

                play.Set("lvl", 1);
                play.Frame(Keys.Down);
                play.Frame(Keys.Down);
                // Holding Down for two frames sets the fastest interval. Two frames after release,
                // the level's interval of 1.0 returns.
                Assert.Equal(0.04, play.Get<double>("skorost"));
                play.Frame();
                play.Frame();
                Assert.Equal(1.0, play.Get<double>("skorost"));

                play.Press(Keys.Space);
                play.Frame();
                // After Space has been pressed and released, the fastest interval holds with no
                // key down.
                Assert.Equal(0.04, play.Get<double>("skorost"));
            }
        }

        [Fact]
        public void PreviewedPieceIsTheOneThatComesNext()
        {
            using (GamePlay play = StartGame())
            {
                // A fixed seed makes the sequence of pieces repeatable.
                play.Set("random", new System.Random(7));
                int[,] preview = new int[5, 5];
                for (int landing = 1; landing <= 4; landing++)
                {
                    play.Press(Keys.Space);
                    play.Until(() => play.Cells(5).Count > 0);
                    // The first landing draws no preview, so the check begins at the third.
                    if (landing > 2)
                    {
                        // Only the preview's shape is compared, because it sits at a different
                        // place on the 5 by 5 grid than the piece does on the board.
                        Assert.Equal(Shape(GamePlay.Cells(preview, 3, 0, 0, 5, 5)), Shape(play.Cells(3)));
                    }
                    // Cloned so that the snapshot keeps the preview drawn at this landing even if
                    // stakan2 is written to later.
                    preview = (int[,])play.Get<int[,]>("stakan2").Clone();
                    // Emptying the landed cells keeps the board from filling up, and it makes the
                    // next landing show up as new cells with value 5.
                    foreach ((int i, int j) in play.Cells(5)) { play.Board[i, j] = 1; }
                }
            }
        }

        static IEnumerable<(int, int)> Shape(List<(int, int)> cells)
        {
            int top = cells.Min(c => c.Item1);
            int left = cells.Min(c => c.Item2);
            // Moves the cells so that the topmost row and leftmost column become 0, then sorts
            // them. Two pieces in the same orientation then compare equal wherever they sit.
            return cells.Select(c => (c.Item1 - top, c.Item2 - left)).OrderBy(c => c).ToList();
        }

        [Fact]
        public void AMinuteOfPlayRaisesTheLevel()
        {
            using (GamePlay play = StartGame())
            {
                Assert.Equal(1.0, play.Get<double>("skorost"));
                // After a minute of play and two frames, the level becomes 2, with an interval of
                // 0.9.
                play.Set("minutes", 1.0);
                play.Frame();
                play.Frame();
                Assert.Equal(2, play.Get<int>("lvl"));
                Assert.Equal(0.9, play.Get<double>("skorost"));

                // Time left over from an ended game does not carry into a new one.
                play.Set("game_over", 1);
                play.Set("minutes", 5.0);
                play.Press(Keys.Escape);
                play.Choose("Start Game");
                play.Frame();
                // After a new start, the level is back to 1 even though minutes was set to 5.
                Assert.Equal(1, play.Get<int>("lvl"));
            }
        }

        [Fact]
        public void BlockInTheSpawnAreaEndsTheGame()
        {
            using (GamePlay play = StartGame())
            {
                // A landed block at (4, 3) sits in the area where pieces appear.
                play.Board[4, 3] = 5;
                play.Press(Keys.Space);
                play.Until(() => play.Get<int>("game_over") == 1);
                var piece = play.Cells(3);
                var landed = play.Cells(5);
                // Setting the timer far forward lets the next frames act on the ended game.
                play.Set("seconds", 1000.0);
                play.Press(Keys.Left);
                Assert.Empty(play.Cells(3));
                // The falling piece becomes landed blocks, and nothing falls anymore. The cells
                // are sorted because the two lists are joined.
                Assert.Equal(landed.Concat(piece).OrderBy(c => c), play.Cells(5));
            }
        }

        [Fact]
        public void EscapeGoesToTheMenuAndResumeComesBack()
        {
            using (GamePlay play = StartGame())
            {
                play.Set("seconds", -1000.0);
                int[,] board = play.Board;
                var piece = play.Cells(3);
                play.Press(Keys.Escape);
                Assert.Equal(GameState.Menu, play.Get<GameState>("gameState"));
                play.Choose("Resume Game");
                Assert.Equal(GameState.Game, play.Get<GameState>("gameState"));
                // Resume keeps the very same board array, not a copy, and the piece stays where it
                // was.
                Assert.Same(board, play.Board);
                Assert.Equal(piece, play.Cells(3));
            }
        }

        [Fact]
        public void RecordIsSavedOnlyWhenBeaten()
        {
            // The record is checked for each pair: a record of 50 is beaten by 70 and replaced,
            // while a record of 100 is not beaten and stays.
            foreach ((string record, string saved) in new[] { ("50", "70"), ("100", "100") })
            {
                using (GamePlay play = StartGame(record))
                {
                    play.Set("summa", 70);
                    play.Set("game_over", 1);
                    play.Press(Keys.Escape);
                    // Trim drops the newline that follows the number in the file.
                    Assert.Equal(saved, File.ReadAllText("result_score.txt").Trim());
                }
            }
        }

        [Fact]
        public void SoundAndMusicItemsTurnThemOnAndOff()
        {
            using (GamePlay play = new GamePlay())
            {
                // Sound starts off, so sound_on is 0 after loading.
                Assert.Equal(0, play.Get<int>("sound_on"));
                play.Choose("sound Game On");
                Assert.Equal(1, play.Get<int>("sound_on"));
                play.Choose("sound Game Off");
                Assert.Equal(0, play.Get<int>("sound_on"));

                // Music is already playing once the content has loaded. MediaPlayer is static, so
                // this state is shared across tests.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                play.Choose("Music Game Off");
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                play.Choose("Music Game On");
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void ExitGameEndsTheGame()
        {
            using (GamePlay play = new GamePlay())
            {
                bool exiting = false;
                // The Exiting handler records that choosing Exit Game asked the game to close.
                play.Game.Exiting += (sender, e) => exiting = true;
                play.Choose("Exit Game");
                Assert.True(exiting);
            }
        }
    }
}
