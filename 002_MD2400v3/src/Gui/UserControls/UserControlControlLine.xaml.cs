/*
 * Shows one control line of the parameter set as a row: its module name, a flag checkbox list and
 * a panel of per-output cells chosen by module type. Data comes from the DataContext only in the
 * Loaded handler, so Data stays null until the control is loaded. Checkbox edits write bits
 * straight into ControlLine.Flags and mark the parameters dirty. Choosing a module from the
 * context menu calls back into UpdateModule, which rewrites the line and rebuilds the name and the
 * value panel. Up/down buttons do not reorder anything here; they raise MoveLine with the line's
 * index for the owner to handle.
 */
using MisaVia;
using static MisaVia.Delegates;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.ContextMenus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    public partial class UserControlControlLine : UserControl
    {
        #region Public Properties
        public DriverLineData Data { get; private set; }
        #endregion

        #region Contructors
        public UserControlControlLine()
        {
            InitializeComponent();
            Loaded += UserControlDriverLine_Loaded;
        }
        #endregion

        #region Events
        /// <summary>
        /// Starts with an empty handler so raising it never needs a null check; the arguments are
        /// sender, the line's index and true for down / false for up.
        /// </summary>
        public event VoidGeneric<int, bool> MoveLine = (a, b, c) => { };
        #endregion

        #region Control Events
        private void UserControlDriverLine_Loaded(object sender, RoutedEventArgs e)
        {
            Data = DataContext as DriverLineData;
            // Where is lazy, so the Visible filter is applied each time the list enumerates the
            // flags, not once here.
            lbFlags.ItemsSource = Data.Flags.Where(flag => flag.Visible == true);

            SetModuleName();
            // The menu gets UpdateModule as its callback, which is how a module choice flows back
            // into this line.
            tbModule.ContextMenu = new ContextMenuModule(Data.Parameters, UpdateModule);
            SetModuleValue();
        }

        private void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            ControlFlagGui flagGui = checkBox.DataContext as ControlFlagGui;

            // In read-only mode the else branch puts the checkbox back to the stored bit, so a
            // click has no lasting effect.
            if (!Data.ReadOnly)
            {
                bool check = checkBox.IsChecked.GetValueOrDefault();
                bool valid = true;

                // The change is rejected if any value in the line fails CheckValueToShow for this
                // flag index; this is computed even when the bit is not going to change.
                if (Data.ControlLine.Values.Exists(v => Data.ControlLine.CheckValueToShow(flagGui.Index, v) == false))
                {
                    valid = false;
                }

                // Only acts when the checkbox and the stored bit differ, so when the revert below
                // re-raises a change event the states already match and nothing more happens.
                if (Utils.CheckBit(Data.ControlLine.Flags, flagGui.Index) != check)
                {
                    if (valid)
                    {
                        Data.ControlLine.Flags = Utils.SetBit(Data.ControlLine.Flags, flagGui.Index, check);
                        Data.Parameters.Dirty = true;
                    }
                    else
                    {
                        // Restore the checkbox before showing the modal error so the row already
                        // shows the stored state.
                        checkBox.IsChecked = Utils.CheckBit(Data.ControlLine.Flags, flagGui.Index);
                        MessageBox.Show(string.Format(Singleton<PcConfig>.Instance.GetString("error_flag_invalid_x"), flagGui.Name), Singleton<PcConfig>.Instance.GetString("error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else
            {
                checkBox.IsChecked = Utils.CheckBit(Data.ControlLine.Flags, flagGui.Index);
            }
        }

        private void CheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            ControlFlagGui flagGui = checkBox.DataContext as ControlFlagGui;
            flagGui.Selected = true;
        }

        private void CheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            ControlFlagGui flagGui = checkBox.DataContext as ControlFlagGui;
            flagGui.Selected = false;
        }

        private void tbModule_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!Data.ReadOnly)
            {
                (sender as TextBlock).Foreground = Constants.StandardDarkGreenBrush;
            }
        }

        private void tbModule_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!Data.ReadOnly)
            {
                (sender as TextBlock).Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        private void tbModule_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!Data.ReadOnly)
            {
                // Lines listed as the first item of a special control line tuple keep their
                // module; the menu is not opened for them.
                if (!Data.Parameters.GetSpecialControlLines().Exists(sl => sl.Item1 == Data.ControlLine))
                {
                    (sender as TextBlock).ContextMenu.IsOpen = true;
                    // Marks the click handled so it is not routed on to parent elements.
                    e.Handled = true;
                }
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (!Data.ReadOnly)
            {
                // IndexOf returns -1 if the line is not in ControlLines; the owner receives that
                // value as is.
                MoveLine(this, Data.Parameters.ControlLines.IndexOf(Data.ControlLine), false);
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (!Data.ReadOnly)
            {
                MoveLine(this, Data.Parameters.ControlLines.IndexOf(Data.ControlLine), true);
            }
        }
        #endregion

        #region Private Methods
        private void SetModuleName()
        {
            tbModule.Text = Data.Parameters.GetModuleName(Data.ControlLine.Central, Data.ControlLine.Module, Data.ControlLine.Zone, Data.ControlLine.Address, true);
        }

        private void SetModuleValue()
        {
            // Cleared first so a module change never leaves the old cells; module types not listed
            // below leave the panel empty.
            pnlValues.Children.Clear();

            switch (Data.ControlLine.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_10:
                    // The number passed is the count of outputs drawn, e.g. 10 or 16 relays, 3 or
                    // 4 IO channels.
                    pnlValues.Children.Add(new UserControlControlLineRelayX(10, Data.Parameters, Data.ControlLine, Data.ReadOnly));
                    break;
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                    pnlValues.Children.Add(new UserControlControlLineRelayX(16, Data.Parameters, Data.ControlLine, Data.ReadOnly));
                    break;
                case ControlModuleV3.CONTROL_MODULE_TRIPLE_CHANNEL_IO:
                    pnlValues.Children.Add(new UserControlControlLineRelayXIO(3, Data.Parameters, Data.ControlLine, Data.ReadOnly));
                    break;
                case ControlModuleV3.CONTROL_MODULE_QUAD_CHANNEL_IO:
                    pnlValues.Children.Add(new UserControlControlLineRelayXIO(4, Data.Parameters, Data.ControlLine, Data.ReadOnly));
                    break;
                case ControlModuleV3.CONTROL_MODULE_SIRENE_FLASH:
                case ControlModuleV3.CONTROL_MODULE_SIRENE_GROUP:
                    pnlValues.Children.Add(new UserControlControlLineSirene(Data.Parameters, Data.ControlLine, Data.ReadOnly));
                    break;
            }
        }

        private void UpdateModule(ModuleGui module)
        {
            // Nothing is rewritten or redrawn if module, central, zone and address all match the
            // chosen entry.
            if (Data.ControlLine.Module != module.Module || Data.ControlLine.Central != module.Central || Data.ControlLine.Zone != module.Zone || Data.ControlLine.Address != module.Address)
            {
                // The old module is captured before overwriting because UpdateValues needs it to
                // adapt the values to the new module.
                ControlModuleV3 oldModule = Data.ControlLine.Module;
                int oldCentral = Data.ControlLine.Central;
                int oldZone = Data.ControlLine.Zone;
                int oldAddress = Data.ControlLine.Address;

                Data.ControlLine.Module = module.Module;
                Data.ControlLine.Central = module.Central;
                Data.ControlLine.Zone = module.Zone;
                Data.ControlLine.Address = module.Address;
                Data.ControlLine.UpdateValues(oldModule, false);

                // Name and cells are rebuilt from the updated line, name first, then the value
                // panel.
                SetModuleName();
                SetModuleValue();
            }
        }
        #endregion
    }
}
