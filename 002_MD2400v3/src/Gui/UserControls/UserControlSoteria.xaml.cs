/*
 * Shows a list of Soteria detector entries and keeps its labels in the current language. Assigning
 * Values binds the given collection to the list box. LanguageChanged, an override from the base
 * control, reloads every label text from the PcConfig singleton's string lookup.
 */
using MisaVia;
using MD2400v3.Data.Gui;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace MD2400v3.Gui.UserControls
{
    public partial class UserControlSoteria : UserControlBase
    {
        private ObservableCollection<DetectorSoteria> mValues;

        public ObservableCollection<DetectorSoteria> Values
        {
            get => this.mValues;
            set
            {
                // The list box is bound to the collection object itself, so later adds or removals
                // in the ObservableCollection show up without setting Values again.
                this.lbItems.ItemsSource = value;
                this.mValues = value;
            }
        }

        public UserControlSoteria()
        {
            InitializeComponent();
        }

        protected override void LanguageChanged(object sender)
        {
            this.lblFilter.Content = Singleton<PcConfig>.Instance.GetString("filter");
            this.lblDetectors.Content = Singleton<PcConfig>.Instance.GetString("detectors");
            this.lblNotRespond.Content = Singleton<PcConfig>.Instance.GetString("no_response");
            // Each drift label joins a looked-up word with a fixed percent range; for example
            // "low" yields the translated word followed by " (0%-69%)". The ranges themselves stay
            // untranslated.
            this.lblDriftOK.Content = string.Format("{0} (0%-69%)", Singleton<PcConfig>.Instance.GetString("low"));
            this.lblDriftDanger.Content = string.Format("{0} (70%-99%)", Singleton<PcConfig>.Instance.GetString("medium"));
            this.lblDrift.Content = string.Format("{0} (100%)", Singleton<PcConfig>.Instance.GetString("high"));
            this.ttAddFilter.Content = Singleton<PcConfig>.Instance.GetString("add_filter_tt");
        }

        private void btnAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
