/*
 * Shows the periphery entries from the parameters' general section that match a caller-supplied
 * predicate and lets the user pick several. Result starts empty and is filled only on Apply, which
 * also sets DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MD2400v3.Data;
using MD2400v3.Data.Parameters;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Windows
{
    #region windowaddperiphery
    /// <summary>
    /// Interaktionslogik für WindowAddPeriphery.xaml
    /// </summary>
    public partial class WindowAddPeriphery : WindowBase
    {
        /// <summary>
        /// Stays empty if the window is closed without Apply.
        /// </summary>
        public List<Periphery> Result { get; private set; }

        #region constructor
        /// <summary>
        /// Initialisiert eine Instanz der WindowAddPeriphery-Klasse.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="predicate"></param>
        public WindowAddPeriphery(Parameters parameters, Predicate<Periphery> predicate) : base(false, false, false)
        {
            InitializeComponent();

            this.Result = new List<Periphery>();
            // FindAll builds a new list of the matching entries, so the list box shows only those
            // entries.
            List<Periphery> ps = parameters.General.Periphery.FindAll(predicate);
            this.lbPeriphery.ItemsSource = ps;
        }
        #endregion
        #region language

        /// <summary>
        /// Wird beim Aktualisieren von Text aufgerufen.
        /// </summary>
        /// <param name="sender"></param>
        protected override void LanguageChanged(object sender)
        {
            base.Title = MisaVia.Singleton<PcConfig>.Instance.GetString("periphery");
            this.btnApply.Content = MisaVia.Singleton<PcConfig>.Instance.GetString("apply");
        }
        #endregion
        #region button
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Copies the currently selected list box items into Result.
            Result.AddRange(this.lbPeriphery.SelectedItems.Cast<Periphery>().ToList());
            // Setting DialogResult closes a window opened with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }
        #endregion
    }
    #endregion
}
