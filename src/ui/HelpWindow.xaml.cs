/*
 * Shows a help page in an embedded browser. The mode picks a file name from helps, and init loads
 * that file from the help folder under the current directory, or an inline placeholder when the
 * file is missing. Once loading completes, the window fills the page with customized labels and
 * images through script calls, centers itself on the main window and takes a custom icon if one
 * exists.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace SIW.ui
{
    /// <summary>
    /// Interaction logic for HelpWindow.xaml
    /// </summary>
    public partial class HelpWindow : Window
    {
        static String DEFAULT_CONTENT = "<html><head></head><body><h1>Under Construction!</h1></body></html>";
        /// <summary>
        /// Mode values are indexes into helps, so any other value throws IndexOutOfRangeException
        /// when init builds the path.
        /// </summary>
        public static int HELP_MAIN      = 0;
        public static int HELP_CONFIGURE = 1;
        // 依序將檔名放到陣列中，第一次宣告陣列的大小是 2
        private static String[] helps = new String[] { "main.html", "configure.html" };
        private int mode = HELP_MAIN; // 預設是在 Main 模式

        public HelpWindow(int mode)
        {
            // InitializeComponent must run before init, because init navigates the browser control
            // that InitializeComponent creates.
            InitializeComponent();
            this.mode = mode; // 使用者有指定 help window 要秀哪一頁面時才變更
            init();
        }
        
        // 預設要打開的頁面是 main
        public HelpWindow() : this(HELP_MAIN)
        {
        }

        private void init()
        {
            // With mode HELP_CONFIGURE this is the current directory followed by
            // \help\configure.html.
            String helpdir = System.Environment.CurrentDirectory + @"\help\" + helps[mode];
            if (File.Exists(helpdir))
            {
                browser.Navigate(String.Format("file://{0}", helpdir));
            } else
            {
                String content = DEFAULT_CONTENT;
                browser.NavigateToString(content);
            }
        }
        private void customize()
        {
            SIW.util.Setting setting = SIW.util.Setting.getInstance();
            // Each call passes an element ID and a label from Setting to the page's changeContent
            // script function.
            changeContent("tScan", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_BUTTON_SCAN));
            changeContent("tConfig", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_BUTTON_CONFIG));
            changeContent("tFind", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_BUTTON_FIND));
            changeContent("tWeb", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_BUTTON_WEB));

            changeContent("no", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_NO));
            changeContent("modelName", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_MODELNAME));
            changeContent("deviceName", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_DEVICENAME));
            changeContent("mac", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_MAC));
            changeContent("dhcp", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_DHCP));
            changeContent("ip", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_IP));
            changeContent("fw", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_FW));
            changeContent("sn", (String)setting.getSetting(SIW.util.Setting.KEY_MAIN_HEADER_SN));

            // Only the main help page gets its images swapped. Each file from MainWindow.res that
            // is found in the cust folder replaces the element whose ID is "s" plus the name
            // before the first dot, so scan.png would target sscan.
            if (mode == HELP_MAIN) {
                for (int i = 0; i < MainWindow.res.Length; i++)
                {
                    String resName = System.Environment.CurrentDirectory + @"/cust/" + MainWindow.res[i];
                    if (File.Exists(resName)) {
                        String[] arr = MainWindow.res[i].Split(new char[] { '.' });
                        String id = String.Format(@"s{0}", arr[0]);
                        changeSrc(id, resName);
                    }
                }
            }
        }

        /// <summary>
        /// Script calls need a loaded document, which is why customize runs here rather than in
        /// init.
        /// </summary>
        private void browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The placeholder page shown for a missing help file has no scripts to call.
            if (File.Exists(System.Environment.CurrentDirectory + @"\help\" + helps[mode])) customize();
            // 把視窗移到 Parent 視窗的中間
            Window parent = Application.Current.MainWindow;
            // Centers the window on the main window: parent Left 100 and Width 800 with
            // ActualWidth 400 gives Left 300.
            this.Left = parent.Left + ((parent.Width - this.ActualWidth) / 2);
            this.Top = parent.Top + ((parent.Height - this.ActualHeight) / 2);

            // File.Exists resolves this relative path against the current directory.
            if (File.Exists(@"./cust/logo.ico"))
            {
                Uri icon = new Uri(@"./cust/logo.ico", UriKind.Relative);
                this.Icon = BitmapFrame.Create(icon);
            }
        }

        private void changeContent(params object[] args) {
            browser.InvokeScript("changeContent", args);
        }
        private void changeSrc(params object[] args) {
            browser.InvokeScript("changeSrc", args);
        }
    }
}
