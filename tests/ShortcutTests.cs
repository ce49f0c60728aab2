/*
 * Checks that the shortcut menu item saves a desktop shortcut whose target is the program's own
 * assembly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IPHelper.Tests
{
    public class ShortcutTests
    {
        [Fact]
        public void CreateShortcut_WritesShortcutToTheExecutable()
        {
            string desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // XDG_DESKTOP_DIR points the desktop folder at a fresh temp directory, so the shortcut
            // lands there.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            MainForm form = Ui.Open(Ui.NewConfigPath());
            Assert.Null(Ui.Answer(DialogResult.OK, Ui.Get<ToolStripMenuItem>(form, "menuShort").PerformClick));
            form.Close();

            // The path the program builds from the desktop folder.
            string link = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\IPHelper.lnk";
            // The shortcut file holds one property per line, so the target line is matched
            // together with its newline.
            Assert.Contains("TargetPath=" + typeof(MainForm).Assembly.Location + "\n", File.ReadAllText(link));
            File.Delete(link);
        }
    }
}
