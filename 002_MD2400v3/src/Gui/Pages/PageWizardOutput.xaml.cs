/*
 * Wizard step that wraps a PageParameterOutput editor built from the given parameters and reports
 * the editor's validity to the wizard through SetValidation.
 */
using MD2400v3.Data.Parameters;

namespace MD2400v3.Gui.Pages
{
    public partial class PageWizardOutput : PageWizard
    {
        private PageParameterOutput mOutput;

        public PageWizardOutput(Parameters parameters)
        {
            InitializeComponent();
            mOutput = new PageParameterOutput(parameters);
            mOutput.CheckValid += MOutput_CheckValid;
            pnlContent.Children.Add(mOutput);
        }

        private void MOutput_CheckValid(object sender, bool e)
        {
            SetValidation(mOutput, e);
        }

        public override void LoadControl()
        {
            // The periphery data is refilled on every LoadControl call, not once in the
            // constructor.
            mOutput.FillPeriphery();
        }
    }
}
