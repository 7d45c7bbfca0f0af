/*
 * Builds a relay command context menu in which each entry carries, in its Tag, a Tuple of a
 * ControlRelayValueV3 and an int parameter. Plain entries use 0 as the parameter. The timer
 * entries open submenus in which the parameter is a duration in seconds. UpdateValues hides the
 * top-level entries that a given ControlLine does not accept. A click on an entry with a click
 * handler forwards its tuple to the constructor's callback.
 */
using MD2400v3.Data.Parameters;
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.ContextMenus {
    public class ContextMenuRelay : ContextMenu {

        /// <summary>
        /// Receives the relay value of the clicked item and its parameter, which is either 0 or a
        /// duration in seconds.
        /// </summary>
        private Action<ControlRelayValueV3, int> mCallBack;

        public ContextMenuRelay(Action<ControlRelayValueV3, int> callBack) {
            // FindResource throws if the key is not found. The "as" casts give null when the
            // resource is of another type.
            Style = FindResource("ContextMenuStyle") as Style;
            mCallBack = callBack;

            MenuItem notSet = new MenuItem();
            notSet.Header = Singleton<PcConfig>.Instance.GetString("not_set");
            notSet.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            // Entries without a duration still get a tuple, because UpdateValues and item_Click
            // both read the Tag as this tuple.
            notSet.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_NOT_SET, 0);
            notSet.Click += item_Click;

            MenuItem setOn = new MenuItem();
            setOn.Header = Singleton<PcConfig>.Instance.GetString("on");
            setOn.Icon = Singleton<PcConfig>.Instance.GetIcon("relay_on.ico");
            setOn.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            setOn.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE, 0);
            setOn.Click += item_Click;

            MenuItem setOff = new MenuItem();
            setOff.Header = Singleton<PcConfig>.Instance.GetString("off");
            setOff.Icon = Singleton<PcConfig>.Instance.GetIcon("relay_off.ico");
            setOff.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            setOff.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU, 0);
            setOff.Click += item_Click;

            MenuItem setPulse = new MenuItem();
            setPulse.Header = Singleton<PcConfig>.Instance.GetString("pulse");
            setPulse.Icon = Singleton<PcConfig>.Instance.GetIcon("pulse.ico");
            setPulse.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            setPulse.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_PULSE, 0);
            setPulse.Click += item_Click;

            MenuItem setTimerOn = new MenuItem();
            setTimerOn.Header = $"{Singleton<PcConfig>.Instance.GetString("timer_on")} : {Singleton<PcConfig>.Instance.GetString("minutes").ToLower()}";
            setTimerOn.Icon = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
            // The parent timer entries carry a tuple Tag for UpdateValues but have no Click
            // handler; only their submenu children send a command.
            setTimerOn.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON, 0);
            setTimerOn.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            // Adds 30 children, for 1 to 30 minutes. The parameter is converted to seconds, so 5
            // minutes gives 300.
            for (int i = 1; i <= 30; i++) {
                MenuItem mi = new MenuItem();
                mi.Header = $"{i} {Singleton<PcConfig>.Instance.GetString(i == 1 ? "minute" : "minutes")}";
                mi.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
                mi.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON, (i * 60));
                mi.Click += item_Click;
                setTimerOn.Items.Add(mi);
            }

            MenuItem setTimerOnS = new MenuItem();
            setTimerOnS.Header = $"{Singleton<PcConfig>.Instance.GetString("timer_on")} : {Singleton<PcConfig>.Instance.GetString("seconds").ToLower()}";
            setTimerOnS.Icon = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
            setTimerOnS.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON, 0);
            setTimerOnS.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            // Adds 11 children, for 5 to 55 seconds in steps of 5. The value is passed on
            // unchanged as the parameter.
            for (int i = 5; i < 60; i += 5) {
                MenuItem mi = new MenuItem();
                mi.Header = $"{i} {Singleton<PcConfig>.Instance.GetString(i == 1 ? "second" : "seconds")}";
                mi.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
                mi.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON, i);
                mi.Click += item_Click;
                setTimerOnS.Items.Add(mi);
            }

            MenuItem setTimerOff = new MenuItem();
            setTimerOff.Header = $"{Singleton<PcConfig>.Instance.GetString("timer_off")} : {Singleton<PcConfig>.Instance.GetString("minutes").ToLower()}";
            setTimerOff.Icon = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
            setTimerOff.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF, 0);
            setTimerOff.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            // The same minute list as for timer on, but tagged with the off value.
            for (int i = 1; i <= 30; i++) {
                MenuItem mi = new MenuItem();
                mi.Header = $"{i} {Singleton<PcConfig>.Instance.GetString(i == 1 ? "minute" : "minutes")}";
                mi.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
                mi.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF, (i * 60));
                mi.Click += item_Click;
                setTimerOff.Items.Add(mi);
            }

            MenuItem setTimerOffS = new MenuItem();
            setTimerOffS.Header = $"{Singleton<PcConfig>.Instance.GetString("timer_off")} : {Singleton<PcConfig>.Instance.GetString("seconds").ToLower()}";
            setTimerOffS.Icon = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
            setTimerOffS.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF, 0);
            setTimerOffS.Template = FindResource("MenuItemTemplateImage") as ControlTemplate;
            // The same 5-to-55-second list as for timer on, but tagged with the off value.
            for (int i = 5; i < 60; i += 5) {
                MenuItem mi = new MenuItem();
                mi.Header = $"{i} {Singleton<PcConfig>.Instance.GetString(i == 1 ? "second" : "seconds")}";
                mi.Template = FindResource("MenuItemTemplate") as ControlTemplate;
                mi.Tag = Tuple.Create(ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF, i);
                mi.Click += item_Click;
                setTimerOffS.Items.Add(mi);
            }

            // The order in which items are added is the order in which they are displayed.
            Items.Add(notSet);
            Items.Add(setOn);
            Items.Add(setOff);
            Items.Add(setPulse);
            Items.Add(setTimerOn);
            Items.Add(setTimerOnS);
            Items.Add(setTimerOff);
            Items.Add(setTimerOffS);
        }

        /// <summary>
        /// Shows or collapses each top-level entry by asking the line whether its relay value may
        /// be shown. The first argument is 22 when bit 22 of line.Flags is set, and 0 otherwise.
        /// Submenu children are not filtered.
        /// </summary>
        public void UpdateValues(ControlLine line) {
            foreach (var item in Items) {
                // Each top-level item must be a MenuItem with a Tuple Tag. This holds for all
                // eight items built in the constructor.
                var mi = item as MenuItem;
                var value = mi.Tag as Tuple<ControlRelayValueV3, int>;
                mi.Visibility = line.CheckValueToShow((Utils.CheckBit(line.Flags, 22) ? 22 : 0), value.Item1) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Timer children deliver their seconds value; for example, the "2 minutes" item calls back
        /// with 120.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e) {
            var mi = (sender as MenuItem);
            var tag = mi.Tag as Tuple<ControlRelayValueV3, int>;
            mCallBack.Invoke(tag.Item1, tag.Item2);
        }
    }
}
