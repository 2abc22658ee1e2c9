using System;
using System.Windows.Forms;

namespace vFileServe
{
    static class Program
    {
        /// <summary>
        /// The form reads the command line itself, in its constructor.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new vFileServe());
        }
    }
}
