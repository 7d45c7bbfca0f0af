/*
 * Lists the Group 16, 17 and 22 periphery entries from the shared Parameters and shows an editor
 * page for the selected one in the detail pane. The selection comes either from the user or from
 * LoadPeripheryExtern, which maps an outside periphery object to the matching entry in
 * General.Periphery.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Linq;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Platzhalter-Klasse für Benutzeroberflächen-Element
    /// </summary>
    public partial class PageParameterPeriphery : UserControlBase
    {
        /// <summary>
        /// Bezug auf die in MD2400v3 bearbeiteten Blob-Parameter
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// Konstruktor PageParameterPeriphery
        /// </summary>
        /// <param name="parameters"></param>
        public PageParameterPeriphery(Parameters parameters)
        {
            InitializeComponent();
            mParameter = parameters;
            // FindAll returns a new list that holds the same Periphery objects in their stored
            // order.
            lbPeriphery.ItemsSource = mParameter.General.Periphery.FindAll(p => (p.Group == 17 || p.Group == 16 || p.Group == 22));
            // Called with null event args so that the detail pane starts cleared when nothing is
            // selected.
            lbPeriphery_SelectionChanged(this, null);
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
        /// Externe Auswahl im Modbus-Editor wählt ein Peripieriegerät aus
        /// </summary>
        public void LoadPeripheryExtern(Periphery periphery)
        {
            // A null argument clears the selection. Otherwise the entry is matched by Address and
            // Group rather than by reference, and the current selection is kept when nothing
            // matches.
            if (periphery != null)
            {
                Periphery selectedPeriphery = mParameter.General.Periphery.FirstOrDefault(p => p.Address == periphery.Address && p.Group == periphery.Group);
                if (selectedPeriphery != null)
                    lbPeriphery.SelectedItem = selectedPeriphery;
            }
            else
                lbPeriphery.SelectedItem = null;
        }

        /// <summary>
        /// Peripheriegerät ausgewählt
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
                switch (periphery.Group)
                {
                    case 16:
                        // Groups 16 and 17 open the same panel page and differ only in the boolean
                        // third argument; Group 22 opens the ESPA page.
                        control = new PageParameterPeripheryPanel(mParameter, periphery as Data.Parameters.Panel, true);
                        break;
                    case 17:
                        control = new PageParameterPeripheryPanel(mParameter, periphery as Data.Parameters.Panel, false);
                        break;
                    case 22:
                        control = new PageParameterPeripheryEspa(mParameter, periphery as ESPA);
                        break;
                }
                if (control != null)
                    pnlDetail.Children.Add(control);
            }
        }
    }
}
