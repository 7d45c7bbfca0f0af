/*
 * Modal editor for a set of parameters. It edits a clone inside a PageRenbeliaCyclic page, and the
 * page's CheckValid event turns the OK button on or off. Closing without OK asks the user to
 * confirm. Closing after OK stores the clone as the config's parameters.
 */
using MisaVia;
using MD2400v3.ProgramRenbelia.Data.Parameters;
using MD2400v3.ProgramRenbelia.Gui.Pages;
using MD2400v3.Utilities;
using System.Windows;

namespace MD2400v3.ProgramRenbelia.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowRenbeliaParameters.xaml
    /// </summary>
    public partial class WindowRenbeliaParameters : WindowBaseRenbelia
    {
        /// <summary>
        /// Set only by the OK button, and read in Closing to decide between saving and asking to
        /// confirm the discard.
        /// </summary>
        bool mAccepted;
        ParametersRenbelia mParameter;

        public WindowRenbeliaParameters(ParametersRenbelia parameter)
        {
            InitializeComponent();

            mAccepted = false;
            // Editing a clone leaves the caller's parameters unchanged when the user cancels.
            mParameter = parameter.CloneObject();

            PageRenbeliaCyclic cyclic = new PageRenbeliaCyclic(mParameter);
            // The page reports whether its values are valid, so OK can only be pressed while they
            // are.
            cyclic.CheckValid += Cyclic_CheckValid;
            borderContent.Child = cyclic;

            Closing += WindowRenbeliaParameters_Closing;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = Singleton<PcConfig>.Instance.GetString("renbelia");
            btnAccept.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
        }

        private void Cyclic_CheckValid(object sender, bool e)
        {
            btnAccept.IsEnabled = e;
        }

        /// <summary>
        /// Runs for OK, for Cancel and for the title-bar close button. Answering anything but Yes
        /// cancels the close and keeps the edits open.
        /// </summary>
        private void WindowRenbeliaParameters_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!mAccepted)
            {
                if (MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_close_parameters_cancel"), Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    e.Cancel = true;
            }
            else
                Singleton<RenbeliaConfig>.Instance.SetParameters(mParameter);
        }

        private void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            mAccepted = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
