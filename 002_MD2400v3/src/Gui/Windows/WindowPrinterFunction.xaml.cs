/*
 * Lets the user switch the selected central's printer function on or off. The combo box starts on
 * the entry that matches PcConfig's current PrinterFunction, and Apply sends the chosen value.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using System.Collections.Generic;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    public partial class WindowPrinterFunction : WindowBase
    {
        #region Constructors

        public WindowPrinterFunction()
            : base(false, false, false)
        {
            InitializeComponent();
            //
            List<NameValue<bool>> lstItems = new List<NameValue<bool>>
            {
                new NameValue<bool>(true, "on", true, true),
                new NameValue<bool>(false, "off", true, true)
            };
            cbPrinterFunction.DisplayMemberPath = "Name";
            cbPrinterFunction.ItemsSource = lstItems;
            // Selects the entry whose Value equals the stored PrinterFunction; if none matches,
            // SelectedItem stays null.
            cbPrinterFunction.SelectedItem = lstItems.Find(tm => tm.Value == Singleton<PcConfig>.Instance.PrinterFunction);
        }

        #endregion Constructors

        #region Protected Methods

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("printer_function");
            lblPrinterFunction.Content = Singleton<PcConfig>.Instance.GetString("printer_function");
            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
        }

        #endregion Protected Methods

        #region Private Methods

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Sends the new setting, asks the central for its id, and closes at once without
            // waiting for either reply. With no entry selected, the cast gives null and reading
            // Value throws.
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.SetPrinterFunction(Singleton<PcConfig>.Instance.CentralSelected, (cbPrinterFunction.SelectedItem as NameValue<bool>).Value));
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskCentralId(Singleton<PcConfig>.Instance.CentralSelected, (byte)3, (byte)3));
            Close();
        }
        #endregion Private Methods
    }
}
