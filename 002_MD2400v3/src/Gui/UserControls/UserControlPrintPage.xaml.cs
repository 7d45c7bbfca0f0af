/*
 * Printable page whose write-only properties pass title, header title, page number and content
 * height to its header, footer and content panel.
 */
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    public partial class UserControlPrintPage : UserControl
    {
        public string Title { set => this.ucHeader.Title = value; }
        public string TitleHeader { set => this.ucHeader.TitleHeader = value; }
        public int Number { set => this.ucFooter.Number = value; }
        public double ContentHeight { set => pnlContent.Height = value; }

        public UserControlPrintPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call adds another child to the panel, so calling it twice stacks both elements
        /// instead of replacing the first.
        /// </summary>
        public void SetContent(System.Windows.UIElement element)
        {
            this.pnlContent.Children.Add(element);
        }
    }
}
