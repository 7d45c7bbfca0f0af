using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Platzhalter-Klasse für Benutzeroberflächen-Element
    /// </summary>
    public partial class PageParameterOutputRelay : UserControlBase
    {
        /// <summary>
        /// Bezug auf die in MD2400v3 bearbeiteten Blob-Parameter
        /// </summary>
        private Parameters mParameter;

        /// <summary>
        /// Bezug auf das Relais
        /// </summary>
        private Relay mRelay;

        /// <summary>
        /// Konstruktor PageParameterOutputRelay
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="relay"></param>
        public PageParameterOutputRelay(Parameters parameter, Relay relay)
        {
            InitializeComponent();
            mParameter = parameter;
            mRelay = relay;
            // One value control per relay index, numbered 1 to 16 inclusive.
            for (int i = 1; i <= 16; i++)
                pnlRelay.Children.Add(new UserControlRelayValue(i, mParameter, mRelay));
        }

        /// <summary>
        /// Sprache wurde geändert
        /// </summary>
        /// <param name="sender"></param>
        protected override void LanguageChanged(object sender)
        {
            // The heading text is set again whenever the language changes.
            lblProperties.Content = Singleton<PcConfig>.Instance.GetString("properties");

        }
    }
}
