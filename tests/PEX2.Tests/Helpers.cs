using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PEX2.Classes;

namespace PEX2.Tests
{
    /// <summary>
    /// Answers every modal dialog (message boxes, input boxes) that opens while it lives, the way
    /// a user would: prepare (e.g. type into its text box), then close it with the given result.
    /// Runs on the UI thread's own timer, so it works inside the dialog's modal loop.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        public int Answered;
        public string LastText;

        public Dialogs(DialogResult answer, Action<Form> prepare = null)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Modal || form.DialogResult != DialogResult.None) continue;
                    LastText = form.Text;
                    if (prepare != null) prepare(form);
                    Answered++;
                    form.DialogResult = answer;
                    return;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    internal static class Priv
    {
        private const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T get<T>(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            FieldInfo f = t.GetField(name, all);
            return (T)(f != null ? f.GetValue(o is Type ? null : o) : t.GetProperty(name, all).GetValue(o is Type ? null : o));
        }

        public static object call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            try
            {
                return t.GetMethod(name, all).Invoke(o is Type ? null : o, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Fresh default settings, as on a first start (no settings.xml); the bus is not read at
        /// start unless a test asks for it.
        /// </summary>
        public static Settings freshSettings(bool deleteFile = true)
        {
            if (deleteFile) File.Delete(Settings.getSettingsPath());
            typeof(Settings).GetField("singleInstanceSettings", all).SetValue(null, null);
            Settings s = Settings.GetSettings();
            s.archiveDirectory = Path.Combine(Path.GetTempPath(), "pex2-empty-archive");
            Directory.CreateDirectory(s.archiveDirectory);
            return s;
        }
    }

    /// <summary>
    /// A test of the main window: fresh settings without a bus read at start, a scratch folder,
    /// and FormMain shown as the program shows it.
    /// </summary>
    public abstract class MainWindowTests : IDisposable
    {
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "pex2-" + Guid.NewGuid().ToString("N"));
        protected FormMain main;

        protected MainWindowTests()
        {
            Directory.CreateDirectory(dir);
            Priv.freshSettings().readBusOnStartup = false;
        }

        public void Dispose()
        {
            if (main != null) main.Dispose();
            Directory.Delete(dir, true);
            Priv.freshSettings();
        }

        protected FormMain start(string path = "")
        {
            main = new FormMain(path);
            main.Show();
            Application.DoEvents();
            return main;
        }

        protected Project project { get { return Priv.get<Project>(main, "project"); } }
        protected TreeView tree { get { return Priv.get<TreeView>(main, "treeViewMain"); } }
    }
}
