/*
 * Shows an image and raises Clicked whenever any mouse button is pressed over it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls {
	/// <summary>
	/// Interaction logic for UserControlHomeIconNoText.xaml
	/// </summary>
	public partial class UserControlHomeIconNoText : UserControl {
		public event EventHandler Clicked;

		public ImageSource Source {
			get { return imgIcon.Source; }
			set { imgIcon.Source = value; }
		}

		public UserControlHomeIconNoText() {
			InitializeComponent();

			// The tunnelling preview event reaches this control before its child image handles the
			// press.
			base.PreviewMouseDown += Event_PreviewMouseDown;
		}

		private void Event_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			// Handlers get only this control and empty args, not which button was pressed.
			Clicked?.Invoke(this, EventArgs.Empty);
		}
	}
}
