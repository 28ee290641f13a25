/*
 * Main window that lists discovered switches in a grid and routes each button to a scan, a dialog
 * or a command for the selected switch. The constructor logs the environment, binds the grid to
 * the shared SwitchList and publishes itself in the static instance. window_Loaded then creates a
 * desktop shortcut, applies customization, sets uiReady and starts a scan on a new thread. The
 * status and grid update methods queue their work on the UI thread through the Dispatcher with
 * BeginInvoke, so non-UI threads can call them. Most button handlers fetch the selected switch
 * first and return when nothing is selected.
 */
namespace SIW
{
    using SIW.command;
    using SIW.comm;
    using SIW.entity;
    using SIW.ui;
    using SIW.util;
    using System;
    using System.Linq;
    using System.Management;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Assigned as the last step of the constructor, so it stays null until the window is fully
        /// constructed.
        /// </summary>
        public static MainWindow instance { get; set; }

        /// <summary>
        /// Set in window_Loaded only after customize has run; until then vbMain_SizeChanged returns
        /// at once and leaves the columns alone.
        /// </summary>
        private bool uiReady = false;

        public MainWindow()
        {
            this.InitializeComponent();
            logEnvironment();
            String version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.Title = this.Title + " - " + version;
            // The grid shows the list object itself, so later changes to it appear only after
            // Items.Refresh, which the scan and update methods call.
            this.swgrid.ItemsSource = SwitchList.getInstance().getList();
            this.swgrid.Items.Refresh();
            instance = this;
        }

        private void logEnvironment()
        {
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            Util.log(string.Format("APP version: {0}", ver.ToString()));
            Util.log(string.Format(".NET version: {0}", Environment.Version.ToString()));

            OperatingSystem os = Environment.OSVersion;
            object name;
            // Asks WMI for the OS caption; FirstOrDefault leaves name null when the query returns
            // no rows, and the log then reads "Unknown".
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                name = results.OfType<ManagementObject>()
                    .Select(x => x.GetPropertyValue("Caption")).FirstOrDefault();
            }

            Util.log(string.Format("OS:({0}) {1} ", os.Version, name != null?name.ToString():"Unknown"));
            Util.log(string.Format("Service Pack: {0}", os.ServicePack));

        }

        /// <summary>
        /// Paths are relative to the current working directory. The title built here replaces the
        /// one set in the constructor: with a blank version setting it is the main title alone,
        /// otherwise "main title - version".
        /// </summary>
        private void customize()
        {
            Util.log("customizing main window");
            // Hidden rather than Collapsed, so the help button keeps its layout space when
            // ./help/main.html is absent.
            this.bHelp.Visibility = System.IO.File.Exists("./help/main.html")?System.Windows.Visibility.Visible :System.Windows.Visibility.Hidden;
            SIW.util.Setting setting = SIW.util.Setting.getInstance();
            this.Title = string.IsNullOrWhiteSpace((string)setting.getSetting(SIW.util.Setting.KEY_VERSION)) ?

                (string)setting.getSetting(SIW.util.Setting.KEY_MAIN_TITLE) :string.Format("{0} - {1}",setting.getSetting(SIW.util.Setting.KEY_MAIN_TITLE),setting.getSetting(SIW.util.Setting.KEY_VERSION));
            this.bScan.Content = setting.getSetting((SIW.util.Setting.KEY_MAIN_BUTTON_SCAN));
            this.bConfig.Content = setting.getSetting((SIW.util.Setting.KEY_MAIN_BUTTON_CONFIG));
            this.bFindSwitch.Content = setting.getSetting((SIW.util.Setting.KEY_MAIN_BUTTON_FIND));
            this.bWeb.Content = setting.getSetting((SIW.util.Setting.KEY_MAIN_BUTTON_WEB));

            //image
            for (int i = 0; i < res.Length; i++)
            {
                // Only the names listed in res are looked up; a missing file is skipped and that
                // element keeps its XAML look.
                bool file_exist = System.IO.File.Exists("./cust/" + res[i]);
                Util.log("resource " + res[i] + ": " + file_exist);
                if (!file_exist) continue;


                Uri url = new Uri(@".\cust\" + res[i], UriKind.Relative);
                switch (res[i])
                {
                    case "logo.ico":
                        {
                            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(url);
                            break;
                        }
                    case "scan.png":
                        {
                            // The cast requires the button's Background to be an ImageBrush; any
                            // other brush type throws InvalidCastException here.
                            ui.CustomizeHelper.changeImage((System.Windows.Media.ImageBrush)this.bScan.Background, url);
                            break;
                        }
                    case "config.png":
                        {
                            ui.CustomizeHelper.changeImage((System.Windows.Media.ImageBrush)this.bConfig.Background, url);
                            break;
                        }
                    case "find.png":
                        {
                            ui.CustomizeHelper.changeImage((System.Windows.Media.ImageBrush)this.bFindSwitch.Background, url);
                            break;
                        }
                    case "web.png":
                        {
                            ui.CustomizeHelper.changeImage((System.Windows.Media.ImageBrush)this.bWeb.Background, url);
                            break;
                        }
                    case "help.png":
                        {
                            ui.CustomizeHelper.changeImage((System.Windows.Media.ImageBrush)this.bHelp.Background, url);
                            break;
                        }
                }
            }

            //header
            this.swgrid.Columns[0].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_NO));
            // Headers are assigned by fixed position, so the grid needs at least eight columns in
            // this order.
            this.swgrid.Columns[1].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_MODELNAME));
            this.swgrid.Columns[2].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_DEVICENAME));
            this.swgrid.Columns[3].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_MAC));
            this.swgrid.Columns[4].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_DHCP));
            this.swgrid.Columns[5].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_IP));
            this.swgrid.Columns[6].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_FW));
            this.swgrid.Columns[7].Header = setting.getSetting((SIW.util.Setting.KEY_MAIN_HEADER_SN));
        }

        /// <summary>
        /// Refreshes the grid only when the list is non-empty and updates the status only when show
        /// is true. The noun follows size() &gt; 1: 3 switches give "Scanning... 3 switches
        /// found.", while 1 and 0 both use "switch".
        /// </summary>
        public void updateSwitchList(Boolean show)
        {
            Action updateTask = delegate
            {
                SwitchList li = SwitchList.getInstance();
                if (li.size() > 0)
                {
                    this.swgrid.Items.Refresh();
                }
                if (show)
                    setStatus(string.Format("Scanning... {0} {1} found.", li.size(), li.size() > 1 ? "switches" : "switch"));
            };
            // BeginInvoke queues the delegate and returns without waiting, so the calling thread
            // is not blocked by the UI.
            this.Dispatcher.BeginInvoke(updateTask, new object[0]);
        }

        public void updateSwitchCount()
        {
            Action updateTask = delegate
            {
                SwitchList li = SwitchList.getInstance();
                setStatus(string.Format("Scanning... {0} {1} found.", li.size(), li.size() > 1 ? "switches" : "switch"));
            };
            this.Dispatcher.BeginInvoke(updateTask, new object[0]);
        }

        /// <summary>
        /// obj.ToString() runs later on the UI thread inside the delegate, so a null obj throws
        /// there and not in the caller.
        /// </summary>
        public void setStatus(object obj)
        {
            Action updateTask = delegate
            {
                this.status.Content = obj.ToString();
            };
            this.Dispatcher.BeginInvoke(updateTask, new object[0]);
        }

        /// <summary>
        /// Refuses a second scan while DiscoveryCommand reports it is working. The list and grid
        /// are cleared before the thread starts, so old results vanish at once. A new Thread is a
        /// foreground thread by default and keeps the process alive until start() returns.
        /// </summary>
        private void bScan_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DiscoveryCommand.getInstance().isWorking())
            {
                MessageBox.Show("Scanning in progress. Please wait a second.", "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            Util.log("** Do scan");
            this.status.Content = "Scanning...";
            SwitchList.getInstance().clear();
            this.swgrid.Items.Refresh();
            Thread t = new Thread(doScanTask);
            t.Start();
        }

        private void doScanTask()
        {
            DiscoveryCommand.getInstance().start();
        }

        /// <summary>
        /// The second AuthWindow argument tells the actions apart: this handler passes 1,
        /// bReboot_Click passes 2 and bDefault_Click passes 3.
        /// </summary>
        private void bConfig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
            Util.log("** Do configure");
            Util.clearStatus();
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            SIW.ui.AuthWindow auth = new SIW.ui.AuthWindow(sw, 1);
            auth.ShowDialog();
        }
       

        private SwitchInfo getCurrentSwitch()
        {
            return getCurrentSwitch(true);
        }

        /// <summary>
        /// With alert false nothing is shown, which lets callers check the selection quietly; the
        /// result is null when no row is selected.
        /// </summary>
        private SwitchInfo getCurrentSwitch(Boolean alert)
        {
            SwitchInfo sw = (SwitchInfo)this.swgrid.SelectedItem;
            if (sw == null && alert)
            {
                MessageBox.Show("Please select a switch!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return sw;
        }

        public void doConfiguration()
        {
            showConfigWin();
        }

        /// <summary>
        /// getCurrentSwitch shows the warning when nothing is selected, and ConfigWindow is then
        /// still created with a null switch.
        /// </summary>
        public void showConfigWin()
        {
            ConfigWindow win = new ConfigWindow(this.getCurrentSwitch());
            win.ShowDialog();
        }

        /// <summary>
        /// doReboot and doRestoreDefault are public and open their window for the current
        /// selection, returning early when there is none.
        /// </summary>
        public void doReboot()
        {
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            RebootWindow win = new RebootWindow(sw);
            win.ShowDialog();
        }

        public void doRestoreDefault()
        {
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            RestoreWindow win = new RestoreWindow(sw);
            win.ShowDialog();
        }

        /// <summary>
        /// Unlike the configure, reboot and default buttons, web and find run their command
        /// directly, without an AuthWindow.
        /// </summary>
        private void bWeb_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Util.log("** Do Web UI");
            Util.clearStatus();
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            StartWebCommand cmd = new StartWebCommand(sw);
            cmd.start();
        }

        private void bFindSwitch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Util.log("** Do find switch");
            Util.clearStatus();
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            FindSwitchCommand cmd = new FindSwitchCommand(sw);
            cmd.start();
        }

        private void bReboot_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            SIW.ui.AuthWindow auth = new SIW.ui.AuthWindow(sw, 2);
            auth.ShowDialog();
        }

        private void bDefault_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SwitchInfo sw = this.getCurrentSwitch();
            if (sw == null) return;
            SIW.ui.AuthWindow auth = new SIW.ui.AuthWindow(sw, 3);
            auth.ShowDialog();
        }

        /// <summary>
        /// Uses alert false because the selection also changes when the grid is emptied or
        /// refreshed, and no warning box is wanted then.
        /// </summary>
        private void swgrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            SwitchInfo sw = (SwitchInfo)getCurrentSwitch(false);
            if (sw != null)
            {
                Util.log("user select switch " + sw.ToString());
                // Web is enabled only for GALMEBEX devices or switches with management. With
                // nothing selected it stays enabled, so clicking it shows the selection warning.
                this.bWeb.IsEnabled = sw.deviceType == DeviceType.GALMEBEX || sw.hasManagement;
            }
            else
            {
                this.bWeb.IsEnabled = true;
            }
        }

        /// <summary>
        /// File names looked for under ./cust. createShortcut reads index 0 as the icon file, so
        /// "logo.ico" must stay first.
        /// </summary>
        public static string[] res = { "logo.ico", "scan.png", "config.png", "find.png", "web.png", "help.png" };


        /// <summary>
        /// Order matters: customize must finish before uiReady turns on resizing. The automatic
        /// scan here does not check isWorking as bScan_Click does.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            createShortcut();
            customize();
            uiReady = true;
            Thread t = new Thread(doScanTask);
            t.Start();
        }
        /// <summary>
        /// Writes the desktop .lnk on every load, replacing an existing one of the same name. The
        /// name is the entry module's file name up to its first dot, so "SIW.exe" gives "SIW.lnk".
        /// The icon is the absolute path of cust/logo.ico when that file exists, otherwise the
        /// executable itself.
        /// </summary>
        private void createShortcut()
        {
            string shortCutName = Assembly.GetEntryAssembly().ManifestModule.Name.Split('.')[0];
            string appLocation = Assembly.GetEntryAssembly().Location;
            string callLinkPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), shortCutName + ".lnk");

            IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
            IWshRuntimeLibrary.IWshShortcut shortCut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(callLinkPath);
            shortCut.TargetPath = appLocation;
            // The working directory is the one the process started in, which the relative ./cust
            // and ./help paths depend on.
            shortCut.WorkingDirectory = Environment.CurrentDirectory;
            shortCut.IconLocation = System.IO.File.Exists("./cust/" + res[0])?System.IO.Path.Combine(Environment.CurrentDirectory, "./cust/" + res[0]): appLocation;
            shortCut.Save();
        }


        private void bHelp_Click(object sender, RoutedEventArgs e)
        {
            HelpWindow help = new HelpWindow(HelpWindow.HELP_MAIN);
            help.Show();
        }



        /// <summary>
        /// Fits the last column to the grid. When the grid is more than 200 wider than dgDiv, the
        /// last column is pinned to 200. Otherwise it absorbs the gap between grid width and summed
        /// column widths: grid 900, columns 850, last column 100 gives a new last width of 150.
        /// When the columns overflow, the gap is negative and the last column shrinks.
        /// </summary>
        private void vbMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!uiReady) return;
            double width = 0; 
            foreach (DataGridColumn col in this.swgrid.Columns)
            {
                width += col.ActualWidth;
            }


            // Count() - 1 needs at least one column; an empty column set would throw here.
            DataGridColumn lastCol = this.swgrid.Columns.ElementAt(this.swgrid.Columns.Count()-1);

            if (this.swgrid.ActualWidth > this.dgDiv.ActualWidth+200d)
            {
                lastCol.Width = 200d;
            }
            else
            {
                lastCol.Width = lastCol.ActualWidth + (this.swgrid.ActualWidth - width);
            }

        }
    }
}
