using System;
using System.IO;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace PEX2
{
    static class Program
    {
        /// <summary>
        /// Starts the main window with the project file given as the first argument, or none.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            configureLog();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain(args.Length > 0 ? args[0] : String.Empty));
        }

        /// <summary>
        /// Everything ExceptionHandler logs, silent warnings and errors included, goes to PEX2.log
        /// beside the program.
        /// </summary>
        internal static void configureLog()
        {
            PatternLayout layout = new PatternLayout("%date %-5level %logger - %message%newline");
            layout.ActivateOptions();
            FileAppender appender = new FileAppender();
            appender.File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PEX2.log");
            appender.AppendToFile = true;
            appender.Layout = layout;
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);
        }
    }
}
