using System;
using System.Windows;
using SIW.entity;

namespace SIW.ui
{
    /// <summary>
    /// Interaction logic for AuthWindow.xaml: logs in to the switch, then goes on with what mode
    /// names (1 configure, 2 reboot, 3 restore default).
    /// </summary>
    public partial class AuthWindow : Window
    {
        private SwitchInfo sw;
        private int mode;
        public AuthWindow(SwitchInfo sw, int mode)
        {
            InitializeComponent();
            this.sw = sw;
            this.mode = mode;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 把視窗移到 Parent 視窗的中間
            Window parent = Application.Current.MainWindow;
            this.Left = parent.Left + ((parent.Width - this.ActualWidth) / 2);
            this.Top = parent.Top + ((parent.Height - this.ActualHeight) / 2);
        }

        private void bLogin_Click(object sender, RoutedEventArgs e)
        {
            // On failure the dialog stays open; the command has already set the status.
            SIW.command.AuthenticateCommand auth = new SIW.command.AuthenticateCommand(tUsername.Text, tPassword.Password, sw);
            if (!auth.startAuth()) return;
            this.Close();
            switch (mode)
            {
                case 1:
                    MainWindow.instance.doConfiguration();
                    break;
                case 2:
                    MainWindow.instance.doReboot();
                    break;
                case 3:
                    MainWindow.instance.doRestoreDefault();
                    break;
            }
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
