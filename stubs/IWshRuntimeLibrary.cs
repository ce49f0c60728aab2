// Stand-in for Windows Script Host's COM library (IWshRuntimeLibrary), which this machine lacks.
// A shortcut is saved as a small text file of its four properties, at the path it was created for.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new IWshShortcut(PathLink);
        }
    }

    public class WshShellClass : WshShell
    {
    }

    public class IWshShortcut
    {
        private readonly string pathLink;

        public IWshShortcut(string PathLink)
        {
            pathLink = PathLink;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public int WindowStyle { get; set; }
        public string Description { get; set; }

        public void Save()
        {
            File.WriteAllText(pathLink, "TargetPath=" + TargetPath + "\nWorkingDirectory=" + WorkingDirectory
                + "\nWindowStyle=" + WindowStyle + "\nDescription=" + Description + "\n");
        }
    }
}
