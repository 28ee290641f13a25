/*
 * Dialog for rebooting one switch. Apply reads the cold checkbox, puts a progress message on the
 * main window, runs RebootCommand and closes the dialog; Cancel just closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SIW.entity;

namespace SIW.ui
{
    /// <summary>
    /// Interaction logic for RebootWindow.xaml
    /// </summary>
    public partial class RebootWindow : Window
    {
        private SwitchInfo sw;
        public RebootWindow(SwitchInfo sw)
        {
            this.sw = sw;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 把視窗移到 Parent 視窗的中間
            Window parent = Application.Current.MainWindow;
            // ActualWidth and ActualHeight are known only after layout, so centering happens on
            // Loaded rather than in the constructor.
            this.Left = parent.Left + ((parent.Width - this.ActualWidth) / 2);
            this.Top = parent.Top + ((parent.Height - this.ActualHeight) / 2);
        }

        private void bApply_Click(object sender, RoutedEventArgs e)
        {
            bool isCold = cbCold.IsChecked.Value;
            ((MainWindow)Application.Current.MainWindow).setStatus(String.Format("{0} Reboot switch {1} ...", isCold?"Cold":"Warm", sw.ip));
            SIW.command.RebootCommand reboot = new SIW.command.RebootCommand(sw, isCold);
            // The command runs on the UI thread before Close, so the dialog stays open until the
            // send and the status update finish.
            reboot.start();
            this.Close();
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
