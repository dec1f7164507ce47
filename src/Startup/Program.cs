/*
 * Starts the Windows Forms application by setting visual styles and text rendering, calling the
 * initializer, then running the main form's message loop until the form closes.
 */
using System;
using System.Windows.Forms;
using BovadaHandConverter;

namespace Startup
{
    static class Program
    {
        [STAThread]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                global::Initialization.Initializer.Touch();
                Application.Run(new frmMain());
            }
            catch(Exception ex)
            {
                // An exception escaping startup or the form ends the program quietly once its
                // message and stack trace are logged.
                global::BovadaHandConverter.Logger.Log(ex.Message + global::StringTable.StringTable.mA9PHmqYTe(2412) + ex.StackTrace);
            }
        }
    }
}
