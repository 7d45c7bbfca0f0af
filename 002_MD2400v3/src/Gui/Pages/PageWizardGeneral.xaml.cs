/*
 * Hosts a PageParameterOptions control, built from the given parameters, inside pnlContent. Its
 * CheckValid results are forwarded to the page's SetValidation. LoadControl asks the options
 * control to CheckReload.
 */
using MD2400v3.Data.Parameters;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageWizardGeneral.xaml
    /// </summary>
    public partial class PageWizardGeneral : PageWizard
    {
        private PageParameterOptions mOptions;

        public PageWizardGeneral(Parameters parameters) : base()
        {
            this.InitializeComponent();
            this.mOptions = new PageParameterOptions(parameters);

            // Subscribed before the control is added, so its validity reports reach the wizard
            // page from the start.
            this.mOptions.CheckValid += this.MOptions_CheckValid;

            this.pnlContent.Children.Add(this.mOptions);
        }

        private void MOptions_CheckValid(object sender, bool e)
        {
            this.SetValidation(this.mOptions, e);
        }

        public override void LoadControl()
        {
            this.mOptions.CheckReload();
        }
    }
}
