using System.Windows.Controls;

namespace MD2400v3.Data.Gui
{
    /// <summary>
    /// specific structure of a select panel
    /// </summary>
    public class SelectPanel
    {
        /// <summary>
        /// The control label
        /// </summary>
        public Label Label { get; private set; }
        /// <summary>
        /// The control border
        /// </summary>
        public Border Border { get; private set; }
        /// <summary>
        /// The control itself, mainly single or double panel
        /// </summary>
        public UserControl Control { get; private set; }

        /// <summary>
        /// The three controls are set together and stay the same after this.
        /// </summary>
        public SelectPanel(Label lbl, Border border, UserControl control)
        {
            Label = lbl;
            Border = border;
            Control = control;
        }
    }
}
