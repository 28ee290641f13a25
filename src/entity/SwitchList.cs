/*
 * Holds the single, process-wide list of switches found by discovery as an observable collection
 * for binding. Any switch whose key (ip-mac) is already present is skipped, and timestamp takes
 * the current ticks whenever add or clear changes the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SIW.util;

namespace SIW.entity
{
    public class SwitchList
    {
        // 單例 (singleton)
        private static SwitchList _instance = new SwitchList();

        // 儲存 Discovery Switch 後，收到的 Switch 清單
        private ObservableCollection<SwitchInfo> list = new ObservableCollection<SwitchInfo>();

        // 最後更新清單的時間
        public long timestamp { get; set; } = DateTime.Now.Ticks;

        private SwitchList()
        {
        }

        public static SwitchList getInstance()
        {
            return _instance;
        }

        public void clear()
        {
            this.list.Clear();
            touch();
        }

        public ObservableCollection<SwitchInfo> getList()
        {
            return list;
        }

        public int size()
        {
            return this.list.Count();
        }

        /// <summary>
        /// Synchronized locks on the instance, so two concurrent adds cannot both pass the
        /// duplicate scan and insert the same key.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void add(SwitchInfo sw)
        {
            if (sw == null) return;
            foreach (SwitchInfo t in list)
            {
                if (t.key == sw.key)
                {
                    Util.log(string.Format("duplicated switch[{0}@{1}][{2}@{3}], ignore it: ", sw.key, sw.intfstr, t.key, t.intfstr));
                    return;
                }
            }
            list.Add(sw);
            touch();
        }

        public void addOnUiThread(SwitchInfo sw)
        {
            Action action = () => {
                add(sw);
            };
            // BeginInvoke queues the add on the UI dispatcher and returns at once, so the bound
            // collection is changed on the thread that owns the view.
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        public void remove(SwitchInfo sw)
        {
            // Removal does not update timestamp.
            list.Remove(sw);
        }

        private void touch()
        {
            this.timestamp = DateTime.Now.Ticks;
        }
    }
}
