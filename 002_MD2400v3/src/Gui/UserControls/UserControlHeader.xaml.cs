/*
 * Header with a title, a title header and the date. The date is taken once at construction, in the
 * current culture's short date format, and is not refreshed afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlHeader.xaml
    /// </summary>
    public partial class UserControlHeader : UserControl
    {
        public string Title { set => lblTitle.Text = value; }

        public string TitleHeader { set => lblTitleHeader.Text = value; }
        public UserControlHeader()
        {
            InitializeComponent();
            lblDate.Text = DateTime.Now.ToShortDateString();
        }
    }
}
