/*
 * Wizard step that wraps a PageParameterToken editor built from the given parameters and passes
 * each validity change it raises on to SetValidation.
 */
using MD2400v3.Data.Parameters;

namespace MD2400v3.Gui.Pages
{
    public partial class PageWizardToken : PageWizard
    {
        private PageParameterToken mToken;

        public PageWizardToken(Parameters parameters)
        {
            InitializeComponent();
            mToken = new PageParameterToken(parameters);
            mToken.CheckValid += MToken_CheckValid;
            pnlContent.Children.Add(mToken);
        }

        private void MToken_CheckValid(object sender, bool e)
        {
            SetValidation(mToken, e);
        }

        /// <summary>
        /// This override does nothing, so the token editor set up in the constructor is not
        /// refreshed here.
        /// </summary>
        public override void LoadControl()
        {
            
        }
    }
}
