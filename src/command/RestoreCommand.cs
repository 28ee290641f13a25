using System.Windows;
using SIW.entity;

namespace SIW.command
{
    /// <summary>
    /// Holds the target switch and whether its IP is kept, from RestoreWindow.
    /// </summary>
    class RestoreCommand
    {
        private SwitchInfo sw;
        private bool keepIp;
        public RestoreCommand(SwitchInfo sw, bool keepIp)
        {
            this.sw = sw;
            this.keepIp = keepIp;
        }
        public void start()
        {
        }
    }
}
