/*
 * Shows a list of output periphery and a detail pane for the selected entry. The list holds the
 * Group 20 entries of the general periphery followed by all zones. Picking an entry clears the
 * pane and inserts an editor page chosen by the entry's Group, passing it the shared Parameters
 * and the selected item.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Platzhalter-Klasse für Benutzeroberflächen-Element
    /// </summary>
    public partial class PageParameterOutput : UserControlBase
    {
        /// <summary>
        /// Bezug auf die in MD2400v3 bearbeiteten Blob-Parameter
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// Konstruktor PageParameterOutput
        /// </summary>
        /// <param name="parameters"></param>
        public PageParameterOutput(Parameters parameters)
        {
            InitializeComponent();
            mParameter = parameters;
            // Needs mParameter set first, because filling reads General.Periphery and Zones from
            // it.
            FillPeriphery();
        }

        /// <summary>
        /// Sprache wurde geändert
        /// </summary>
        /// <param name="sender"></param>
        protected override void LanguageChanged(object sender)
        {
            lblSelection.Content = Singleton<PcConfig>.Instance.GetString("selection");
        }

        /// <summary>
        /// Ein- und Ausgänge in der ListBox eintragen
        /// </summary>
        public void FillPeriphery()
        {
            List<Periphery> periphery = new List<Periphery>();
            periphery.AddRange(mParameter.General.Periphery.FindAll(p => p.Group == 20));
            // Group 20 entries come first, then the zones in their stored order, and the ListBox
            // is bound to this new list.
            periphery.AddRange(mParameter.Zones);
            lbPeriphery.ItemsSource = periphery;
            // Called with null event args to rebuild the detail pane for the new item source,
            // which leaves it empty when nothing is selected.
            lbPeriphery_SelectionChanged(this, null);
        }

        /// <summary>
        /// Ein- oder Ausgang ausgewählt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbPeriphery_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            pnlDetail.Children.Clear();
            if (lbPeriphery.SelectedItem != null)
            {
                Periphery periphery = lbPeriphery.SelectedItem as Periphery;
                UserControlBase control = null;
                // Only Group 7 and Group 20 get a page; any other Group leaves control null and
                // the pane empty.
                switch (periphery.Group)
                {
                    case 7:
                        control = new PageParameterOutputZone(mParameter, periphery as Zone);
                        break;
                    case 20:
                        control = new PageParameterOutputRelay(mParameter, periphery as Relay);
                        break;
                }
                if (control != null)
                    pnlDetail.Children.Add(control);
            }
        }
    }
}
