/*
 * Shows one discovered switch's settings in an editable form, checks the edits, and sends them
 * back to the switch as one tagged UDP set request. The constructor fills the timezone list (init)
 * before copying the switch's values into the controls (updateValue), so the stored timezone can
 * be matched against the list entries. uiControl works out which controls are enabled from the
 * management, DHCP, DNS, NTP and password checkboxes, and it rewrites some field values as it does
 * so. On Apply, checkForm must pass first. A clone of the switch info then takes the form values,
 * is compared with the original, and is encoded and sent. An OK reply replaces the switch's entry
 * in the shared SwitchList.
 */
using SIW.comm;
using SIW.entity;
using SIW.util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Net;
using System.Windows;
using System.Text.RegularExpressions;

namespace SIW.ui
{
    /// <summary>
    /// Interaction logic for ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : System.Windows.Window
    {

        /// <summary>
        /// The switch being edited. Apply never changes it; it clones it instead. The original
        /// values are still needed for the change comparison, for the network and reboot checks,
        /// and as the entry removed from SwitchList after success.
        /// </summary>
        private SIW.entity.SwitchInfo sw;

        public ConfigWindow(SIW.entity.SwitchInfo sw)
        {
            // Order matters here. init must build the timezone list before updateValue tries to
            // select the switch's timezone by value; otherwise that selection would always fall
            // back to the default.
            this.InitializeComponent();
            this.sw = sw;
            init();
            updateValue();

        }

        /// <summary>
        /// Each entry is "value#label". init splits on '#' and trims both parts, so the padding
        /// does not matter. The value becomes the combo's selected value and is later parsed with
        /// Int32.Parse and sent as text under tag 14, so every value must stay an integer string,
        /// and unique for selection by value to be unambiguous. Example: " -600#(GMT-01:00) Azores"
        /// yields value "-600" and label "(GMT-01:00) Azores".
        /// </summary>
        private string[] options = new[]{
                "-7200#(GMT-12:00) International Date Line West                         ",
                "-6600#(GMT-11:00) Midway Island, Samoa                                 ",
                "-6000#(GMT-10:00) Hawaii                                               ",
                "-5400#(GMT-09:00) Alaska                                               ",
                "-4800#(GMT-08:00) Pacific Time (US and Canada)                         ",
                "-4801#(GMT-08:00) Tijuana, Baja California                             ",
                "-4200#(GMT-07:00) Arizona                                              ",
                "-4201#(GMT-07:00) Chihuahua, La Paz, Mazatlan - New                    ",
                "-4202#(GMT-07:00) Chihuahua, La Paz, Mazatlan - Old                    ",
                "-4203#(GMT-07:00) Mountain Time (US and Canada)                        ",
                "-3600#(GMT-06:00) Central America                                      ",
                "-3601#(GMT-06:00) Central Time (US and Canada)                         ",
                "-3602#(GMT-06:00) Guadalajara, Mexico City, Monterrey - New            ",
                "-3603#(GMT-06:00) Guadalajara, Mexico City, Monterrey - Old            ",
                "-3604#(GMT-06:00) Saskatchewan                                         ",
                "-3000#(GMT-05:00) Bogota, Lima, Quito, Rio Branco                      ",
                "-3001#(GMT-05:00) Eastern Time (US and Canada)                         ",
                "-3002#(GMT-05:00) Indiana (East)                                       ",
                "-2700#(GMT-04:30) Caracas                                              ",
                "-2400#(GMT-04:00) Atlantic Time (Canada)                               ",
                "-2401#(GMT-04:00) La Paz                                               ",
                "-2402#(GMT-04:00) Manaus                                               ",
                "-2403#(GMT-04:00) Santiago                                             ",
                "-2100#(GMT-03:30) Newfoundland                                         ",
                "-1800#(GMT-03:00) Brasilia                                             ",
                "-1801#(GMT-03:00) Buenos Aires                                         ",
                "-1802#(GMT-03:00) Georgetown                                           ",
                "-1803#(GMT-03:00) Greenland                                            ",
                "-1804#(GMT-03:00) Montevideo                                           ",
                "-1200#(GMT-02:00) Mid-Atlantic                                         ",
                " -600#(GMT-01:00) Azores                                               ",
                " -601#(GMT-01:00) Cape Verde Is.                                       ",
                "    1#(GMT) Casablanca                                                 ",
                "    2#(GMT) Greenwich Mean Time : Dublin, Edinburgh, Lisbon, London    ",
                "    3#(GMT) Monrovia, Reykjavik                                        ",
                "  600#(GMT+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna     ",
                "  601#(GMT+01:00) Belgrade, Bratislava, Budapest, Ljubljana, Prague    ",
                "  602#(GMT+01:00) Brussels, Copenhagen, Madrid, Paris                  ",
                "  603#(GMT+01:00) Sarajevo, Skopje, Warsaw, Zagreb                     ",
                "  604#(GMT+01:00) West Central Africa                                  ",
                " 1200#(GMT+02:00) Amman                                                ",
                " 1201#(GMT+02:00) Athens, Bucharest, Istanbul                          ",
                " 1202#(GMT+02:00) Beirut                                               ",
                " 1203#(GMT+02:00) Cairo                                                ",
                " 1204#(GMT+02:00) Harare, Pretoria                                     ",
                " 1205#(GMT+02:00) Helsinki, Kyiv, Riga, Sofia, Tallinn, Vilnius        ",
                " 1206#(GMT+02:00) Jerusalem                                            ",
                " 1207#(GMT+02:00) Minsk                                                ",
                " 1208#(GMT+02:00) Windhoek                                             ",
                " 1800#(GMT+03:00) Baghdad                                              ",
                " 1801#(GMT+03:00) Kuwait, Riyadh                                       ",
                " 1802#(GMT+03:00) Moscow, St. Petersburg, Volgograd                    ",
                " 1803#(GMT+03:00) Nairobi                                              ",
                " 1804#(GMT+03:00) Tbilisi                                              ",
                " 2100#(GMT+03:30) Tehran                                               ",
                " 2400#(GMT+04:00) Abu Dhabi, Muscat                                    ",
                " 2401#(GMT+04:00) Baku                                                 ",
                " 2402#(GMT+04:00) Caucasus Standard Time                               ",
                " 2403#(GMT+04:00) Port Louis                                           ",
                " 2404#(GMT+04:00) Yerevan                                              ",
                " 2700#(GMT+04:30) Kabul                                                ",
                " 3000#(GMT+05:00) Ekaterinburg                                         ",
                " 3001#(GMT+05:00) Islamabad, Karachi                                   ",
                " 3002#(GMT+05:00) Tashkent                                             ",
                " 3300#(GMT+05:30) Chennai, Kolkata, Mumbai, New Delhi                  ",
                " 3301#(GMT+05:30) Sri Jayawardenepura                                  ",
                " 3450#(GMT+05:45) Kathmandu                                            ",
                " 3600#(GMT+06:00) Almaty, Novosibirsk                                  ",
                " 3601#(GMT+06:00) Astana, Dhaka                                        ",
                " 3900#(GMT+06:30) Yangon (Rangoon)                                     ",
                " 4200#(GMT+07:00) Bangkok, Hanoi, Jakarta                              ",
                " 4201#(GMT+07:00) Krasnoyarsk                                          ",
                " 4800#(GMT+08:00) Beijing, Chongqing, Hong Kong, Urumqi                ",
                " 4801#(GMT+08:00) Irkutsk, Ulaan Bataar                                ",
                " 4802#(GMT+08:00) Kuala Lumpur, Singapore                              ",
                " 4803#(GMT+08:00) Perth                                                ",
                " 4804#(GMT+08:00) Taipei                                               ",
                " 5400#(GMT+09:00) Osaka, Sapporo, Tokyo                                ",
                " 5401#(GMT+09:00) Seoul                                                ",
                " 5402#(GMT+09:00) Yakutsk                                              ",
                " 5700#(GMT+09:30) Adelaide                                             ",
                " 5701#(GMT+09:30) Darwin                                               ",
                " 6000#(GMT+10:00) Brisbane                                             ",
                " 6001#(GMT+10:00) Canberra, Melbourne, Sydney                          ",
                " 6002#(GMT+10:00) Guam, Port Moresby                                   ",
                " 6003#(GMT+10:00) Hobart                                               ",
                " 6004#(GMT+10:00) Vladivostok                                          ",
                " 6600#(GMT+11:00) Magadan, Solomon Is., New Caledonia                  ",
                " 7200#(GMT+12:00) Auckland, Wellington                                 ",
                " 7201#(GMT+12:00) Fiji, Kamchatka, Marshall Is.                        "
        };

        /// <summary>
        /// Row object bound to the timezone combo. The property names value and label must match
        /// the SelectedValuePath and DisplayMemberPath strings set in init, or the binding finds
        /// nothing.
        /// </summary>
        private class OptionItem
        {
            public String value { get; set; }
            public String label { get; set; }

            /// <summary>
            /// init drops any entry whose value or label is empty after trimming, for example a
            /// string with nothing before or after '#'.
            /// </summary>
            public Boolean isValid()
            {
                return !String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(label);
            }
        }

        /// <summary>
        /// Centers this window over the main window. It uses ActualWidth and ActualHeight, which
        /// only hold real sizes once layout has run, hence the Loaded event. Example: a parent at
        /// Left 100 with Width 800 and this window 400 wide gives Left = 100 + (800 - 400) / 2 =
        /// 300.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Window parent = Application.Current.MainWindow;
            this.Left = parent.Left + (parent.Width - this.ActualWidth) / 2;
            this.Top = parent.Top + (parent.Height - this.ActualHeight) / 2;

            // An optional icon override. The relative path is resolved against the process's
            // current directory both for File.Exists and for the relative Uri.
            if (System.IO.File.Exists("./cust/logo.ico"))
            {
                Uri logoFile = new Uri(@"./cust/logo.ico", UriKind.Relative);
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(logoFile);
            }

            customize();
        }

        /// <summary>
        /// Replaces the field captions with texts from the Setting singleton. It sets the caption
        /// labels and the DHCP checkbox's own text, not the value labels that updateValue fills. It
        /// also swaps the help button image when a custom file exists.
        /// </summary>
        private void customize()
        {
            Util.log("customizing configure window");
            Setting setting = Setting.getInstance();
            this.llModelName.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_MODELNAME);
            this.llDeviceName.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_DEVICENAME);
            this.llMac.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_MAC);
            this.cbDhcp.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_DHCP);
            this.llIp.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_IP);
            this.llFw.Content =setting.getSetting(Setting.KEY_MAIN_HEADER_FW);
            this.llSn.Content = setting.getSetting(Setting.KEY_MAIN_HEADER_SN);

            if (System.IO.File.Exists("./cust/help.png"))
            {
                Uri helpFile = new Uri(@"./cust/help.png", UriKind.Relative);
                // This cast requires bHelp's Background to be an ImageBrush; any other brush type
                // throws InvalidCastException here.
                CustomizeHelper.changeImage((ImageBrush)bHelp.Background, helpFile);
            }
        }

        private void bApply_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the form is checked and the request is sent, so a
            // second click cannot start another send. It is re-enabled at the end of the method
            // and on the "nothing changed" early return.
            bApply.IsEnabled = false;
            if (checkForm())
            {
                // The form values go into a clone so that sw keeps the switch's current state for
                // the comparison and the change checks below.
                SwitchInfo newProp = sw.clone();

                newProp.isStaticIp = !cbDhcp.IsChecked.Value;
                newProp.deviceName = tDeviceName.Text;
                newProp.ip = tIp.Text;
                newProp.subnetMask = tMask.Text;
                newProp.gateway = tGateway.Text;
                newProp.dnsMode = cbDns.IsChecked.Value;
                newProp.dnsServer = tDns.Text;
                newProp.ntpMode = cbNtp.IsChecked.Value;
                newProp.ntpServer = tNtpServer.Text;
                // SelectedValue is the option's value string, which is parsed back to an integer.
                // Example: selecting "(GMT+01:00) Amsterdam…" gives "600", which becomes 600.
                newProp.timezone = Int32.Parse((String)this.sTimezone.SelectedValue);
                // The PC's local clock, formatted as text, is sent as the switch's date and time
                // under tag 22.
                newProp.datetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                newProp.deviceType = sw.deviceType;
                // An empty password box keeps the password copied from sw by clone, so the
                // password is only replaced when something was typed.
                if (tPassword.Password.Length > 0)
                {
                    newProp.adminPassword = tPassword.Password;
                }
                newProp.adminUsername = sw.adminUsername;
                newProp.hasManagement = cbDms.IsChecked.Value;

                // When equalsTo reports no difference, the request is still sent only if the
                // password checkbox is ticked; otherwise the user is told nothing changed and the
                // method returns early.
                if (newProp.equalsTo(sw))
                {
                    if (!cbPassword.IsChecked.Value)
                    {
                        MessageBox.Show("Nothing changed.", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        bApply.IsEnabled = true;
                        return;
                    }
                }


                // Only a DHCP/static toggle or a different IP string counts as a network change;
                // mask, gateway and DNS changes do not. The flag decides how a missing reply or an
                // exception is reported, because after such a change the switch may answer from
                // another address or not at all.
                bool networkChanged = false;
                if (newProp.isStaticIp != sw.isStaticIp)
                {
                    networkChanged = true;
                }
                else if (!newProp.ip.Equals(sw.ip))
                {
                    networkChanged = true;
                }

                // A reload is expected only when management goes from on to off, not when it is
                // turned on.
                bool swReboot = false;
                if ((!newProp.hasManagement) && (sw.hasManagement))
                {
                    swReboot = true;
                }

                // Parameters go into the request in the order they are added. The switch key under
                // tag 255 comes first, followed by the settings; the tag numbers are the integers
                // passed to each parameter constructor.
                Request request = new Request(Protocol.TYPE_SET);
                Parameter para = null;

                para = new TextParameter(255, sw.switchKey);//tag 255 or 0xFF
                request.addParameter(para);

                para = new TextParameter(6, newProp.deviceName);//tag 6
                request.addParameter(para);

                // Tag 9 is inverted compared with tags 21, 12 and 19: it is 0 for a static IP and
                // 1 for DHCP.
                para = new ByteParameter(9, (Byte)(newProp.isStaticIp ? 0 : 1));//tag 9
                request.addParameter(para);

                IPAddress ip;
                // An address string that IPAddress.Parse rejects becomes a null IPParameter
                // instead of aborting Apply. This can happen in DHCP mode, because checkForm only
                // validates IP, mask and gateway for a static setup.
                try
                {
                    ip = IPAddress.Parse(newProp.ip);
                }
                catch
                {
                    ip = null;
                }
                para = new IPParameter(3, ip);//tag 3
                request.addParameter(para);

                IPAddress mask;
                try
                {
                    mask = IPAddress.Parse(newProp.subnetMask);
                }
                catch
                {
                    mask = null;
                }
                para = new IPParameter(7, mask);//tag 7
                request.addParameter(para);

                IPAddress gw;
                try
                {
                    gw = IPAddress.Parse(newProp.gateway);
                }
                catch
                {
                    gw = null;
                }
                para = new IPParameter(8, gw);//tag 8
                request.addParameter(para);

                // Tag 21 carries the DNS mode: 1 when DNS is enabled, 0 otherwise.
                para = new ByteParameter(21, (Byte)(newProp.dnsMode ? 1 : 0));
                request.addParameter(para);

                IPAddress dns;
                try
                {
                    dns = IPAddress.Parse(newProp.dnsServer);
                }
                catch
                {
                    dns = null;
                }
                para = new IPParameter(11, dns);//tag 11
                request.addParameter(para);

                para = new TextParameter(22, newProp.datetime);//tag 22
                request.addParameter(para);

                para = new ByteParameter(12, (Byte)(newProp.ntpMode ? 1 : 0));//tag 12
                request.addParameter(para);

                // The NTP mode (tag 12) is always sent, but the server name (tag 13) only when NTP
                // is on.
                if (newProp.ntpMode)
                {
                    para = new TextParameter(13, newProp.ntpServer);//tag 13
                    request.addParameter(para);
                }

                // The timezone is sent as decimal text, not as a number field. Example: -4800 is
                // sent as "-4800".
                String timezone = newProp.timezone.ToString();
                para = new TextParameter(14, timezone);//tag 14
                request.addParameter(para);

                // The credentials (tags 15 and 16) are sent only when the password checkbox is
                // ticked. The username always comes from the original switch info.
                if (cbPassword.IsChecked.Value)
                {
                    para = new TextParameter(15, newProp.adminUsername);//tag 15
                    request.addParameter(para);

                    para = new TextParameter(16, newProp.adminPassword);//tag 16
                    request.addParameter(para);
                }

                para = new ByteParameter(19, (Byte)(newProp.hasManagement ? 1 : 0));//tag 19
                request.addParameter(para);


                byte[] data = request.toByte();

                IPEndPoint remoteEp = new IPEndPoint(IPAddress.Parse(sw.getSwIp()), Setting.getInstance().broadcasePort);

                // The UDP channel is built from the original switch info, not from newProp with
                // the new settings.
                UDPComm comm = new UDPComm(sw);

                try
                {

                    // A null reply is treated as "no response". Otherwise the first byte of the
                    // reply is the response type, compared with Protocol.TYPE_OK.
                    byte[] rawReply = comm.send(data);
                    if (rawReply != null)
                    {
                        if (rawReply[0] == Protocol.TYPE_OK)
                        {
                            if (swReboot)
                            {
                                MessageBox.Show("Configuration success!\n\nManagement mode changed, switch is reloading to default.\nPlease re-scan to update the attributes of this switch.", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                this.Close();
                            }
                            else
                            {
                                MessageBox.Show("Configuration success!" + (networkChanged ? "\n\nNetwork setting changed, please re-scan to ensure the correctness of switch info." : ""), "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            }
                            // The OK reply is parsed into a fresh SwitchInfo. It takes the host
                            // interface of the old entry before replacing that entry in
                            // SwitchList.
                            SwitchInfo sw2 = SwitchInfo.valueOf(rawReply);
                            sw2.hostIntf = sw.hostIntf;

                            SwitchList.getInstance().remove(sw);//remove the info here, because new info will add even if it already exists
                            SwitchList.getInstance().add(sw2);

                            this.Close();

                        }
                        else
                        {
                            MessageBox.Show("Configure Fail! Please try again.", "Fail", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        // With no reply, a network or management change is reported as an expected
                        // loss of contact, since the switch may have moved or be reloading. Only
                        // otherwise is it reported as a timeout.
                        if (networkChanged)
                        {
                            MessageBox.Show("The network setting of this switch changed.\nPlease re-scan to update the switch list.", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this.Close();
                        }
                        else if (swReboot)
                        {
                            MessageBox.Show("Management mode changed, switch is reloading to default.\nPlease re-scan to update the switch list.", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this.Close();
                        }
                        else
                        {
                            MessageBox.Show("Communication timeout!\nFail to receive the response from switch.\nYou can re-scan to find the current properties of this switch.", "Communication Timeout", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            Util.showStatus("Response from switch timeout.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during the send is likewise reported as a network change when
                    // the IP or DHCP mode changed. Otherwise the full exception text is shown.
                    if (networkChanged)
                    {
                        MessageBox.Show("The network setting of this switch changed.\nPlease re-scan to update the switch list.", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Error: " + ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            bApply.IsEnabled = true;
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, after showing its message. The
        /// subnet check is only a warning the user can override with Yes, and it runs even in DHCP
        /// mode. Device names: "sw-1" passes; "1sw", "sw-" and "sw_1" fail; an empty name is
        /// allowed. The 128-character limit is checked before the pattern.
        /// </summary>
        private Boolean checkForm()
        {
            if (!Util.isSameSubnet(tMask.Text, tIp.Text, tGateway.Text))
            {
                if (MessageBox.Show("IP Address and Default Gateway are not the same subnet. Continue?", "Warning", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return false;
                }
            }
            if (tDeviceName.Text.Length > 128)
            {
                MessageBox.Show("Device Name should not be longer than 128 characters.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (tDeviceName.Text.Length > 0 && !new Regex("^[a-z]([a-z0-9\\-]*[a-z0-9])?$", RegexOptions.IgnoreCase).Match(tDeviceName.Text).Success)
            {
                MessageBox.Show("Device Name is a text string drawn from alphabet(a-z, A-Z), digit(0-9), minus sign(-). It must start with alphabet, and can't end with minus sign.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // IP and gateway are validated only for a static setup; in DHCP mode those fields may
            // hold anything.
            if (!cbDhcp.IsChecked.Value)
            {
                if ((!Util.isValidIP(tIp.Text)) || (!Util.isValidIP(tGateway.Text)))
                {
                    MessageBox.Show("Please check the IP address and default gateway are valid.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    return false;
                }
            }
            if (!cbDhcp.IsChecked.Value && !Util.ckeckSubnetMask(tMask.Text))
            {
                MessageBox.Show("Please check the subnet mask is valid.", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (cbDns.IsChecked.Value)
            {
                if (!Util.isValidIP(tDns.Text))
                {
                    MessageBox.Show("DNS On but no valid DNS server defined!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            // An NTP server name is only required to be non-blank; it is not checked as an
            // address.
            if (cbNtp.IsChecked.Value)
            {
                if (String.IsNullOrWhiteSpace(tNtpServer.Text))
                {
                    MessageBox.Show("NTP enabled but NTP server not defined!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            // The two password boxes are compared exactly, without trimming, and this runs whether
            // or not the password checkbox is ticked.
            if (!tPassword.Password.Equals(tPassword1.Password))
            {
                MessageBox.Show("The input passwords are not consistent!", "Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs the newly selected timezone value on every selection change.
        /// </summary>
        private void sTimezone_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Util.log(this.sTimezone.SelectedValue);
        }

        /// <summary>
        /// Clears the status text and builds the timezone items from options. Items is cleared
        /// before ItemsSource is assigned because WPF refuses an ItemsSource while the Items
        /// collection holds entries.
        /// </summary>
        private void init()
        {
            Util.clearStatus();
            //timzones
            this.sTimezone.Items.Clear();
            List<OptionItem> tzList = new List<OptionItem>();
            for (int i = 0; i < options.Length; i++)
            {
                String s = options[i];
                if (!String.IsNullOrEmpty(s))
                {
                    String[] ss = s.Split('#');
                    OptionItem item = new OptionItem();
                    item.value = ss[0].Trim();
                    item.label = ss[1].Trim();
                    if (item.isValid())
                    {
                        tzList.Add(item);
                    }
                }
            }
            this.sTimezone.ItemsSource = tzList;
            this.sTimezone.DisplayMemberPath = "label";
            this.sTimezone.SelectedValuePath = "value";
            // Selects the Greenwich Mean Time entry as a starting point; updateValue normally
            // replaces it with the switch's own timezone.
            this.sTimezone.SelectedValue = "2";//default: GMT
        }

        /// <summary>
        /// Copies the switch's state into the controls. The timezone is selected by its string
        /// form: a timezone of 600 selects the "600" entry, while a value not in options leaves
        /// SelectedValue null and triggers the fallback. uiControl then runs last and may overwrite
        /// the DNS and NTP texts just loaded.
        /// </summary>
        private void updateValue()//also change state of UI controlls
        {
            if (this.sw != null)
            {
                this.cbDms.IsChecked = this.sw.hasManagement;
                this.cbDhcp.IsChecked = !sw.isStaticIp;
                this.cbDns.IsChecked = sw.dnsMode;
                this.cbNtp.IsChecked = sw.ntpMode;

                this.lModelName.Content = sw.modelName;
                this.lMac.Content = sw.mac;
                this.lSn.Content = sw.sn;
                this.lFirmware.Content = sw.firmware;
                this.tDeviceName.Text = sw.deviceName;
                this.tIp.Text = sw.ip;
                this.tGateway.Text = sw.gateway;
                this.tMask.Text = sw.subnetMask;
                this.tDns.Text = sw.dnsServer;
                this.tNtpServer.Text = sw.ntpServer;
                this.sTimezone.SelectedValue = sw.timezone.ToString();
                if (this.sTimezone.SelectedValue == null)
                {
                    this.sTimezone.SelectedValue = "2";//default GMT
                }

                this.lAutoIp.Content = this.sw.linkLocalAddr;

            }
            // Called with null arguments; uiControl does not use its sender or event arguments.
            uiControl(null, null);
        }

        private void uiControl(object sender, RoutedEventArgs e)
        {
            this.tDeviceName.IsEnabled = cbDms.IsChecked.Value;
            this.cbDhcp.IsEnabled = cbDms.IsChecked.Value;
            this.tIp.IsEnabled = cbDms.IsChecked.Value;
            this.tMask.IsEnabled = cbDms.IsChecked.Value;
            this.tGateway.IsEnabled = cbDms.IsChecked.Value;
            this.cbDns.IsEnabled = cbDms.IsChecked.Value;
            this.tDns.IsEnabled = cbDms.IsChecked.Value;
            this.cbNtp.IsEnabled = cbDms.IsChecked.Value;
            this.tNtpServer.IsEnabled = cbDms.IsChecked.Value;
            this.sTimezone.IsEnabled = cbDms.IsChecked.Value;

            this.cbPassword.IsEnabled = cbDms.IsChecked.Value;
            this.tPassword.IsEnabled = cbDms.IsChecked.Value;
            this.tPassword1.IsEnabled = cbDms.IsChecked.Value;

            if (cbDms.IsChecked.Value)
            {
                this.tIp.IsEnabled = !this.cbDhcp.IsChecked.Value;
                this.tMask.IsEnabled = !this.cbDhcp.IsChecked.Value;
                this.tGateway.IsEnabled = !this.cbDhcp.IsChecked.Value;

                this.tNtpServer.IsEnabled = this.cbNtp.IsChecked.Value;
                this.tNtpServer.Text = this.cbNtp.IsChecked.Value ? this.tNtpServer.Text : "";

                this.tDns.IsEnabled = this.cbDns.IsChecked.Value;
                this.tDns.Text = this.cbDns.IsChecked.Value ? this.tDns.Text : "0.0.0.0";

                // The management checkbox and its label are shown only for deviceType 0. This is
                // evaluated only while management is checked, and Hidden keeps their layout space.
                this.cbDms.Visibility = sw.deviceType == 0 ? Visibility.Visible : Visibility.Hidden;
                this.lDms.Visibility = sw.deviceType == 0 ? Visibility.Visible : Visibility.Hidden;


                this.tPassword.IsEnabled = this.cbPassword.IsChecked.Value;
                this.tPassword1.IsEnabled = this.cbPassword.IsChecked.Value;
            }
            else
            {
                // With management off, the form is forced to DHCP with DNS and NTP off and their
                // texts reset, so Apply sends those values.
                this.tNtpServer.Text = "";
                this.tDns.Text = "0.0.0.0";
                this.cbNtp.IsChecked = false;
                this.cbDns.IsChecked = false;
                this.cbDhcp.IsChecked = true;
            }

        }

        /// <summary>
        /// Colours both password boxes to show whether they match after trimming. Both empty gives
        /// white; equal gives light green ("abc"/"abc"); different gives light pink ("abc"/"abd").
        /// </summary>
        private void checkPassword(object sender, RoutedEventArgs e)
        {
            String p = tPassword.Password.Trim();
            String p1 = tPassword1.Password.Trim();

            SolidColorBrush scb = Brushes.White;
            if (p.Length == 0 && p1.Length == 0)
            {
                scb = Brushes.White;
            }
            else
                if (p.Equals(p1))
                {
                    scb = Brushes.LightGreen;
                }
                else if (!p.Equals(p1))
                {
                    scb = Brushes.LightPink;
                }

            this.tPassword.Background = scb;
            this.tPassword1.Background = scb;
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void bHelp_Click(object sender, RoutedEventArgs e)
        {
            // A new, non-modal help window is opened on each click, so several can be open at
            // once.
            HelpWindow hw = new HelpWindow(HelpWindow.HELP_CONFIGURE);
            hw.Show();
        }



    }
}
