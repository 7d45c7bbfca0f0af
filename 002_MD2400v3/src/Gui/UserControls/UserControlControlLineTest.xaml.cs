/*
 * Displays one control line in the test screen and lets the user mark relays to drive. Setup waits
 * for Loaded because the DriverLineTestData comes from DataContext. It then hooks UpdateRelay as
 * the data's detail callback and builds either one relay cell per configured relay or a single
 * mode label. Each relay cell adds its border to mRelayValues and calls SetRelay, which reads the
 * relay number from the border's Tag and colours the border from the data's active state.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data;
using MD2400v3.Data.Gui;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Logique d'interaction pour UserControlControlLineTest.xaml
    /// </summary>
    public partial class UserControlControlLineTest : UserControl
    {
        /// <summary>
        /// Filled by the relay cells themselves; UpdateRelay walks it to repaint every border.
        /// </summary>
        private List<Border> mRelayValues;

        public DriverLineTestData Data { get; private set; }

        public UserControlControlLineTest()
        {
            InitializeComponent();
            mRelayValues = new List<Border>();

            this.Loaded += UserControlControlLineTest_Loaded;
        }

        public void UpdateRelay()
        {
            foreach (var item in mRelayValues)
                SetRelay(item, false);
        }

        private void SetRelay(Border border, bool change)
        {
            int relay = (int)border.Tag;
            if (change)
            {
                // Toggles the relay, so an active relay becomes inactive and the other way round,
                // before the repaint below.
                this.Data.SetRelayActive(relay, !this.Data.CheckRelayActive(relay));
            }

            border.Background = new SolidColorBrush(this.Data.CheckRelayActive(relay) ? Colors.Tomato : Colors.LightGray);
        }

        private void UserControlControlLineTest_Loaded(object sender, RoutedEventArgs e)
        {
            Data = DataContext as DriverLineTestData;
            Data.CallBackDetail = UpdateRelay;
            // The token icon shows when this line's central differs from the token's central
            // number.
            imgToken.Visibility = Data.Line.Central != Data.Parameters.Token.CentralNumber
                ? Visibility.Visible
                : Visibility.Collapsed;

            switch (Data.Line.Module)
            {
                case ControlModuleV3.CONTROL_MODULE_RELAIS_16:
                    for (int i = 1; i <= 16; i++)
                    {
                        // Relays whose value is not set get no cell, so mRelayValues holds only
                        // configured relays.
                        if (Data.Line.Values[i - 1] != ControlRelayValueV3.CONTROL_RELAY_NOT_SET)
                            pnlValues.Children.Add(new UserControlControlLineRelayTest(Data, i, SetRelay, mRelayValues));
                    }
                    break;
                case ControlModuleV3.Aux:
                case ControlModuleV3.CONTROL_MODULE_IO:
                    pnlValues.Children.Add(new TextBlock()
                    {
                        Text = Singleton<PcConfig>.Instance.GetString(
                            this.Data.Line.Values[0] == ControlRelayValueV3.CONTROL_RELAY_OFF_SIRENE_CONTINU ? "continuous"
                                : "pulse"),
                        TextAlignment = TextAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center
                    });
                    break;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Data stays null until Loaded runs, so a check event before that is ignored.
            if (Data != null)
                Data.Selected = cbSelected.IsChecked.GetValueOrDefault();
        }

        private void TextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Flipping ExecuteLine is followed by a repaint so each border shows what
            // CheckRelayActive reports afterwards.
            this.Data.ExecuteLine = !this.Data.ExecuteLine;
            this.UpdateRelay();
        }
    }
}
