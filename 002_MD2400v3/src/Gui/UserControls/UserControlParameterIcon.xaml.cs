/*
 * Draws a clickable tile of an icon and text that shows its selected state by swapping text and
 * background colours. It can also show an overlay over the unselected state. Any mouse press
 * raises Clicked, but the tile never changes Selected itself, so the owner decides and then
 * assigns Selected. The colour fields are read only when Selected is assigned, so changing them
 * later has no effect until the next assignment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlParameterIcon.xaml
    /// </summary>
    public partial class UserControlParameterIcon : UserControlBase
    {
        #region Fields --------------------------------------------------------

        /// <summary>
        /// Colour pairs for the two states; the constructor sets defaults and Selected reads them
        /// on each assignment.
        /// </summary>
        public Color ForeGroundSelected, ForeGroundUnselected, BackGroundSelected, BackgroundUnselected;

        private bool mSelected;
        #endregion


        #region Properties ----------------------------------------------------
        public event EventHandler Clicked;
        public bool Selected
        {
            get { return mSelected; }
            // New brushes are made on every assignment, so set the colour fields before assigning
            // Selected.
            set
            {
                mSelected = value;
                tbText.Foreground = new SolidColorBrush(mSelected ? ForeGroundSelected : ForeGroundUnselected);
                pnlBackground.Background = new SolidColorBrush(mSelected ? BackGroundSelected : BackgroundUnselected);

                // When DisableWhenNotActive is false the overlay is left as it is, not forced
                // hidden.
                if (DisableWhenNotActive)
                    rectOverlay.Visibility = mSelected ? Visibility.Hidden : Visibility.Visible;
            }
        }
        public bool DisableWhenNotActive { get; set; }
        public String Text
        {
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }
        public ImageSource Source
        {
            get { return imgIcon.Source; }
            set { imgIcon.Source = value; }
        }
        #endregion


        #region Methods -------------------------------------------------------
        public UserControlParameterIcon()
        {
            InitializeComponent();

            // The backing field is set directly, so no colours are applied here; the XAML
            // appearance stays until Selected is first assigned.
            mSelected = false;
            ForeGroundSelected = Colors.White;
            ForeGroundUnselected = Colors.Black;
            BackGroundSelected = Data.Constants.StandardLightGreen;
            BackgroundUnselected = Colors.White;

            // PreviewMouseDown tunnels and fires for any mouse button, so Clicked is raised even
            // if a child element handles the press.
            PreviewMouseDown += Event_PreviewMouseDown;
        }

        protected override void LanguageChanged(object sender)
        { }

        #endregion


        #region Event Methods -------------------------------------------------
        private void Event_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
