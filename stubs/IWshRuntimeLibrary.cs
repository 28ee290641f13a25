// Stand-in for the Windows Script Host shortcut object (WshShell), which no package registry
// serves and which a build off Windows cannot import. It holds only the members that
// MainWindow.createShortcut calls; Save writes the shortcut as a plain text file naming its
// target, working directory and icon, not as a Windows .lnk.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        private string pathLink;

        public WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllText(pathLink, String.Format("TargetPath={0}{3}WorkingDirectory={1}{3}IconLocation={2}{3}",
                TargetPath, WorkingDirectory, IconLocation, Environment.NewLine));
        }
    }
}
