/*
 * A dialog that builds a batch of new control lines from modules the user picks out of the
 * parameter set. The user moves modules from lbModules into the pending list mAddValues and
 * toggles shared flags on the template line mLineFlags. The embedded relay and sirene controls are
 * given the template lines mLineFlags and mLineSirene. On Apply, each pending module becomes a
 * ControlLine with the template flags and, depending on module type, the template's relay or
 * sirene values. The caller reads ResultValues after the dialog returns true.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using MD2400v3.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowAddControlLines : WindowBase
    {
        /// <summary>
        /// Supplies the module list and the count of existing control lines used in the 4096 limit.
        /// </summary>
        private Data.Parameters.Parameters mParameter;
        /// <summary>
        /// Template line whose Flags, Values and TimerValues are copied into every relay line built
        /// on Apply.
        /// </summary>
        ControlLine mLineFlags;
        /// <summary>
        /// Template line whose first value is copied into every sirene flash or sirene group line
        /// built on Apply.
        /// </summary>
        ControlLine mLineSirene;
        /// <summary>
        /// Pending modules, each of which becomes one new line on Apply; nothing stops the same
        /// module being added twice.
        /// </summary>
        private ObservableCollection<ModuleGui> mAddValues;
        /// <summary>
        /// Flag items that both flag lists display, built from the caller's collection through
        /// ObjectUtilities.CloneObject.
        /// </summary>
        private ObservableCollection<ControlFlagGui> mFlags;

        public List<ControlLine> ResultValues { get; private set; }

        public WindowAddControlLines(Data.Parameters.Parameters parameters, ObservableCollection<ControlFlagGui> flags) : base(false, false, false)
        {
            InitializeComponent();
            ResultValues = new();

            mParameter = parameters;
            mLineFlags = new(1, 0);
            mLineFlags.Address = 0;
            mLineSirene = new(1, 0);
            mLineSirene.Values[0] = ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE;
            mAddValues = new();
            mFlags = new();
            foreach (ControlFlagGui flag in flags)
            {
                mFlags.Add(ObjectUtilities.CloneObject(flag));
            }

            var modules = mParameter.GetModules();
            // Cyclic test and engine reset test modules cannot be chosen here.
            modules.RemoveAll(mg => mg.Module == ControlModuleV3.CyclicTest || mg.Module== ControlModuleV3.EngineResetTest);

            lbModules.ItemsSource = modules;
            lbAddModules.ItemsSource = mAddValues;
            lbEvents.ItemsSource = mFlags;
            // lbEvents lists every flag, while lbFlags lists only flags whose Visible is set; both
            // use the same item objects.
            lbFlags.ItemsSource = mFlags.Where(fl => fl.Visible);


            pnlRelay.Children.Add(new UserControlControlLineRelayX(16, mParameter, mLineFlags, false));
            pnlSirene.Children.Add(new UserControlControlLineSirene(mParameter, mLineSirene, false));

            // Called with null event arguments so that, with nothing selected yet, the add and
            // remove buttons start disabled and their captions show a count of 0.
            lbModules_SelectionChanged(this, null);
            lbAddModules_SelectionChanged(this, null);
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("add");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
            lblRelay.Content = Singleton<PcConfig>.Instance.GetString("relay_card");
            lblSirene.Content = Singleton<PcConfig>.Instance.GetString("sirene_flash") + " - " + Singleton<PcConfig>.Instance.GetString("sirene_group");
            lblEvents.Content = Singleton<PcConfig>.Instance.GetString("events");
            lblResult.Content = Singleton<PcConfig>.Instance.GetString("result");
            lblModules.Content = Singleton<PcConfig>.Instance.GetString("modules");
        }

        /// <summary>
        /// Selected is true only while the pointer is over the flag's checkbox.
        /// </summary>
        private void CheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            var cb = sender as CheckBox;
            var flagGui = cb.DataContext as ControlFlagGui;
            flagGui.Selected = true;
        }

        private void CheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
            var cb = sender as CheckBox;
            var flagGui = cb.DataContext as ControlFlagGui;
            flagGui.Selected = false;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            var flagGui = cb.DataContext as ControlFlagGui;
            bool isChecked = cb.IsChecked.GetValueOrDefault();

            // Check filters
            bool filtersOk = true;
            // The flag is rejected if any current template value fails CheckValueToShow for this
            // flag index, and this applies to clearing a flag as well as setting it.
            if (mLineFlags.Values.Exists(v => !mLineFlags.CheckValueToShow(flagGui.Index, v)))
            {
                filtersOk = false;
            }

            // Acts only when the bit differs from the box; if resetting IsChecked below raises
            // this handler again, the bit already matches and nothing more happens.
            if (mLineFlags.Flags.CheckBit(flagGui.Index) != isChecked)
            {
                if (filtersOk)
                {
                    mLineFlags.Flags = mLineFlags.Flags.SetBit(flagGui.Index, isChecked);
                }
                else
                {
                    cb.IsChecked = mLineFlags.Flags.CheckBit(flagGui.Index);
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_flag_invalid_x"), flagGui.Name),
                        Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void lbModules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnAdd.IsEnabled = lbModules.SelectedItems.Count > 0;
            btnAddText.Text = string.Format(Singleton<PcConfig>.Instance.GetString("add_x"), lbModules.SelectedItems.Count);
        }

        private void lbAddModules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnRemove.IsEnabled = lbAddModules.SelectedItems.Count > 0;
            btnRemoveText.Text = string.Format(Singleton<PcConfig>.Instance.GetString("remove_x"), lbAddModules.SelectedItems.Count);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (lbModules.SelectedItems.Count > 0)
            {
                // Add lines
                if (lbAddModules.Items.Count + mParameter.ControlLines.Count + lbModules.SelectedItems.Count > 4096)
                {
                    MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_control_line_max_x"), 4096),
                        Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    var listItems = lbModules.SelectedItems.Cast<ModuleGui>().ToList();
                    foreach (ModuleGui moduleGui in listItems)
                    {
                        mAddValues.Add(moduleGui);
                    }
                }
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (lbAddModules.SelectedItems.Count > 0)
            {
                // Remove lines
                var listItems = lbAddModules.SelectedItems.Cast<ModuleGui>().ToList();
                foreach (ModuleGui moduleGui in listItems)
                {
                    mAddValues.Remove(moduleGui);
                }
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            bool error = false;
            foreach (var module in mAddValues)
            {
                ControlLine addLine = new()
                {
                    Module = module.Module,
                    Central = module.Central,
                    Zone = module.Zone,
                    Address = module.Address,
                    Flags = mLineFlags.Flags,
                };

                switch (addLine.Module)
                {
                    // Relay cards take all 16 values and timers from the template, sirene modules
                    // take only value 0, and other module types keep a new line's default values.
                    case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                        for (int j = 0; j < 16; j++)
                        {
                            addLine.Values[j] = mLineFlags.Values[j];
                            addLine.TimerValues[j] = mLineFlags.TimerValues[j];
                        }
                        break;
                    case ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH:
                    case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                        addLine.Values[0] = mLineSirene.Values[0];
                        break;
                }

                // A line with the silence flag is dropped when any of its values fails the silence
                // check; the other lines are still added, and one error message follows the loop.
                if (addLine.Flags.CheckBit((int)ControlFlagValueV3.FLAG_SILENCE) && addLine.Values.Exists(v => !addLine.CheckValueToShow((int)ControlFlagValueV3.FLAG_SILENCE, v)))
                {
                    error = true;
                }
                else
                {
                    // Add to list
                    ResultValues.Add(addLine);
                }
            }
            if (error)
            {
                MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_flag_invalid_x"), Singleton<PcConfig>.Instance.GetString("silence")),
                    Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The dialog returns true even when some lines were dropped.
            DialogResult = true;
            Close();
        }
    }
}
