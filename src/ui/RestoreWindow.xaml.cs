/*
 * Dialog for restoring one switch's defaults. Apply reads the keep-IP checkbox, shows a progress
 * message on the main window, runs RestoreCommand and closes the dialog; Loaded centers it on the
 * main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SIW.entity;

namespace SIW.ui
{
    /// <summary>
    /// Interaction logic for RestoreWindow.xaml
    /// </summary>
    public partial class RestoreWindow : Window
    {
        private SwitchInfo sw;
        public RestoreWindow(SwitchInfo sw)
        {
            InitializeComponent();
            this.sw = sw;
        }

        private void bApply_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, and Value gives its state as true or false, which
            // RestoreCommand sends as 1 or 0.
            bool keepIp = cbKeepip.IsChecked.Value;
            ((MainWindow)Application.Current.MainWindow).setStatus(String.Format("Restoring switch {0} to default...", sw.ip));
            SIW.command.RestoreCommand restore = new SIW.command.RestoreCommand(sw, keepIp);
            restore.start();
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 把視窗移到 Parent 視窗的中間
            Window parent = Application.Current.MainWindow;
            this.Left = parent.Left + ((parent.Width - this.ActualWidth) / 2);
            this.Top = parent.Top + ((parent.Height - this.ActualHeight) / 2);
        }
    }
}
