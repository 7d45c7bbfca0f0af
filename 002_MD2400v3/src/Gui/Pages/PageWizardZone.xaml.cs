using MD2400v3.Data.Parameters;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageWizardZone.xaml
    /// </summary>
    public partial class PageWizardZone : PageWizard
    {
        private PageParameterZone mZone;

        /// <summary>
        /// Hosts the zone page with the detector count per zone that the detector step checks.
        /// </summary>
        public PageWizardZone(Parameters parameters) : base()
        {
            InitializeComponent();
            mZone = new PageParameterZone(parameters);
            mZone.Wizard = true;
            mZone.CheckValid += MZone_CheckValid;
            pnlContent.Children.Add(mZone);
        }

        private void MZone_CheckValid(object sender, bool e)
        {
            SetValidation(mZone, e);
        }

        /// <summary>
        /// Rebuilds the zone list, so detectors added on later steps show when going back.
        /// </summary>
        public override void LoadControl()
        {
            mZone.RefreshZoneList();
        }
    }
}
