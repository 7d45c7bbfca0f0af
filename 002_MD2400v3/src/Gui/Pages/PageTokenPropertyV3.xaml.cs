/*
 * Lets the user choose one or more token events and edit which centrals each event goes to. Each
 * event stores its centrals as bits 0 to 31 of its Config value. Choosing events fills two lists,
 * centrals whose bit is set and centrals whose bit is not set. Add and Remove change that bit in
 * every chosen event, move the centrals between the two lists, and mark the shared Parameters as
 * changed.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    public partial class PageTokenPropertyV3 : UserControlBase
    {
        private Parameters mParameter;
        /// <summary>
        /// Holds five events taken from mParameter.Token, and this order is the order shown in
        /// lbTokenEvents.
        /// </summary>
        private List<TokenConfiguration> mConfig;
        public PageTokenPropertyV3(Parameters parameter)
        {
            InitializeComponent();
            this.mParameter = parameter;

            this.mConfig = new List<TokenConfiguration>
            {
                mParameter.Token.AlarmConfig,
                mParameter.Token.FaultConfig,
                mParameter.Token.SilenceResetConfig,
                mParameter.Token.OutServiceTestConfig,
                mParameter.Token.EvacDelayedConfig
            };

            lbTokenEvents.ItemsSource = mConfig;
        }

        protected override void LanguageChanged(object sender)
        {
            lblTokenEvents.Content = PcConfig.Instance.GetString("token_events");
            lblTokenEventProperties.Content = PcConfig.Instance.GetString("token_event_properties");

            lblCentrals.Content = PcConfig.Instance.GetString("centrals");
            lblCentralsNotAdded.Content = PcConfig.Instance.GetString("centrals_not_added");

            btnAddText.Text = PcConfig.Instance.GetString("add_central");
            btnRemoveText.Text = PcConfig.Instance.GetString("remove_central");

            ttAddCentral.Content = PcConfig.Instance.GetString("token_event_add_central_tt");
            ttRemoveCentral.Content = PcConfig.Instance.GetString("token_event_remove_central_tt");
        }
        private void lbTokenEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool multipleDifferent = false;
            // Config is assigned inside a foreach over these items, which C# only allows if
            // TokenConfiguration is a class, so edits change the objects held by mParameter.Token.
            var selectedConfigs = lbTokenEvents.SelectedItems.Cast<TokenConfiguration>().ToList();
            lbCentralsEvent.Items.Clear();
            lbCentralsNotAddedEvent.Items.Clear();

            // With no event chosen, both central lists stay empty.
            if (selectedConfigs.Count > 0)
            {
                // If the selected events differ in their bits, every central is listed as not added
                multipleDifferent = selectedConfigs.Exists(tc => tc.Config != selectedConfigs[0].Config);

                // Centrals are numbered 0 to 31, one for each bit of Config.
                for (int i = 0; i < 32; i++)
                {
                    // This unit's own central number is never listed, so it can't be added or
                    // removed.
                    if (i == mParameter.Token.CentralNumber)
                        continue;

                    // For example, one chosen event with Config 5 has bits 0 and 2 set, so
                    // centrals 0 and 2 go to the first list and every other number to the second.
                    // Chosen events with Config 5 and 4 differ, so every central goes to the
                    // second list.
                    if (!multipleDifferent && Utils.CheckBit(selectedConfigs[0].Config, i))
                        lbCentralsEvent.Items.Add(i);
                    else
                        lbCentralsNotAddedEvent.Items.Add(i);
                }
            }
        }

        private void lbCentralsEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnRemove.IsEnabled = lbCentralsEvent.SelectedItems.Count > 0;
        }

        private void btnRemove_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selectedTokenConfigs = lbTokenEvents.SelectedItems.Cast<TokenConfiguration>().ToList();
            // ToList takes a copy first, because removing an item from the list below also removes
            // it from SelectedItems while the loop runs.
            var selectedCentrals = lbCentralsEvent.SelectedItems.Cast<int>().ToList();

            foreach (int item in selectedCentrals)
            {
                foreach (TokenConfiguration config in selectedTokenConfigs)
                {
                    config.Config = Utils.SetBit(config.Config, item, false);
                }

                lbCentralsNotAddedEvent.Items.Add(item);
                lbCentralsEvent.Items.Remove(item);
            }
            
            // Marks the parameters as changed and not yet saved.
            mParameter.Dirty = true;
        }

        private void lbCentralsNotAddedEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnAdd.IsEnabled = lbCentralsNotAddedEvent.SelectedItems.Count > 0;
        }

        private void btnAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var selectedTokenConfigs = lbTokenEvents.SelectedItems.Cast<TokenConfiguration>().ToList();
            // Copied for the same reason as in btnRemove_Click.
            var selectedCentrals = lbCentralsNotAddedEvent.SelectedItems.Cast<int>().ToList();

            foreach (int item in selectedCentrals)
            {
                foreach (TokenConfiguration config in selectedTokenConfigs)
                {
                    config.Config = Utils.SetBit(config.Config, item, true);
                }

                lbCentralsNotAddedEvent.Items.Remove(item);
                lbCentralsEvent.Items.Add(item);
            }

            mParameter.Dirty = true;
        }
    }
}
