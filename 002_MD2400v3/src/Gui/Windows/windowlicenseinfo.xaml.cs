/*
 * Builds a read-only summary of the current license from the shared PcConfig singleton and shows
 * it in one text block. The constructor assembles the text once, in order: user name, company, one
 * line per enabled license type, a status line chosen by license status, then the allowed number
 * of centrals. The window title and close button caption are set in LanguageChanged. The info text
 * itself is not refreshed on a language change.
 */
using System;
using System.Text;
using System.Windows;
using MisaVia;
using MD2400v3.Gui;
using MD2400v3.Utilities;

namespace MD2400v3.Gui.Windows
{
    /// <summary>
    /// Interaction logic for WindowLicenseInfo.xaml
    /// </summary>
    public partial class WindowLicenseInfo : WindowBase
    {
        public WindowLicenseInfo() : base(false, false, false)
        {
            InitializeComponent();

            // Every value below comes from Singleton<PcConfig>.Instance, so the text reflects the
            // license state at the moment the window is created.
            StringBuilder text = new StringBuilder();
            text.AppendLine(Singleton<PcConfig>.Instance.DataLicense.UserName);
            text.AppendLine(Singleton<PcConfig>.Instance.DataLicense.Company);
            // The three type flags are checked independently, so zero to three type lines may
            // appear.
            if (Singleton<PcConfig>.Instance.LicenseTypeInstaller) text.AppendLine(Singleton<PcConfig>.Instance.GetString("installer"));
            if (Singleton<PcConfig>.Instance.LicenseTypeMaintenance) text.AppendLine(Singleton<PcConfig>.Instance.GetString("maintenance"));
            if (Singleton<PcConfig>.Instance.LicenseTypeEndCustomer) text.AppendLine(Singleton<PcConfig>.Instance.GetString("end_customer"));

            switch (Singleton<PcConfig>.Instance.DataLicense.Status)
            {
                case LicenseData.LicenseStatus.NONE:
                case LicenseData.LicenseStatus.INVALID_CODE: 
                    text.AppendLine(Singleton<PcConfig>.Instance.GetString("no_license"));
                    break;
                case LicenseData.LicenseStatus.OK:
                    // TimeSpan.Days truncates toward zero, so an expiry 2.9 days away shows as 2
                    // days left.
                    text.AppendFormat(Singleton<PcConfig>.Instance.GetString("licensed_x"), (Singleton<PcConfig>.Instance.DataLicense.UserDateTime - DateTime.Now).Days);
                    // AppendFormat adds no line break, so one is appended explicitly.
                    text.Append(Environment.NewLine);
                    break;
                case LicenseData.LicenseStatus.EXPIRED:
                    // The difference is negative once expired; Math.Abs turns, say, -2.5 days
                    // (Days = -2) into 2.
                    text.AppendFormat(Singleton<PcConfig>.Instance.GetString("expired_x"), Math.Abs((Singleton<PcConfig>.Instance.DataLicense.UserDateTime - DateTime.Now).Days));

                    if (Singleton<PcConfig>.Instance.LastUsedExtendedLicenseNotSet == false)
                    {
                        // The grace period ends five days after LastUsedExtendedLicense. Last used
                        // 3.5 days ago leaves 1.5 days (Days = 1), which is shown. Last used 4.5
                        // days ago leaves Days = 0, so nothing is added.
                        if ((Singleton<PcConfig>.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days > 0)
                        {
                            text.Append(" ");
                            text.AppendFormat(Singleton<PcConfig>.Instance.GetString("remaining_x"), Math.Abs((Singleton<PcConfig>.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days));
                        }
                    }

                    text.Append(Environment.NewLine);
                    break;
                case LicenseData.LicenseStatus.CHEATING: 
                    text.Append(Singleton<PcConfig>.Instance.GetString("corrupt_license"));

                    // Same five-day grace check as the expired case, appended after the
                    // corrupt-license message.
                    if (Singleton<PcConfig>.Instance.LastUsedExtendedLicenseNotSet == false)
                    {
                        if ((Singleton<PcConfig>.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days > 0)
                        {
                            text.Append(" ");
                            text.AppendFormat(Singleton<PcConfig>.Instance.GetString("remaining_x"), Math.Abs((Singleton<PcConfig>.Instance.LastUsedExtendedLicense.AddDays(5) - DateTime.Now).Days));
                        }
                    }

                    text.Append(Environment.NewLine);
                    break;
            }

            if (Singleton<PcConfig>.Instance.Limit)
            {
                // Example output: "centrals : 2/5 [A1, B2]", meaning 2 serials used out of a limit
                // of 5, followed by the serials themselves.
                text.AppendFormat("{0} : {1}/{2} [{3}]", Singleton<PcConfig>.Instance.GetString("number_centrals"), Singleton<PcConfig>.Instance.LimitSerials.Count, Singleton<PcConfig>.Instance.LimitSerialsCount, string.Join(", ", Singleton<PcConfig>.Instance.LimitSerials));
            }
            else
            {
                text.AppendFormat("{0} : {1}", Singleton<PcConfig>.Instance.GetString("number_centrals"), Singleton<PcConfig>.Instance.GetString("unlimited"));
            }

            tbInfo.Text = text.ToString();
        }

        protected override void LanguageChanged(object sender)
        {
            this.Title = Singleton<PcConfig>.Instance.GetString("info");
            btnClose.Content = Singleton<PcConfig>.Instance.GetString("close");
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
