using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using IPHelper;
using Xunit;

// The tests share IPConfigFileManager's static state and one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IPHelper.Tests
{
    /// <summary>Opens MainForm on a config file of its own and reaches its controls as a user does.</summary>
    static class Ui
    {
        public static string NewConfigPath()
        {
            return Path.Combine(Path.GetTempPath(), "IPList." + Guid.NewGuid().ToString("N") + ".Config");
        }

        public static MainForm Open(string configPath)
        {
            IPConfigFileManager.filename = configPath;
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs the action, answers the message box it shows and returns that box's title.</summary>
        public static string Answer(DialogResult answer, Action action)
        {
            string title = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms)
                    {
                        if (box.Modal)
                        {
                            title = box.Text;
                            box.DialogResult = answer;
                            timer.Stop();
                            return;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return title;
        }

        /// <summary>Lets the form handle its messages, a background worker's completion among them, until the condition holds or five seconds pass.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>Writes the profiles where a form opened on the returned path reads them.</summary>
        public static string Saved(params IPConfigInfo[] profiles)
        {
            IPConfigFileManager.filename = NewConfigPath();
            IPConfigs.SaveConfig(profiles);
            return IPConfigFileManager.filename;
        }

        public static IPConfigInfo Profile(string name, bool autoIP)
        {
            return new IPConfigInfo(name, "192.168.1.10", "255.255.255.0", "192.168.1.1", "10.0.0.5", "255.0.0.0", "",
                                    "8.8.8.8", "8.8.4.4", autoIP, autoIP);
        }
    }
}
