/*
 * Starts the Windows Forms application on an STA thread with visual styles on and GDI+ compatible
 * text rendering off, and runs the UpdateManager form until it closes.
 */
using System;
using System.Windows.Forms;

namespace BRANODEX.UpdateManager
{
    static class Program
    {
        /// <summary>
        /// Het startpunt voor de toepassing.
        /// </summary>
        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new UpdateManager());
        }
    }
}
