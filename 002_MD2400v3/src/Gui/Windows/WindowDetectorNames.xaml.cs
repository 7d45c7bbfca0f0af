/*
 * Builds a window for renaming the given detectors, with one row per detector holding its type
 * icon, its current zone/number label (blue when the detector is inactive) and an empty text box
 * whose Tag is that detector. Each edit revalidates the box and swaps it to an error template when
 * invalid. Apply stays disabled while any box shows that template. Enter, Down and Up move focus
 * between boxes. Apply writes the valid names back, marks the parameters dirty and closes.
 */
using MisaVia;
using MD2400v3.Data.Parameters;
using MD2400v3.Gui.Convertor;
using MD2400v3.Utilities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MD2400v3.Gui.Windows
{
	public partial class WindowDetectorNames : WindowBase
	{
		private Parameters mParameter;
		private List<TextBox> mTextBoxes;

		public WindowDetectorNames(List<Detector> detectors, Parameters parameters)
			: base(false, false, false)
		{
			InitializeComponent();
			mTextBoxes = new List<TextBox>();
			mParameter = parameters;

			// Sorts the caller's list in place by Zone, then by Address within a zone: zone 1
			// address 3 comes before zone 1 address 5. Row order therefore matches mTextBoxes
			// order, which key navigation relies on.
			detectors.Sort((Detector x, Detector y) =>
			{
				var comp = x.Zone.CompareTo(y.Zone);
				if (comp == 0)
					return x.Address.CompareTo(y.Address);
				else
					return comp;
			});

			foreach (var detector in detectors)
			{
				var detSp = new StackPanel();
				detSp.Orientation = Orientation.Horizontal;
				detSp.Margin = new Thickness(5);

				var image = new Image();
				image.Source = DetectorTypeConvertor.GetImageFromType(detector.Type.Image);
				image.Width = 16;
				image.Height = 16;
				RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);

				var txtBlock = new TextBlock();
				txtBlock.Text = detector.ZoneNumberName;
				txtBlock.Foreground = new SolidColorBrush(detector.Active ? Colors.Black : Colors.Blue);
				txtBlock.Width = 350;
				txtBlock.Margin = new Thickness(10, 0, 0, 0);

				var textBox = new TextBox();
				textBox.VerticalContentAlignment = VerticalAlignment.Center;
				textBox.Template = FindResource("TextBoxTemplate") as ControlTemplate;
				textBox.MaxLength = 28;
				textBox.Width = 350;
				// The Tag lets Apply reach the detector straight from its box.
				textBox.Tag = detector;
				textBox.TextChanged += tbName_TextChanged;
				textBox.PreviewKeyDown += tbName_PreviewKeyDown;
				textBox.Margin = new Thickness(10, 0, 0, 0);
				mTextBoxes.Add(textBox);

				detSp.Children.Add(image);
				detSp.Children.Add(txtBlock);
				detSp.Children.Add(textBox);
				pnlDetectors.Children.Add(detSp);
			}

			// With no detectors the range check in SelectIndex makes this do nothing.
			SelectIndex(0);
		}

		protected override void LanguageChanged(object sender)
		{
			Title = Singleton<PcConfig>.Instance.GetString("change_names");
			btnApply.Content = Singleton<PcConfig>.Instance.GetString("apply");
		}

		private void CheckEnableApply()
		{
			// Error state is kept only as the box's template, so this resource key must match the
			// one set in tbName_TextChanged.
			btnApply.IsEnabled = !mTextBoxes.Exists(tb => tb.Template.Equals(FindResource("TextBoxTemplateError") as ControlTemplate));
		}

		private void SelectIndex(int index)
		{
			if (index < mTextBoxes.Count && index >= 0)
			{
				mTextBoxes[index].Focus();
				mTextBoxes[index].CaretIndex = mTextBoxes[index].Text.Length;
			}
		}

		private void tbName_TextChanged(object sender, TextChangedEventArgs e)
		{
			var textBox = sender as TextBox;
			// Trailing spaces are trimmed before validation, so they never make a name invalid.
			bool valid = ValidationUtilities.ValidateTextEmptyNoSpecial(textBox.Text.TrimEnd());
			textBox.Template = FindResource(valid ? "TextBoxTemplate" : "TextBoxTemplateError") as ControlTemplate;
			CheckEnableApply();
		}

		private void tbName_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter || e.Key == Key.Down)
			{
				// From the last box the index passes the end, and from the first box Up gives -1.
				// SelectIndex rejects both, so focus stays where it is.
				SelectIndex(mTextBoxes.IndexOf(sender as TextBox) + 1);
			}
			if (e.Key == Key.Up)
			{
				SelectIndex(mTextBoxes.IndexOf(sender as TextBox) - 1);
			}
		}

		private void btnApply_Click(object sender, RoutedEventArgs e)
		{
			foreach (var tb in mTextBoxes)
			{
				// Only boxes still on the normal template are applied; the test uses the trimmed
				// text, so a box holding only spaces is skipped and its name is kept.
				if (tb.Template.Equals(FindResource("TextBoxTemplate") as ControlTemplate) && !string.IsNullOrEmpty(tb.Text.TrimEnd()))
				{
					(tb.Tag as Detector).Name = tb.Text.TrimEnd();
					// Dirty is set for every name assigned, even one equal to the old name.
					mParameter.Dirty = true;
				}
			}
			Close();
		}
	}
}
