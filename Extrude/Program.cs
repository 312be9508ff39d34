using System;
using System.Windows.Forms;

namespace Extrude
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new Form1());

            // Waits for a line on standard input after the window closes.
            Console.ReadLine();
        }
    }
}
