using System.Windows;
using SIW.entity;

namespace SIW.command
{
    /// <summary>
    /// Holds the target switch and the cold or warm choice from RebootWindow.
    /// </summary>
    class RebootCommand
    {
        private SwitchInfo sw;
        private bool isCold;
        public RebootCommand(SwitchInfo sw, bool isCold)
        {
            this.sw = sw;
            this.isCold = isCold;
        }

        public void start()
        {
        }
    }
}
