/*
 * Lets the user pick one of four technician modes for the selected central and apply it over the
 * serial link. The panel's current mode is preselected. Apply sends the new mode and a central-ID
 * request, then closes the window.
 */
using MisaVia;
using MisaVia.Protocol;
using MD2400v3.Data.Gui;
using System.Collections.Generic;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Logica di interazione per WindowTechnicianMode.xaml
    /// </summary>
    public partial class WindowTechnicianMode : WindowBase
    {
        public WindowTechnicianMode()
            : base(false, false, false)
        {
            InitializeComponent();

            List<NameValue<TechnicianModeV3>> elements = new List<NameValue<TechnicianModeV3>>();

            elements.Add(new NameValue<TechnicianModeV3>(TechnicianModeV3.TECHNICIAN_MODE_OFF, "out", true, true));
            elements.Add(new NameValue<TechnicianModeV3>(TechnicianModeV3.TECHNICIAN_MODE_LOCAL, "local", true, true));
            elements.Add(new NameValue<TechnicianModeV3>(TechnicianModeV3.TECHNICIAN_MODE_SPRINKLER, "sprinkler", true, true));
            elements.Add(new NameValue<TechnicianModeV3>(TechnicianModeV3.TECHNICIAN_MODE_TOKEN, "global", true, true));

            cbTechnician.DisplayMemberPath = "Name";
            cbTechnician.ItemsSource = elements;
            // Preselects the panel's current mode. If it matches none of the four entries, nothing
            // is selected and Apply sends nothing until an entry is chosen.
            cbTechnician.SelectedItem = elements.Find(tm => tm.Value == Singleton<PcConfig>.Instance.TechnicianMode);
        }

        protected override void CentralConnected(object sender, bool e)
        {
            // Apply can only be used while a central is connected.
            btnApply.IsEnabled = e;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("technician_mode");

            lblTechnician.Content = Singleton<PcConfig>.Instance.GetString("technician_mode");

            btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            NameValue<TechnicianModeV3> selected = cbTechnician.SelectedItem as NameValue<TechnicianModeV3>;
            // Nothing is sent when no entry is selected.
            if (selected == null)
                return;
            // The mode change and the ID request are sent back to back, without waiting for a
            // reply.
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.SetTechnicianMode(Singleton<PcConfig>.Instance.CentralSelected, selected.Value));
            Singleton<PcConfig>.Instance.Serial.Send(PcConfigV3.AskCentralId(Singleton<PcConfig>.Instance.CentralSelected, 0x03, 0x03));

            // Closes right after sending, so replies to these requests are not handled by this
            // window.
            Close();
        }
    }
}
