/*
 * Builds a module picker context menu with two branches. The "local" branch lists, for each module
 * type, the modules already in the parameters, and fills each submenu only when it opens. The
 * "token" branch holds one menu item whose header is a row of combo boxes: central, module type,
 * and then either zone and address or address alone. Each combo's SelectionChanged handler
 * replaces the ModuleGui held in that item's Tag, so the Tag tracks the current selection.
 * Clicking a leaf item passes its Tag ModuleGui to the callback given to the constructor.
 */
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MisaVia;
using MisaVia.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.ContextMenus {
    public class ContextMenuModule : ContextMenu {

        /// <summary>
        /// Source of the module list and of the display names shown for local modules.
        /// </summary>
        private Parameters mParameters;

        /// <summary>
        /// Receives the ModuleGui of the clicked item and is invoked from item_Click.
        /// </summary>
        private Action<ModuleGui> mCallBack;

        public ContextMenuModule(Parameters parameters, Action<ModuleGui> callback) {
            mParameters = parameters;
            mCallBack = callback;
            // The list is fetched once. Each submenu's SubmenuOpened handler captures this same
            // reference and filters it again every time the submenu opens.
            var modules = mParameters.GetModules();
            MenuItem local = new MenuItem();
            local.Header = Singleton<PcConfig>.Instance.GetString("local");
            local.Template = FindResource("MenuItemTemplate") as ControlTemplate;
            // Only module types that occur in the list get an entry under "local". Types with no
            // modules are left out, so "local" can end up with no children.
            ModuleExists(ControlModuleV3.CONTROL_MODULE_RELAIS_16, "relay_card", local, modules);
            ModuleExists(ControlModuleV3.CONTROL_MODULE_OUTPUT, "output_unit", local, modules);
            ModuleExists(ControlModuleV3.CONTROL_MODULE_IO, "io_unit", local, modules);
            ModuleExists(ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON, "lp_beacon", local, modules);
            ModuleExists(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH, "sirene_flash", local, modules);
            ModuleExists(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, "sirene_group", local, modules);

            // The token branch does not depend on the parameters' module list; its choices come
            // from fixed ranges.
            MenuItem token = new MenuItem();
            token.Header = Singleton<PcConfig>.Instance.GetString("token");
            token.Template = FindResource("MenuItemTemplate") as ControlTemplate;
            TokenModules(token);

            Items.Add(local);
            Items.Add(token);
        }

        /// <summary>
        /// Adds a submenu for one module type under parent when the list holds at least one module
        /// of that type. The submenu's children are created lazily, each time it opens.
        /// </summary>
        private void ModuleExists(ControlModuleV3 module, string languageTag, MenuItem parent, List<ModuleGui> modules) {
            if (modules.Exists(m => m.Module == module)) {
                MenuItem mi = new MenuItem();
                mi.Header = Singleton<PcConfig>.Instance.GetString(languageTag);
                mi.Template = FindResource("MenuItemTemplate") as ControlTemplate;
                // This placeholder child makes WPF treat mi as a submenu header and show the
                // expand arrow. It is removed when the submenu opens.
                mi.Items.Add(new object());
                mi.SubmenuOpened += (a, b) => {
                    // Clearing first drops the placeholder and any items from a previous opening,
                    // so reopening the submenu does not duplicate entries.
                    mi.Items.Clear();
                    foreach (var item in modules.FindAll(m => m.Module == module)) {
                        MenuItem i = new MenuItem();
                        // The Tag holds the module object from the list itself, and item_Click
                        // hands that object to the callback.
                        i.Tag = item;
                        i.Header = mParameters.GetModuleName(item.Central, item.Module, item.Zone, item.Address, false);
                        i.Click += item_Click;
                        i.Template = this.FindResource("MenuItemTemplate") as ControlTemplate;
                        mi.Items.Add(i);
                    }
                };
                parent.Items.Add(mi);
            }
        }

        /// <summary>
        /// Builds the single token menu item. Its Tag starts as a relay module at central 0, zone 0
        /// and address 0. The SelectionChanged handlers then rewrite it as the combos are
        /// initialised and changed.
        /// </summary>
        private void TokenModules(MenuItem parent) {
            // Centrals 0 to 31, minus the token's own central number. For example, if that number
            // is 3, the list is 0, 1, 2, 4 … 31, with 31 entries. A number outside 0 to 31 removes
            // nothing, leaving 32 entries.
            var centrals = new List<int>(Enumerable.Range(0, 32));
            centrals.Remove(mParameters.Token.CentralNumber);
            // Module types offered for the token. Each NameValue's Name is what the combo shows,
            // through DisplayMemberPath.
            List<NameValue<ControlModuleV3>> t = new List<NameValue<ControlModuleV3>>();
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_RELAIS_16, "relay_card", true, true));
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_OUTPUT, "output_unit", true, true));
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_IO, "io_unit", true, true));
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_LOOP_POWERED_BEACON, "lp_beacon", true, true));
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH, "sirene_flash", true, true));
            t.Add(new NameValue<ControlModuleV3>(ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP, "sirene_group", true, true));

            MenuItem mi = new MenuItem();
            mi.Tag = new ModuleGui(ControlModuleV3.CONTROL_MODULE_RELAIS_16, 0, 0, 0);
            mi.Template = FindResource("MenuItemTemplate") as ControlTemplate;
            // A click passes whatever ModuleGui is in mi.Tag at that moment.
            mi.Click += item_Click;

            StackPanel header = new StackPanel();
            header.Orientation = Orientation.Horizontal;

            Label lCentral = new Label();
            lCentral.Content = Singleton<PcConfig>.Instance.GetString("central");
            lCentral.Margin = new Thickness(0, 0, 5, 0);

            ComboBox cbCentral = new ComboBox();
            cbCentral.Style = FindResource("ComboBoxFlatStyle") as Style;
            // The handler and Tag must be set before SelectedIndex. Setting SelectedIndex to 0
            // raises SelectionChanged, which reads cb.Tag and writes the first central into
            // mi.Tag.
            cbCentral.SelectionChanged += CbCentral_SelectionChanged;
            cbCentral.Tag = mi;
            cbCentral.Margin = new Thickness(0, 0, 5, 0);
            cbCentral.ItemsSource = centrals;
            cbCentral.SelectedIndex = 0;

            StackPanel header2 = new StackPanel();
            header2.Orientation = Orientation.Horizontal;

            ComboBox cbModule = new ComboBox();
            cbModule.Style = FindResource("ComboBoxFlatStyle") as Style;
            cbModule.Margin = new Thickness(0, 0, 5, 0);
            cbModule.SelectionChanged += CbModule_SelectionChanged;
            // The tuple gives the handler both the menu item whose Tag it updates and the panel it
            // refills with the zone and address controls.
            cbModule.Tag = new Tuple<MenuItem, StackPanel>(mi, header2);
            cbModule.ItemsSource = t;
            cbModule.DisplayMemberPath = "Name";
            // Selecting index 0 here runs CbModule_SelectionChanged once. That fills header2 with
            // the relay address combo and sets the initial address to 1.
            cbModule.SelectedIndex = 0;

            header.Children.Add(lCentral);
            header.Children.Add(cbCentral);
            header.Children.Add(cbModule);
            header.Children.Add(header2);

            mi.Header = header;
            parent.Items.Add(mi);
        }

        /// <summary>
        /// Rebuilds the zone and address controls for the chosen module type. The new ModuleGui
        /// first keeps central, zone and address from the old Tag. The new combos' own
        /// SelectedIndex = 0 then overwrite the address with its first entry, and in the default
        /// branch the zone too.
        /// </summary>
        private void CbModule_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var cbModule = sender as ComboBox;
            var value = cbModule.SelectedItem as NameValue<ControlModuleV3>;
            Tuple<MenuItem, StackPanel> tag = cbModule.Tag as Tuple<MenuItem, StackPanel>;

            var itemMouse = tag.Item1.Tag as ModuleGui;

            var header2 = tag.Item2;
            tag.Item1.Tag = new ModuleGui(value.Value, itemMouse.Central, itemMouse.Zone, itemMouse.Address);
            header2.Children.Clear();
            switch (value.Value) {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                    // Relay cards are picked by address alone, from 1 to 15, and no zone combo is
                    // shown.
                    var cards = new List<int>(Enumerable.Range(1, 15));

                    Label lAddress2 = new Label();
                    lAddress2.Content = Singleton<PcConfig>.Instance.GetString("address");
                    lAddress2.Margin = new Thickness(0, 0, 5, 0);

                    ComboBox cbAddress2 = new ComboBox();
                    cbAddress2.Style = FindResource("ComboBoxFlatStyle") as Style;
                    cbAddress2.SelectionChanged += CbAddress_SelectionChanged;
                    cbAddress2.Tag = tag.Item1;
                    cbAddress2.Margin = new Thickness(0, 0, 5, 0);
                    cbAddress2.ItemsSource = cards;
                    cbAddress2.SelectedIndex = 0;

                    header2.Children.Add(lAddress2);
                    header2.Children.Add(cbAddress2);
                    break;
                default:
                    // Other module types get zones 1 to 16 and addresses 1 to 126.
                    var zones = new List<int>(Enumerable.Range(1, 16));
                    var addresses = new List<int>(Enumerable.Range(1, 126));
                    if (value.Value == ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP) {
                        // A sirene group is limited to addresses 112 to 126, which is 15 entries.
                        addresses.RemoveAll(d => d < 112);
                    }

                    Label lZone = new Label();
                    lZone.Content = Singleton<PcConfig>.Instance.GetString("zone");
                    lZone.Margin = new Thickness(0, 0, 5, 0);

                    ComboBox cbZone = new ComboBox();
                    cbZone.Style = FindResource("ComboBoxFlatStyle") as Style;
                    cbZone.SelectionChanged += CbZone_SelectionChanged;
                    cbZone.Tag = tag.Item1;
                    cbZone.Margin = new Thickness(0, 0, 5, 0);
                    cbZone.ItemsSource = zones;
                    // Setting the zone first means the Tag holds zone 1 before the address combo
                    // sets the first address.
                    cbZone.SelectedIndex = 0;

                    Label lAddress = new Label();
                    lAddress.Content = Singleton<PcConfig>.Instance.GetString("detector");
                    lAddress.Margin = new Thickness(0, 0, 5, 0);

                    ComboBox cbAddress = new ComboBox();
                    cbAddress.Style = FindResource("ComboBoxFlatStyle") as Style;
                    cbAddress.SelectionChanged += CbAddress_SelectionChanged;
                    cbAddress.Tag = tag.Item1;
                    cbAddress.Margin = new Thickness(0, 0, 5, 0);
                    cbAddress.ItemsSource = addresses;
                    cbAddress.SelectedIndex = 0;
                    header2.Children.Add(lZone);
                    header2.Children.Add(cbZone);
                    header2.Children.Add(lAddress);
                    header2.Children.Add(cbAddress);
                    break;
            }
        }

        /// <summary>
        /// Shared by the local leaf items and the token item. The Tag is read as a ModuleGui, so a
        /// Tag of another type reaches the callback as null.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e) {
            var mi = (sender as MenuItem);
            mCallBack.Invoke(mi.Tag as ModuleGui);
        }

        /// <summary>
        /// Each of the three combo handlers copies the current Tag ModuleGui and replaces one field
        /// with the combo's selected int, leaving the other three fields unchanged.
        /// </summary>
        private void CbCentral_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var cb = sender as ComboBox;
            var mi = cb.Tag as MenuItem;
            var itemMouse = mi.Tag as ModuleGui;
            // SelectedItem is unboxed to int because every combo's ItemsSource here is a
            // List<int>.
            mi.Tag = new ModuleGui(itemMouse.Module, (int)cb.SelectedItem, itemMouse.Zone, itemMouse.Address);
        }

        private void CbZone_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var cb = sender as ComboBox;
            var mi = cb.Tag as MenuItem;
            var itemMouse = mi.Tag as ModuleGui;
            mi.Tag = new ModuleGui(itemMouse.Module, itemMouse.Central, (int)cb.SelectedItem, itemMouse.Address);
        }

        private void CbAddress_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            var cb = sender as ComboBox;
            var mi = cb.Tag as MenuItem;
            var itemMouse = mi.Tag as ModuleGui;
            mi.Tag = new ModuleGui(itemMouse.Module, itemMouse.Central, itemMouse.Zone, (int)cb.SelectedItem);
        }
    }
}
