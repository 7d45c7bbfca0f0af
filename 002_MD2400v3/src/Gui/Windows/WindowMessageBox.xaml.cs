/*
 * A yes/no dialog: the constructor sets the window title and message, Yes sets DialogResult to
 * true before closing, and No closes without setting it. Yes is enabled only while
 * CentralConnected reports true, and both captions are read from PcConfig strings in
 * LanguageChanged.
 */
using MisaVia;
using System.Windows;

namespace MD2400v3.Gui.Windows
{
	/// <summary>
	/// Lógica de interacción para WindowMessageBox.xaml
	/// </summary>
	public partial class WindowMessageBox : WindowBase
    {
        public WindowMessageBox(string title, string text) : base(false, false, false)
        {
            InitializeComponent();
            Title = title;
            txt.Content = text;
        }

        protected override void CentralConnected(object sender, bool e)
        {
            btnYes.IsEnabled = e;
        }
        protected override void LanguageChanged(object sender)
        {
            btnYes.Content = Singleton<PcConfig>.Instance.GetString("yes");
            btnNo.Content = Singleton<PcConfig>.Instance.GetString("no");
        }
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is what tells the caller the answer was yes.
            DialogResult = true;
            Close();
        }
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
