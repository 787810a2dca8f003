/*
 * Entry point: enables visual styles and default text rendering, then runs the game window's
 * message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace game1
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
