/*
 * Runs a tic-tac-toe game against the computer on a 3x3 grid of buttons and keeps a file of the
 * best win streaks. The constructor builds every control hidden and opens the difficulty menu; Dif
 * stores the difficulty and multiplier, then GameStart shows the board. Each click runs WinCheck,
 * a draw test, EnemyTurn and WinCheck again, in that order. The shared EnemyClick flag tells
 * EnemyTurn whether the computer still owes a move. A cell's Text holds its mark and Enabled tells
 * whether it is free, and when the computer completes a line, or Заново is pressed, saveScore
 * merges wins * modifier into Records.txt.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace game1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Current run of consecutive player wins; a computer win or a restart turns it into a
        /// score and sets it back to zero, while a draw leaves it unchanged.
        /// </summary>
        public int wins = 0;
        /// <summary>
        /// Score multiplier chosen in Dif: 1 for Easy, 3 for Normal, 5 for Hard.
        /// </summary>
        public int modifier;
        /// <summary>
        /// Score of the run being saved, always computed just before saveScore as wins * modifier,
        /// e.g. 4 wins on Normal give 12.
        /// </summary>
        public int score;
        /// <summary>
        /// Row and column of the last cell drawn at random by EnemyTurn; y is the column.
        /// </summary>
        public int x;
        public int y;
        /// <summary>
        /// Chosen difficulty text; EnemyTurn switches on it and saveScore stores it in the new
        /// record.
        /// </summary>
        public string difficulty;
        /// <summary>
        /// True when the computer has no move pending. ButtonClick clears it, and placing a 0, a
        /// draw or any line found by WinCheck sets it again, which is how EnemyTurn skips its move
        /// on a board that was just reset.
        /// </summary>
        public bool EnemyClick = true;

        /// <summary>
        /// Top-15 table of the high-score file, rebuilt from disk on every saveScore call.
        /// </summary>
        public Score[] records = new Score[15];
        /// <summary>
        /// One high-score entry; Text writes it as a line of the file and GetScore reads such a
        /// line back into the fields.
        /// </summary>
        public class Score
        {
            public int score;
            public int place;
            public int modifier;
            public string difficulty;

            /// <summary>
            /// An empty entry has score 0, which saveScore never writes out, so place and modifier
            /// defaults only matter for entries that get a real score.
            /// </summary>
            public Score()
            {
                score = 0;
                place = 1;
                modifier = 1;
            }
        
            /// <summary>
            /// Formats as "place. difficulty(xmodifier) score", e.g. "2. Normal(x3) 12"; GetScore
            /// depends on these exact markers.
            /// </summary>
            public string Text()
            {
                return $"{place}. {difficulty}(x{modifier}) {score}";
            }
            /// <summary>
            /// Parses a line in the Text format back into the fields; a null line, which ReadLine
            /// returns at end of file, leaves all defaults in place.
            /// </summary>
            public void GetScore(string line)
            {
                if(line != null)
                {
                    // Place is the text before the first '.', so the line must contain a '.' for
                    // this scan to stop.
                    int index = 0;
                    while(!(line[index].Equals('.')))
                    {
                        index++;
                    }
                    int.TryParse(line.Substring(0, index), out place);

                    // One pass over every character fills the other fields by their markers: the
                    // '.', a lowercase 'x', which none of the three difficulty names contain, and
                    // each space.
                    for (int i = 0; i < line.Length; i++)
                    {
                        index = 0;
                        if (line[i].Equals('.')) 
                        {
                            // Scans to the '('. In "2. Normal(x3) 12" the '.' is at 1 and '(' at
                            // 9, so index ends at 7 and Substring(3, 6) gives "Normal".
                            while (!(line[i + index + 1].Equals('(')))
                            {
                                
                                index++;
                            }
                            difficulty = line.Substring(i + 2, index - 1);
                        }
                        index = 0;
                        if (line[i].Equals('x')) 
                        {
                            // Scans to the ')'. In the same line 'x' is at 10 and ')' at 12, so
                            // index ends at 2 and Substring(11, 1) gives "3".
                            while (!(line[i + index].Equals(')'))){
                                index++;
                            }
                            int.TryParse(line.Substring(i + 1, index - 1), out modifier);
                        }
                        // Every space parses the rest of the line, and TryParse sets score to 0
                        // when that fails, so the last space decides: "Normal(x3) 12" after
                        // position 2 yields 0, then "12" after position 13 yields 12.
                        if (line[i].Equals(' '))
                        {
                            int.TryParse(line.Substring(i + 1), out score);
                        }
                    }
                }
                
            }
        }
        /// <summary>
        /// One generator shared by all random computer moves.
        /// </summary>
        private Random rand = new Random();

        /// <summary>
        /// The board, indexed [row, column]. A cell's Text is "", "X" or "0", and Enabled is true
        /// only while the cell is empty, apart from the one-second pause in DisableBoard.
        /// </summary>
        private Button[,] buttons = new Button[3, 3];

        /// <summary>
        /// Shows the win streak during play and the difficulty prompt in the menu; each screen
        /// resets its text, position and size.
        /// </summary>
        private Label label1 = new Label();
        private Button newGameButton = new Button();
        private Button restartButton = new Button();
        private Button easyButton = new Button();

        private Button normalButton = new Button();
        private Button hardButton = new Button();

        /// <summary>
        /// Sets the window size over the designer's client size, builds all controls hidden, then
        /// opens the difficulty menu.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            this.Width = 370;
            this.Height = 475;
            StartPosition = FormStartPosition.CenterScreen;
            ButtonCreate();
            MainMenu();
        }
        /// <summary>
        /// Creates the label, five command buttons and nine board cells exactly once; later screens
        /// only toggle Visible and Text, so handlers are never attached twice.
        /// </summary>
        private void ButtonCreate()
        {
            label1.Text = "Побед подряд: 0";
            label1.Location = new Point(97, 21);
            label1.Font = new Font(new FontFamily("Times New Roman"), 16);
            label1.Size = new Size(180, 30);
            Controls.Add(label1);

            easyButton.Click += new EventHandler(Dif);
            easyButton.Size = new Size(140, 100);
            easyButton.Font = new Font(new FontFamily("Times New Roman"), 16);
            easyButton.Location = new Point(105, 300);
            easyButton.Text = "Easy";
            easyButton.Visible = false;
            Controls.Add(easyButton);

            normalButton.Click += new EventHandler(Dif);
            normalButton.Size = new Size(140, 100);
            normalButton.Font = new Font(new FontFamily("Times New Roman"), 16);
            normalButton.Location = new Point(105, 180);
            normalButton.Text = "Normal";
            normalButton.Visible = false;
            Controls.Add(normalButton);

            hardButton.Click += new EventHandler(Dif);
            hardButton.Size = new Size(140, 100);
            hardButton.Font = new Font(new FontFamily("Times New Roman"), 16);
            hardButton.Location = new Point(105, 60);
            hardButton.Text = "Hard";
            hardButton.Visible = false;
            Controls.Add(hardButton);

            newGameButton.Click += new EventHandler(NewGame);
            newGameButton.Size = new Size(200, 32);
            newGameButton.Font = new Font(new FontFamily("Times New Roman"), 16);
            newGameButton.Location = new Point(125, 58);
            newGameButton.Text = "Новая Игра";
            newGameButton.Visible = false;
            Controls.Add(newGameButton);

            restartButton.Click += new EventHandler(RestartGame);
            restartButton.Size = new Size(100, 32);
            restartButton.Font = new Font(new FontFamily("Times New Roman"), 16);
            restartButton.Location = new Point(25, 58);
            restartButton.Text = "Заново";
            restartButton.Visible = false;
            Controls.Add(restartButton);
            // Cell [i, j] sits at x = 25 + 100*j, y = 100 + 100*i, so [1, 2] lands at (225, 200);
            // all nine cells share the ButtonClick handler.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j] = new Button();
                    buttons[i, j].Size = new Size(100, 100);
                    buttons[i, j].Location = new Point(25 + 100 * j, 100 + 100* i);
                    buttons[i, j].Font = new Font(new FontFamily("Times New Roman"), 48);
                    buttons[i, j].Click += new EventHandler(ButtonClick);
                    buttons[i, j].Visible = false;
                    Controls.Add(buttons[i, j]);
                }
            }

        }
        /// <summary>
        /// Hides the board and game buttons and shows the three difficulty choices under the
        /// prompt.
        /// </summary>
        private void MainMenu()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j].Visible = false;
                }
            }
            newGameButton.Visible = false;
            restartButton.Visible = false;
            easyButton.Visible = true;
            normalButton.Visible = true;
            hardButton.Visible = true;
            label1.Text = "Выберите сложность";
            label1.Location = new Point(80, 21);
            label1.Font = new Font(new FontFamily("Times New Roman"), 16);
            label1.Size = new Size(212, 30);
            Controls.Add(label1);
        }
        /// <summary>
        /// Shared handler for the three difficulty buttons. It reads the clicked button's Text by
        /// reflection and switches on it, so the cases must match the captions set in ButtonCreate.
        /// </summary>
        private void Dif(object sender, EventArgs e)
        {
            switch (sender.GetType().GetProperty("Text").GetValue(sender))
            {
                case "Easy":
                    {
                        difficulty = "Easy";
                        modifier = 1;
                        break;
                    }
                case "Normal":
                    {
                        difficulty = "Normal";
                        modifier = 3;
                        break;
                    }
                case "Hard":
                    {
                        difficulty = "Hard";
                        modifier = 5;
                        break;
                    }
                default:
                    {
                        MessageBox.Show("Что-то пошло не так");
                        break;
                    }
            }
            GameStart();
        }
        /// <summary>
        /// Swaps the menu for the board and the two game buttons and shows a zero streak. Cells are
        /// not cleared here; NewGame clears them before returning to the menu.
        /// </summary>
        private void GameStart()
        {
            newGameButton.Visible = true;
            restartButton.Visible = true;
            easyButton.Visible = false;
            normalButton.Visible = false;
            hardButton.Visible = false;
            label1.Text = "Побед подряд: 0";
            label1.Location = new Point(97, 21);
            label1.Font = new Font(new FontFamily("Times New Roman"), 16);
            label1.Size = new Size(180, 30);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j].Visible = true;
                }
            }
        }
        /// <summary>
        /// Goes back to difficulty selection and drops the current streak without saving it, unlike
        /// RestartGame.
        /// </summary>
        private void NewGame(object sender, EventArgs e)
        {
            wins = 0;
            label1.Text = "Побед подряд: "+ wins;
            ResetBoard();
            MainMenu();
        }
        /// <summary>
        /// One full turn. The clicked cell becomes X and is disabled so it cannot be picked again,
        /// then the player's win, a draw and the computer's reply are handled in that order.
        /// </summary>
        private void ButtonClick(object sender, EventArgs e)
        {
            sender.GetType().GetProperty("Text").SetValue(sender, "X");
            sender.GetType().GetProperty("Enabled").SetValue(sender, false);

            // Marks the computer's move as owed; a player win in the next WinCheck sets the flag
            // back, so EnemyTurn does nothing on the freshly reset board.
            EnemyClick = false;
            WinCheck();
            // Tested after WinCheck so an X that wins on the last free cell counts as a win:
            // WinCheck has already reset the board, so it is no longer full.
            if (FullBoard())
            {
                MessageBox.Show("Ничья");
                // Setting the flag stops EnemyTurn from playing the first 0 on the board just
                // cleared by the draw.
                EnemyClick = true;
                ResetBoard();
            }
            EnemyTurn();
            // Checks whether the computer's reply completed a line of 0.
            WinCheck();
        }
        /// <summary>
        /// Ends the run as a computer win would: saves wins * modifier, zeroes the streak and
        /// clears the board, keeping the difficulty.
        /// </summary>
        private void RestartGame(object sender, EventArgs e)
        {
            score = wins * modifier;
            saveScore();
            wins = 0;
            label1.Text = "Побед подряд: " + wins.ToString();
            ResetBoard();
        }
        private void ResetBoard()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j].Text = "";
                    buttons[i, j].Enabled = true;
                }
            }
        }
        /// <summary>
        /// True only when no cell is enabled. It also guards the random-move loops, which would
        /// otherwise never end on a full board.
        /// </summary>
        public bool FullBoard()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (buttons[i, j].Enabled)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Places at most one 0, and only while EnemyClick is false, with the strategy picked by
        /// difficulty. Each step below runs only if no earlier step has placed a 0, and any
        /// placement sets the flag.
        /// </summary>
        private void EnemyTurn()
        {
            switch (difficulty)
            {
                case "Easy":
                    {
                        // Easy draws random cells until one is enabled, then breaks out; FullBoard
                        // ends the loop when no cell is free.
                        while (!EnemyClick && !FullBoard())
                        {
                            x = rand.Next(0, 3);
                            y = rand.Next(0, 3);
                            if (buttons[x, y].Enabled)
                            {
                                buttons[x, y].Text = "0";
                                buttons[x, y].Enabled = false;
                                EnemyClick = true;
                                break;
                            }
                        }
                        break;
                    }
                case "Normal":
                    {
                        // Normal AI
                        int same = 0;
                        // Normal takes the centre whenever it is free.
                        if (!EnemyClick) 
                            if (buttons[1, 1].Enabled)
                            {
                                buttons[1, 1].Text = "0";
                                buttons[1, 1].Enabled = false;
                                EnemyClick = true;
                            }
                        if (!EnemyClick)
                        {
                            // Blocks rows: counts X cells in row i and, once two are seen, takes
                            // the row's remaining enabled cell; e.g. row 0 = X, X, empty gives [0,
                            // 2]. If that cell already holds 0 nothing is placed and the scan
                            // moves on, with same reset after each row.
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[i, j].Text == "X") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[i, k].Enabled)
                                            {
                                                buttons[i, k].Text = "0";
                                                buttons[i, k].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick)
                        {
                            // The same blocking test by column; buttons[j, i] makes i the column
                            // here.
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[j, i].Text == "X") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[k, i].Enabled)
                                            {
                                                buttons[k, i].Text = "0";
                                                buttons[k, i].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 0].Text == "X" && buttons[2, 2].Text == "X")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 2].Text == "X" && buttons[2, 0].Text == "X")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        // With nothing to block, falls back to a random free cell as Easy does.
                        while (!EnemyClick && !FullBoard())
                        {
                            x = rand.Next(0, 3);
                            y = rand.Next(0, 3);
                            if (buttons[x, y].Enabled && !EnemyClick)
                            {
                                buttons[x, y].Text = "0";
                                buttons[x, y].Enabled = false;
                                EnemyClick = true;
                            }
                        }
                        break;
                    }
                case "Hard":
                    {
                        // Hard AI
                        int same = 0;
                        // Hard also takes the centre first, then tries to finish its own line
                        // before blocking the player's.
                        if (!EnemyClick) if (buttons[1, 1].Enabled)
                            {
                                buttons[1, 1].Text = "0";
                                buttons[1, 1].Enabled = false;
                                EnemyClick = true;
                            }
                        if (!EnemyClick)
                        {
                            // Win attempt: a row holding two 0 cells gets its last enabled cell,
                            // completing the computer's line; e.g. row 1 = empty, 0, 0 gives [1,
                            // 0]. A row whose third cell is X places nothing.
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[i, j].Text == "0") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[i, k].Enabled)
                                            {
                                                buttons[i, k].Text = "0";
                                                buttons[i, k].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick)
                        {
                            // The same win attempt by column.
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[j, i].Text == "0") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[k, i].Enabled)
                                            {
                                                buttons[k, i].Text = "0";
                                                buttons[k, i].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 0].Text == "0" && buttons[2, 2].Text == "0")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 2].Text == "0" && buttons[2, 0].Text == "0")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        if (!EnemyClick)
                        {
                            // Only when no winning cell was found does Hard block the player's
                            // rows, then columns, exactly as Normal does.
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[i, j].Text == "X") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[i, k].Enabled)
                                            {
                                                buttons[i, k].Text = "0";
                                                buttons[i, k].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick)
                        {
                            for (int i = 0; i < 3 && !EnemyClick; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    if (buttons[j, i].Text == "X") same++;
                                    if (same == 2)
                                    {
                                        for (int k = 0; k < 3; k++)
                                            if (buttons[k, i].Enabled)
                                            {
                                                buttons[k, i].Text = "0";
                                                buttons[k, i].Enabled = false;
                                                EnemyClick = true;
                                            }
                                        break;
                                    }
                                }
                                same = 0;
                            }
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 0].Text == "X" && buttons[2, 2].Text == "X")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        if (!EnemyClick && buttons[1, 1].Enabled && buttons[0, 2].Text == "X" && buttons[2, 0].Text == "X")
                        {
                            buttons[1, 1].Text = "0";
                            buttons[1, 1].Enabled = false;
                            EnemyClick = true;
                        }
                        // A random free cell is the last resort.
                        while (!EnemyClick && !FullBoard())
                        {
                            x = rand.Next(0, 3);
                            y = rand.Next(0, 3);
                            if (buttons[x, y].Enabled && !EnemyClick)
                            {
                                buttons[x, y].Text = "0";
                                buttons[x, y].Enabled = false;
                                EnemyClick = true;
                            }
                        }
                        break;
                    }
                default:
                    {
                        MessageBox.Show("Что-то пошло не так");
                        break;
                    }
            }

        }
        /// <summary>
        /// Locks the board for one second so the finished position stays visible: Refresh paints
        /// it, Sleep blocks the UI thread, and DoEvents handles pending window messages before the
        /// cells are enabled again. Every caller runs ResetBoard right after, which clears the
        /// marks.
        /// </summary>
        private void DisableBoard()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j].Enabled = false;
                }
            }
            Refresh();
            System.Threading.Thread.Sleep(1000);
            Application.DoEvents();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    buttons[i, j].Enabled = true;
                }
            }
        }
        /// <summary>
        /// Tests rows, columns and both diagonals for three X or three 0. An X line adds to the
        /// streak; a 0 line saves wins * modifier and zeroes the streak; either way the flag is
        /// set, the board pauses and then is reset. That reset empties every cell, so later tests
        /// in the same call cannot match again.
        /// </summary>
        private void WinCheck()
        {
            for (int i = 0; i < 3; i++)
            {
                if (buttons[i, 0].Text == "X" && buttons[i, 1].Text == "X" && buttons[i, 2].Text == "X")
                {
                    wins++;
                    label1.Text = "Побед подряд: " + wins.ToString();
                    EnemyClick = true;
                    DisableBoard();
                    ResetBoard();
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (buttons[i, 0].Text == "0" && buttons[i, 1].Text == "0" && buttons[i, 2].Text == "0")
                {
                    // The score is taken before wins is zeroed; e.g. 3 wins on Hard save 15.
                    score = wins * modifier;
                    saveScore();
                    wins = 0;
                    label1.Text = "Побед подряд: " + wins.ToString();
                    EnemyClick = true;
                    DisableBoard();
                    ResetBoard();
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (buttons[0, i].Text == "X" && buttons[1, i].Text == "X" && buttons[2, i].Text == "X")
                {
                    wins++;
                    label1.Text = "Побед подряд: " + wins.ToString();
                    EnemyClick = true;
                    DisableBoard();
                    ResetBoard();
                }
            }
            for (int i = 0; i < 3; i++)
            {
                if (buttons[0, i].Text == "0" && buttons[1, i].Text == "0" && buttons[2, i].Text == "0")
                {
                    score = wins * modifier;
                    saveScore();
                    wins = 0;
                    label1.Text = "Побед подряд: " + wins.ToString();
                    EnemyClick = true;
                    DisableBoard();
                    ResetBoard();
                }
            }
            if (buttons[0, 0].Text == "X" && buttons[1, 1].Text == "X" && buttons[2, 2].Text == "X")
            {
                wins++;
                label1.Text = "Побед подряд: " + wins.ToString();
                EnemyClick = true;
                DisableBoard();
                ResetBoard();
            }
            else if (buttons[0, 0].Text == "0" && buttons[1, 1].Text == "0" && buttons[2, 2].Text == "0")
            {
                score = wins * modifier;
                saveScore();
                wins = 0;
                label1.Text = "Побед подряд: " + wins.ToString();
                EnemyClick = true;
                DisableBoard();
                ResetBoard();
            }

            if (buttons[0, 2].Text == "X" && buttons[1, 1].Text == "X" && buttons[2, 0].Text == "X")
            {
                wins++;
                label1.Text = "Побед подряд: " + wins.ToString();
                EnemyClick = true;
                DisableBoard();
                ResetBoard();
            }
            else if (buttons[0, 2].Text == "0" && buttons[1, 1].Text == "0" && buttons[2, 0].Text == "0")
            {
                score = wins * modifier;
                saveScore();
                wins = 0;
                label1.Text = "Побед подряд: " + wins.ToString();
                EnemyClick = true;
                DisableBoard();
                ResetBoard();
            }
        }
        /// <summary>
        /// Merges the current score into the top-15 file: reloads every entry, inserts the new one
        /// in order, and rewrites the whole file.
        /// </summary>
        public void saveScore()
        {

            // Fresh entries first, so slots with no line in the file keep score 0 and are dropped
            // on write.
            for(int i = 0; i < records.Length; i++)
                records[i] = new Score();
            string line = "Лучщая серия побед:";
            // The file sits in the process's current directory, which can differ from the
            // executable's folder.
            string path = Directory.GetCurrentDirectory() + "\\Records.txt";
            // A new file gets only the header line, which the reader below skips.
            if (!File.Exists(path))
            {
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.WriteLine(line);
                }
            }
            StreamReader file = new StreamReader(path);
            // The first line is the header and is not parsed; further ReadLine calls return null
            // past the end, which GetScore ignores.
            line = file.ReadLine();
            for (int counter = 0; counter < records.Length; counter++)
            {
                string line2 = file.ReadLine();
                records[counter].GetScore(line2);
            }
            file.Close();
            // Opened only after the reader is closed; with append set to false the file is
            // truncated and fully rewritten.
            StreamWriter new_file = new StreamWriter(path, false, System.Text.Encoding.UTF8);
            for (int i=0; i < records.Length; i++)
            {
                // Finds the first entry with a lower score, so on a tie the older entry stays
                // ahead. A score of 0 is not inserted against entries scoring 0 or more.
                if (score > records[i].score || records[i] == null )
                {
                    
                    // Shifts the tail down one slot: with scores 10, 5 and a new 7, i is 1, the
                    // new entry takes place 2, the 5 moves to place 3, and the fifteenth entry
                    // falls off.
                    Score[] records0 = new Score[records.Length - i];
                    for (int j = 0; j < records0.Length; j++)
                        records0[j] = new Score();
                    records0[0].score = score;
                    records0[0].modifier = modifier;
                    records0[0].difficulty = difficulty;
                    records0[0].place = i+1;
                    for (int j = 1; j < records0.Length; j++)
                    {
                        records0[j] = records[i + j-1];
                        records0[j].place += 1;
                    }
                    for (int j = 0; j < records0.Length; j++)
                    {
                        records[i+j] = records0[j];
                    }
                    break;
                }                
            }
            // Appends each non-zero entry after the header, separated by "\n".
            for (int i = 0; i < records.Length; i++)
            {
                if (records[i].score != 0)
                {
                    line = line + "\n" + records[i].Text();
                }
            }
            new_file.WriteLine(line);
            new_file.Close();
        }
    }
}
