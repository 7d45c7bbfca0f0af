/*
 * Module page with no parameters: it only builds its XAML, exposes a null Module and leaves
 * language updates empty.
 */
using MD2400v3.ProgramUI.Data.Parameters;
using MD2400v3.ProgramUI.Gui.UserControls;

namespace MD2400v3.ProgramUI.Gui.Pages
{
    public partial class PageModuleDummy : UserControlModuleBase
    {
        #region Property

        private ParameterUIModule mModule;
        public override ParameterUIModule Module => mModule;

        #endregion

        public PageModuleDummy()
        {
            InitializeComponent();
            // Module stays null for this page, so anything reading Module from it gets null.
            mModule = null; 
        }

        protected override void LanguageChanged(object sender)
        {
        }
    }
}
