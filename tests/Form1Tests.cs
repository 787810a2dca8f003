/*
 * Tests Form1's tic-tac-toe through its own controls, as a player would. Each test gets a fresh
 * instance with a shown form and an empty temporary working directory, so every test sees its own
 * Records.txt. Helpers find cells by their size and position, and Mark sets up a position without
 * triggering the computer's reply. Each test chooses a difficulty, plays or edits the board, then
 * checks captions, the public wins and modifier fields, and the saved record lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace game1.Tests
{
    /// <summary>
    /// Drives Form1 as a player does: finds the controls on the shown form, clicks them and reads
    /// captions, the public fields and Records.txt. Every test runs in its own empty working
    /// directory. No test reaches MessageBox.Show (a draw, the default branches).
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Captured when the field is initialised, before the constructor moves the working
        /// directory, so Dispose can return to it.
        /// </summary>
        private readonly string oldDirectory = Directory.GetCurrentDirectory();
        /// <summary>
        /// A random name per instance keeps the directories apart, since xUnit builds a new
        /// instance for each test.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Form1 form = new Form1();

        public Form1Tests()
        {
            Directory.CreateDirectory(directory);
            // Form1 reads and writes Records.txt by a relative path, so pointing the working
            // directory here keeps the records inside the temporary directory.
            Directory.SetCurrentDirectory(directory);
            // WinForms reports a control as Visible only while its form is shown, so the
            // visibility asserts need this call.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // Leaving the temporary directory first lets the recursive Delete remove it along with
            // Records.txt.
            Directory.SetCurrentDirectory(oldDirectory);
            Directory.Delete(directory, true);
        }

        private Button Caption(string text)
        {
            return form.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        private Button Cell(int i, int j)
        {
            // Row i sets the Y coordinate and column j sets the X coordinate, so cell (1, 2) is
            // the button at (225, 200).
            return Cells().Single(b => b.Location == new System.Drawing.Point(25 + 100 * j, 100 + 100 * i));
        }

        private Button[] Cells()
        {
            // Only the nine board cells are 100 by 100, which is how they are told apart from the
            // menu buttons.
            return form.Controls.OfType<Button>().Where(b => b.Width == 100 && b.Height == 100).ToArray();
        }

        private string Label()
        {
            return form.Controls.OfType<Label>().Single().Text;
        }

        private void Mark(string mark, int i, int j)
        {
            // Setting the text and disabling the cell puts a mark on the board without a click, so
            // the computer makes no reply.
            Cell(i, j).Text = mark;
            Cell(i, j).Enabled = false;
        }

        private string[] Records()
        {
            return File.ReadAllLines(Path.Combine(directory, "Records.txt"));
        }

        [Fact]
        public void StartShowsDifficultyMenu()
        {
            Assert.True(Caption("Easy").Visible && Caption("Normal").Visible && Caption("Hard").Visible);
            Assert.Equal("Выберите сложность", Label());
            Assert.Equal(9, Cells().Length);
            Assert.All(Cells(), b => Assert.False(b.Visible));
        }

        [Theory]
        [InlineData("Easy", 1)]
        [InlineData("Normal", 3)]
        [InlineData("Hard", 5)]
        public void DifficultyStartsGame(string difficulty, int modifier)
        {
            Caption(difficulty).PerformClick();

            Assert.All(Cells(), b => Assert.True(b.Visible));
            Assert.True(Caption("Заново").Visible && Caption("Новая Игра").Visible);
            Assert.False(Caption("Easy").Visible);
            Assert.Equal("Побед подряд: 0", Label());
            Assert.Equal(modifier, form.modifier);
        }

        [Fact]
        public void EasyRepliesOnAnotherFreeCell()
        {
            Caption("Easy").PerformClick();
            Cell(1, 2).PerformClick();

            Assert.Equal("X", Cell(1, 2).Text);
            Assert.Single(Cells(), b => b.Text == "0");
            Assert.Single(Cells(), b => b.Text == "X");
        }

        [Fact]
        public void NormalTakesCentreThenBlocksRow()
        {
            Caption("Normal").PerformClick();
            Cell(0, 0).PerformClick();
            Assert.Equal("0", Cell(1, 1).Text);

            Cell(0, 1).PerformClick();
            Assert.Equal("0", Cell(0, 2).Text);
            Assert.Equal(2, Cells().Count(b => b.Text == "0"));
        }

        [Theory]
        [InlineData("Normal")]
        [InlineData("Hard")]
        public void BlocksOnlyOneOfTwoColumns(string difficulty)
        {
            Caption(difficulty).PerformClick();
            Mark("X", 0, 0);
            Mark("X", 1, 0);
            Mark("0", 1, 1);
            Mark("X", 1, 2);

            // This move leaves X one cell short in both column 0 and column 2. The computer
            // answers once, so it fills (2, 0) and leaves (0, 2) empty.
            Cell(2, 2).PerformClick();

            Assert.Equal("0", Cell(2, 0).Text);
            Assert.Equal("", Cell(0, 2).Text);
        }

        [Fact]
        public void HardCompletesOwnRowAndSavesLoss()
        {
            Caption("Hard").PerformClick();
            // Hard's modifier is 5, so after the computer completes row 1 the saved loss score is
            // 2 × 5 = 10.
            form.wins = 2;
            Mark("0", 1, 0);
            Mark("0", 1, 1);

            Cell(0, 0).PerformClick();

            Assert.Equal(new[] { "Лучщая серия побед:", "1. Hard(x5) 10" }, Records());
            Assert.Equal(0, form.wins);
        }

        [Fact]
        public void RoundEndCountsWinAndSavesLoss()
        {
            Caption("Normal").PerformClick();
            Mark("X", 0, 0);
            Mark("X", 1, 0);
            // This completes X's column 0 for a win, so the streak goes to 1 and the board is
            // reset.
            Cell(2, 0).PerformClick();

            Assert.Equal("Побед подряд: 1", Label());
            Assert.All(Cells(), b => Assert.True(b.Text == "" && b.Enabled));

            Mark("0", 0, 0);
            Mark("0", 2, 2);
            // A click made during the end-of-round pause must not land on the next board.
            form.BeginInvoke(new Action(() => Cell(1, 2).PerformClick()));
            // The computer answers at the centre to complete the diagonal (0,0)-(1,1)-(2,2). That
            // loss saves a streak of 1 at Normal's ×3, giving the 3 checked below.
            Cell(0, 1).PerformClick();
            Application.DoEvents();

            Assert.Equal(new[] { "Лучщая серия побед:", "1. Normal(x3) 3" }, Records());
            Assert.Equal("Побед подряд: 0", Label());
            Assert.All(Cells(), b => Assert.Equal("", b.Text));
        }

        [Fact]
        public void RestartSavesStreakAndClearsBoard()
        {
            Caption("Hard").PerformClick();
            form.wins = 2;
            Cell(0, 0).PerformClick();

            Caption("Заново").PerformClick();

            Assert.Equal(new[] { "Лучщая серия побед:", "1. Hard(x5) 10" }, Records());
            Assert.Equal(0, form.wins);
            Assert.Equal("Побед подряд: 0", Label());
            Assert.All(Cells(), b => Assert.True(b.Text == "" && b.Enabled));
        }

        [Fact]
        public void NewGameDropsStreakAndShowsMenu()
        {
            Caption("Normal").PerformClick();
            form.wins = 3;

            Caption("Новая Игра").PerformClick();

            Assert.Equal(0, form.wins);
            Assert.False(File.Exists(Path.Combine(directory, "Records.txt")));
            Assert.Equal("Выберите сложность", Label());
            Assert.True(Caption("Hard").Visible);
            Assert.All(Cells(), b => Assert.False(b.Visible));
        }

        [Fact]
        public void RecordsKeepBestFifteenInOrder()
        {
            // Seeds places 1 to 15 with the scores 150, 140 and so on down to 10.
            var old = Enumerable.Range(1, 15).Select(place => new Form1.Score
            {
                place = place, score = 160 - 10 * place, modifier = 3, difficulty = "Normal"
            }.Text());
            File.WriteAllLines("Records.txt", new[] { "Лучщая серия побед:" }.Concat(old));
            Caption("Hard").PerformClick();

            // At Hard this streak is worth 19 × 5 = 95. The first restart saves it between 100 and
            // 90, which pushes the old 10 out of the fifteen. The second restart, with the streak
            // now zero, must not displace anything.
            form.wins = 19;
            Caption("Заново").PerformClick();
            Caption("Заново").PerformClick();

            string[] lines = Records();
            // That is the header line plus fifteen places, where place n sits at index n.
            Assert.Equal(16, lines.Length);
            Assert.Equal("6. Normal(x3) 100", lines[6]);
            Assert.Equal("7. Hard(x5) 95", lines[7]);
            Assert.Equal("8. Normal(x3) 90", lines[8]);
            Assert.Equal("15. Normal(x3) 20", lines[15]);
        }
    }
}
