/*
 * Edits a copy of a cloud parameter set on a general page and writes it back to the cloud
 * configuration only if the user accepts. The page reports validity through CheckValid, which
 * enables or disables the OK button. Closing without accepting asks for confirmation and can be
 * cancelled.
 */
using System.Windows;
using MisaVia;
using MD2400v3.Data.Gui;
using MD2400v3.Utilities;
using System.ComponentModel;
using MD2400v3.ProgramCloud.Data.Parameters;
using MD2400v3.ProgramCloud.Gui.Pages;

namespace MD2400v3.ProgramCloud.Gui.Windows
{
    /// <summary>
    /// Interaktionslogik für WindowCloudParameters.xaml
    /// Interaction logic for WindowCloudParameters.xaml
    /// </summary>
    public partial class WindowCloudParameters : WindowBaseCloud
    {
        /// <summary>
        /// Set only by the OK button; the Closing handler reads it to choose between committing and
        /// asking to discard.
        /// </summary>
        private bool mAccepted;
        private ParametersCloud mParameter;

        public WindowCloudParameters(ParametersCloud parameter)
        {
            InitializeComponent();
            mAccepted = false;
            // The page edits this clone, so cancelling leaves the caller's set unchanged.
            mParameter = ObjectUtilities.CloneObject(parameter);
            var pageGeneral = new PageCloudGeneral(mParameter);
            pageGeneral.CheckValid += General_CheckValid;
            borderContent.Child = pageGeneral;

            Closing += WindowCloudParameters_Closing;
        }

        protected override void LanguageChanged(object sender)
        {
            Title = "LTConnect";
            btnAccept.Content = Singleton<PcConfig>.Instance.GetString("ok");
            btnCancel.Content = Singleton<PcConfig>.Instance.GetString("cancel");
        }

        /// <summary>
        /// An invalid page disables OK, so an invalid set cannot be committed.
        /// </summary>
        private void General_CheckValid(object sender, bool e)
        {
            btnAccept.IsEnabled = e;
        }

        private void WindowCloudParameters_Closing(object sender, CancelEventArgs e)
        {
            // Any close without OK, including the window's close button, asks first; answering No
            // cancels the close and keeps the edits.
            if (!mAccepted)
            {
                var result = MessageBox.Show(Singleton<PcConfig>.Instance.GetString("warning_close_parameters_cancel"),
                            Singleton<PcConfig>.Instance.GetString("warning"), MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Replaces the active set with the edited copy and clears its file name, so the
                // next Save goes through Save As.
                Singleton<CloudConfig>.Instance.SetParameters(mParameter, false, "");
            }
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
