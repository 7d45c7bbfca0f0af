/*
 * Wires the customer, installer and installation sub-pages to the shared parameter set and
 * collects their validity. Customer and installer read their Person from the blob and differ by
 * the Installer flag and NameTag. Each sub-page's CheckValid event is forwarded to SetValidation,
 * keyed by that sub-page, so this page tracks one validity entry per section.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.UserControls;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.Pages
{
    /// <summary>
    /// Interaction logic for PageDocuGeneral.xaml
    /// </summary>
    public partial class PageDocuGeneral : UserControlBase
    {
        private Parameters mParameter;

        public PageDocuGeneral(Parameters parameter)
        {
            InitializeComponent();
            mParameter = parameter;

            // Customer
            pageCustomer.NameTag = "customer";
            // Person comes straight from the blob; whether the sub-page changes that object or
            // replaces it depends on its own code.
            pageCustomer.Person = mParameter.Blob.Customer;
            pageCustomer.Installer = false;
            pageCustomer.Parameter = mParameter;
            pageCustomer.CheckValid += UcCustomer_CheckValid;
            // Installer
            pageInstaller.NameTag = "installer";
            pageInstaller.Person = mParameter.Blob.Installer;
            pageInstaller.Installer = true;
            pageInstaller.Parameter = mParameter;
            pageInstaller.CheckValid += UcInstaller_CheckValid;
            // Installation
            pageInstallation.Parameter = mParameter;
            pageInstallation.CheckValid += UcInstallation_CheckValid;
        }

        /// <summary>
        /// Records the customer section's current validity; the installer and installation handlers
        /// below do the same for their sections.
        /// </summary>
        private void UcCustomer_CheckValid(object sender, bool i)
        {
            SetValidation(pageCustomer, i);
        }

        private void UcInstaller_CheckValid(object sender, bool i)
        {
            SetValidation(pageInstaller, i);
        }

        private void UcInstallation_CheckValid(object sender, bool i)
        {
            SetValidation(pageInstallation, i);
        }

        protected override void LanguageChanged(object sender)
        {
        }
    }
}
