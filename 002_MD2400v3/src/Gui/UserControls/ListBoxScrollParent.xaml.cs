/*
 * Forwards mouse-wheel input out of the list so the surrounding container scrolls instead of the
 * ListBox, by swallowing the wheel preview and raising a fresh MouseWheel event from this control.
 */
namespace MD2400v3.Gui.UserControls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public class ListBoxScrollParent : ListBox
	{
		public ListBoxScrollParent() : base()
		{
			this.PreviewMouseWheel += this.PreviewMouseWheelHandler;
		}

		private void PreviewMouseWheelHandler(object sender, MouseWheelEventArgs e)
		{
			// Handling the preview stops the ListBox from scrolling itself; the copied event then
			// bubbles up to the parents.
			e.Handled = true;
			MouseWheelEventArgs e2 = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
			e2.RoutedEvent = UserControl.MouseWheelEvent;
			e2.Source = e.Source;
			this.RaiseEvent(e2);
		}
	}
}
