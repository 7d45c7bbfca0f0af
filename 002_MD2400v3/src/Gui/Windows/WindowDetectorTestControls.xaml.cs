/*
 * A dialog that edits a copy of a DetectorTestControls object, made with
 * ObjectUtilities.CloneObject; the edited copy is exposed through Controls. Groups and types are
 * toggled through checkboxes in their list boxes, the pulse delay comes from a combo box, and
 * selecting a group rebuilds a panel of its lines in code, each with its own selection checkbox.
 * Every edit handler sets mDirty. Accept checks a token limit per enabled group before setting
 * mAccepted and closing. The Closing handler turns mAccepted into DialogResult = true, or asks
 * before discarding edits when mDirty is set.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Lógica de interacción para WindowDetectorTestControls.xaml
    /// </summary>
    public partial class WindowDetectorTestControls : WindowBase
    {
        /// <summary>
        /// Set only by btnAccept_Click after the token check passes; the Closing handler reads it
        /// to choose between returning DialogResult true and the discard prompt.
        /// </summary>
        private bool mAccepted;
        /// <summary>
        /// Set by every edit handler and never cleared; it only decides whether closing without
        /// accepting asks for confirmation.
        /// </summary>
        private bool mDirty;
        /// <summary>
        /// The copy that all handlers write to; the constructor argument itself is not written by
        /// this class.
        /// </summary>
        private DetectorTestControls mControls;
        /// <summary>
        /// Control flags of group GROUP that have an assigned Index; FillLines draws one dot per
        /// entry, in this order, on every line.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ControlFlagGui> mFlags;
        
        public DetectorTestControls Controls => mControls;

        public WindowDetectorTestControls(DetectorTestControls controls) : base(false, false, false)
        {
            InitializeComponent();
            mAccepted = false;
            mDirty = false;
            // Edits go to the clone, so closing without accepting leaves the constructor argument
            // as it was.
            mControls = ObjectUtilities.CloneObject(controls);

            mFlags = new System.Collections.ObjectModel.ObservableCollection<ControlFlagGui>();

            // Seven delay choices, 4 to 10 inclusive, shown next to the seconds label.
            for (int i = 4; i <= 10; i++)
                cbPulseValue.Items.Add(i);

            // The initial selection is made before the handler is attached, so it neither writes
            // Delay back nor marks the dialog dirty; a Delay outside 4..10 leaves no entry
            // selected.
            cbPulseValue.SelectedItem = mControls.Delay;
            cbPulseValue.SelectionChanged += cbPulseValue_SelectionChanged;
           
            // The list boxes show the clone's own collections, so Group_Checked and Type_Checked
            // change the clone directly through each checkbox's DataContext.
            lbGroups.ItemsSource = mControls.Groups;
            lbTypes.ItemsSource = mControls.Types;

            ucFlags.ItemsSource = mFlags;

            // Flags whose Index is -1 are left out, so every dot drawn later has a bit position to
            // test.
            List<ControlFlag> flags = Singleton<PcConfig>.Instance.ControlFlags.FindAll(cf => cf.Group == ControlFlagGroup.GROUP && cf.Index != -1);
            foreach (ControlFlag flag in flags)
                mFlags.Add(new ControlFlagGui(flag));

            // Both Accept and Cancel end in Close, so this handler is the single place where the
            // result is decided.
            Closing += WindowControlDetectorType_Closing;
        }

        /// <summary>
        /// Accepting closes without a prompt; any other close (Cancel, window close button) asks
        /// only when something was edited.
        /// </summary>
        private void WindowControlDetectorType_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mAccepted)
                DialogResult = true;
            else
            {
                // Si canceláramos cambios, los descartamos

                if (mDirty && System.Windows.MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_close_detectortest_control_cancel"),
                    Singleton<PcConfig>.Instance.GetString("warning"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
                {
                    // Cancelling the close keeps the window open with the edits intact.
                    e.Cancel = true;
                    return;
                }
            }
        }

        #region Traducción
        /// <summary>
        /// Re-reads every caption and tooltip from the PcConfig string table by key.
        /// </summary>
        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("detectortest_control");
            lblGroup.Content = Singleton<PcConfig>.Instance.GetString("control_accept_group");
            lblType.Content = Singleton<PcConfig>.Instance.GetString("control_accept_type");
            lblPulse.Content = Singleton<PcConfig>.Instance.GetString("pulse");
            lblSeconds.Content = Singleton<PcConfig>.Instance.GetString("seconds");
            lblControl.Content = Singleton<PcConfig>.Instance.GetString("detectortest_control");
            ttPulseValue.Content = Singleton<PcConfig>.Instance.GetString("detectortest_pulse_tt");
            btnAccept.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
            ttAccept.Content = Singleton<PcConfig>.Instance.GetString("ok_control_detectortest_tt");
            ttCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel_control_detectortest_tt");
        }
        #endregion
       
        #region Fill Lines/Relays
        /// <summary>
        /// Rebuilds the line panel for one group: each line becomes a rounded light-gray box
        /// holding a selection checkbox, one dot per flag, the module name and, for some module
        /// kinds, a relay or sounder view.
        /// </summary>
        private void FillLines(DetectorTestControlsGroup group)
        {
            // Cleared first so switching groups replaces the previous group's lines instead of
            // adding to them.
            pnlLines.Children.Clear();

            // Identificamos los módulos seleccionados
            foreach (ControlLine line in group.Lines)
            {
                System.Windows.Controls.StackPanel sp = new System.Windows.Controls.StackPanel();
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;

                System.Windows.Controls.Border b = new System.Windows.Controls.Border();
                b.CornerRadius = new System.Windows.CornerRadius(5);
                b.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xF0, 0xF0, 0xF0));
                b.Margin = new System.Windows.Thickness(1);
                b.Child = sp;

                System.Windows.Controls.CheckBox cb = new System.Windows.Controls.CheckBox();
                cb.IsChecked = line.Selected;
                // The Tag carries the line so the shared handler knows which ControlLine the
                // checkbox belongs to.
                cb.Tag = line;
                // Checked and Unchecked go to the same handler, which copies the current IsChecked
                // state.
                cb.Checked += CbSelected_Checked;
                cb.Unchecked += CbSelected_Checked;
                cb.Margin = new System.Windows.Thickness(5);
                cb.Style = FindResource("CheckBoxStyle") as System.Windows.Style;
                cb.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                sp.Children.Add(cb);

                #region Banderas/Flags
                // Debemos mostrar los flags del tipo de control de la línea
                foreach (var flag in mFlags)
                {
                    System.Windows.Controls.Border bflag = new System.Windows.Controls.Border();
                    bflag.Width = 15;
                    bflag.Height = 15;
                    bflag.Margin = new System.Windows.Thickness(1.5);
                    bflag.CornerRadius = new System.Windows.CornerRadius(20);
                    bflag.BorderThickness = new System.Windows.Thickness(1);
                    bflag.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
                    // The dot is black when Utils.CheckBit reports the flag's Index bit as set in
                    // line.Flags, white otherwise.
                    bflag.Background = new System.Windows.Media.SolidColorBrush(Utils.CheckBit(line.Flags, flag.Index) ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White);

                    sp.Children.Add(bflag);
                }
                #endregion

                #region Texto de módulo y zona
                System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
                tb.Margin = new System.Windows.Thickness(10, 0, 10, 0);
                tb.TextAlignment = System.Windows.TextAlignment.Center;
                // The label text comes from the parameter set, built from the line's central,
                // module, zone and address.
                tb.Text = Singleton<PcConfig>.Instance.Parameters.GetModuleName(line.Central, line.Module, line.Zone, line.Address, true);

                sp.Children.Add(tb);
                #endregion

                #region Valores de los relés
                System.Windows.Controls.StackPanel spRelays = new System.Windows.Controls.StackPanel();
                spRelays.Orientation = System.Windows.Controls.Orientation.Horizontal;

                // Only 16-relay modules, Intern1 and EVACUATION lines add anything here; for any
                // other module spRelays stays empty but is still added to the row.
                switch (line.Module)
                {
                    // Los valores cambiantes solo en los relés
                    case ControlModuleV3.CONTROL_MODULE_RELAIS_16:

                        // i is 1-based for the displayed relay number and indexes Values and
                        // TimerValues as i - 1, so TimerValues must be at least as long as Values
                        // for timer entries.
                        for (int i = 1; i <= line.Values.Count; i++)
                        {
                            // Identificamos el valor del relé
                            bool ok = false;

                            System.Windows.Controls.StackPanel spRelay = new System.Windows.Controls.StackPanel();
                            spRelay.Orientation = System.Windows.Controls.Orientation.Horizontal;

                            System.Windows.Controls.TextBlock tbRelayValue = new System.Windows.Controls.TextBlock();
                            tbRelayValue.Text = i.ToString();
                            tbRelayValue.Width = 20;
                            tbRelayValue.Height = 20;
                            tbRelayValue.TextAlignment = System.Windows.TextAlignment.Center;

                            // Texto alternativo
                            System.Windows.Controls.TextBlock tbRelayText = new System.Windows.Controls.TextBlock();
                            tbRelayText.Text = string.Empty;
                            tbRelayText.Width = 20;
                            tbRelayText.Height = 20;
                            
                            System.Windows.Controls.Image imgRelay = new System.Windows.Controls.Image();
                            imgRelay.Margin = new System.Windows.Thickness(1);
                            System.Windows.Media.RenderOptions.SetBitmapScalingMode(imgRelay, System.Windows.Media.BitmapScalingMode.NearestNeighbor);

                            System.Windows.Controls.Border bRelay = new System.Windows.Controls.Border();
                            bRelay.CornerRadius = new System.Windows.CornerRadius(3);
                            bRelay.BorderThickness = new System.Windows.Thickness(1);
                            bRelay.Margin = new System.Windows.Thickness(2);
                            // Relay 16 of the module at address 1 gets the fail-safe brush; every
                            // other relay gets the standard light green.
                            bRelay.Background =(line.Address == 1 && i == 16)? Constants.RelayFailSafeBrush : Constants.StandardLightGreenBrush;
                            bRelay.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                            bRelay.Width = 60;
                            bRelay.Height = 20;

                            spRelay.Children.Add(tbRelayValue);
                            spRelay.Children.Add(imgRelay);
                            spRelay.Children.Add(tbRelayText);

                            bRelay.Child = spRelay;

                            // The value picks the icon; timer values also fill the text next to
                            // it.
                            ControlRelayValueV3 val = line.Values[i - 1];
                            switch (val)
                            {
                                case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("relay_off.ico");
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("relay_on.ico");
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_PULSE:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("pulse.ico");
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_OFF:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                                    // Minute timers divide the stored value by 60, so a value of
                                    // 120 shows as "2m".
                                    tbRelayText.Text = string.Format("{0}m", line.TimerValues[i - 1] / 60);
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_OFF:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_off.ico");
                                    // Second timers show the stored value unchanged, e.g. 30 shows
                                    // as "30s".
                                    tbRelayText.Text = string.Format("{0}s", line.TimerValues[i - 1] );
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_TIMER_MIN_ON:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                                    tbRelayText.Text = string.Format("{0}m", line.TimerValues[i - 1] / 60);
                                    ok = true;
                                    break;

                                case ControlRelayValueV3.CONTROL_RELAY_TIMER_SEC_ON:
                                    imgRelay.Source = Singleton<PcConfig>.Instance.GetIcon("timer_on.ico");
                                    tbRelayText.Text = string.Format("{0}s", line.TimerValues[i - 1]);
                                    ok = true;
                                    break;
                            }

                            // Relays whose value matches none of the cases are not shown, so the
                            // displayed numbers can have gaps, e.g. 1, 2, 5.
                            if (ok)
                                spRelays.Children.Add(bRelay);
                        }
                        break;

                    // Las sirenas y el indicador de evacuación
                    case ControlModuleV3.Intern1:
                    // These modules show one sounder indicator taken from Values[0], so their
                    // Values list must not be empty.
                    case ControlModuleV3.EVACUATION:
                        // Las sirenas son un caso aparte
                        System.Windows.Controls.Image imgSounder = new System.Windows.Controls.Image();
                        imgSounder.Width = 15;
                        imgSounder.Height = 15;
                        imgSounder.Margin = new System.Windows.Thickness(2);
                        System.Windows.Media.RenderOptions.SetBitmapScalingMode(imgSounder, System.Windows.Media.BitmapScalingMode.NearestNeighbor);

                        System.Windows.Controls.TextBlock tbSounder = new System.Windows.Controls.TextBlock();
                        tbSounder.Text = string.Empty;
                        tbSounder.Height = 20;

                        // Identificamos cuál quisimos activar el pasado show
                        switch (line.Values[0])
                        {
                            // The off/continuous value means continuous sound for a sounder, shown
                            // with the sounder-on icon.
                            case ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU:
                                imgSounder.Source = Singleton<PcConfig>.Instance.GetIcon("sounder_on.ico");
                                tbSounder.Text = Singleton<PcConfig>.Instance.GetString("continuous");
                                break;

                            // The on/pulse value means pulsed sound; any other value leaves the
                            // icon and text empty.
                            case ControlRelayValueV3.CONTROL_RELAY_ON_SIRENE_PULSE:
                                imgSounder.Source = Singleton<PcConfig>.Instance.GetIcon("sounder_pulse.ico");
                                tbSounder.Text = Singleton<PcConfig>.Instance.GetString("pulse");
                                break;
                        }

                        spRelays.Children.Add(imgSounder);
                        spRelays.Children.Add(tbSounder);

                        break;
                }
                #endregion

                sp.Children.Add(spRelays);

                pnlLines.Children.Add(b);
            }
        }

        /// <summary>
        /// SelectedItem can be null when the selection is cleared; the panel then keeps the lines
        /// it last showed.
        /// </summary>
        private void lbGroups_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (lbGroups.SelectedItem != null)
                FillLines(lbGroups.SelectedItem as DetectorTestControlsGroup);
        }
        #endregion

        #region Gestión de Cambios (Cambio de Check)
        /// <summary>
        /// Any change marks the dialog dirty; the edited values themselves are already stored on
        /// the objects.
        /// </summary>
        private void SelectChanged()
        {
            // Con un flag de cambio vale
            mDirty = true;
        }

        private void SelectFlag(ControlFlagGui flag, bool select)
        {
            flag.Selected = select;
        }

        /// <summary>
        /// A null IsChecked counts as not selected.
        /// </summary>
        private void CbSelected_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
            ControlLine line = cb.Tag as ControlLine;
            line.Selected = cb.IsChecked.GetValueOrDefault();
            SelectChanged();
        }

        private void cbPulseValue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The items are boxed ints from the constructor loop, so the cast cannot fail; Delay
            // is written into the clone at once.
            mControls.Delay = (int)cbPulseValue.SelectedItem;
            mDirty = true;
        }

        private void Group_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
            // The checkbox's DataContext is the bound group item, so this changes the clone's
            // group.
            DetectorTestControlsGroup group = cb.DataContext as DetectorTestControlsGroup;
            group.Enable = cb.IsChecked.GetValueOrDefault();
            mDirty = true;
        }

        private void Type_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
            // Same pattern as Group_Checked, applied to the clone's types.
            DetectorTestControlType type = cb.DataContext as DetectorTestControlType;
            type.Enable = cb.IsChecked.GetValueOrDefault();
            mDirty = true;
        }
        #endregion

        /// <summary>
        /// Validates before closing; on failure the window stays open and nothing is marked
        /// accepted.
        /// </summary>
        private void btnAccept_Click(object sender, System.Windows.RoutedEventArgs e)
        {   
            // Ningún grupo activo puede superar el máximo de tokens
            if (mControls.Groups.Exists(g => g.Enable && g.Lines.FindAll(li => li.Selected).Sum(l => l.TokenCount(Singleton<PcConfig>.Instance.Parameters.Token.CentralNumber)) > 25))
            {
                System.Windows.MessageBox.Show(Singleton<PcConfig>.Instance.GetString("error_token_control"),
                    Singleton<PcConfig>.Instance.GetString("error"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            // Set before Close so the Closing handler returns DialogResult true without prompting.
            mAccepted = true;
            Close();
        }

        /// <summary>
        /// Closes through the Closing handler, which asks before discarding only if something was
        /// edited.
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Aquí cancelamos
            Close();
        }
    }
}
