using System;
using System.Windows.Forms;

namespace Todo
{
    static class Program
    {
        /// <summary>
        /// Settings load first: the form's drawing code reads them.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Utility.Settings.Load();
            Application.Run(new Todo());
        }
    }
}
