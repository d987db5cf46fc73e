/*
 * Runs a WPF application from its own Main, creating an AudioApplet at startup and disposing it
 * when the application raises Exit.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace SolvoMex.Audio
{
    public class App : Application
    {
        private AudioApplet Applet;

        protected override void OnStartup(StartupEventArgs e)
        {
            Application.Current.Exit += Current_Exit;
            Applet = new AudioApplet();
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            Applet.Dispose();
        }

        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment, so Main carries STAThread.
        /// </summary>
        [STAThread()]
        [DebuggerNonUserCode()]
        public static void Main()
        {
            App app = new App();
            app.Run();
        }
    }
}
