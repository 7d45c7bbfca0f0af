/*
 * Shows a number tile that toggles between selected and unselected on each mouse press,
 * recolouring its border and label. Each toggle reports the change through CallBack with Number.
 * Assigning Selected from code recolours the tile without raising CallBack, so owners can set the
 * initial state silently. Number is the identity sent to the callback, while VisualNumber only
 * sets the displayed label and may differ.
 */
using MisaVia;
using MD2400v3.Data;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlSelectNumber.xaml
    /// </summary>
    public partial class UserControlSelectNumber : UserControl
    {
        #region Fields --------------------------------------------------------
        private bool mSelected;

        #endregion


        #region Properties ----------------------------------------------------
        /// <summary>
        /// Starts with an empty handler, so SetSelected can invoke it without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Delegates.VoidGeneric<int, bool> CallBack = new Delegates.VoidGeneric<int, bool>((object sender, int number, bool selected) => { });
        public int Number { get; set; }
        public int VisualNumber
        {
            set { lblNumber.Content = value; }
        }
        /// <summary>
        /// Write-only; the state is kept in mSelected and changes silently, without the callback.
        /// </summary>
        public bool Selected
        {
            set { SetSelected(value, true); }
        }
        public Color SelectColor { get; set; }
        public Color UnSelectColor { get; set; }
        public Color SelectForeGround { get; set; }
        public Color UnSelectForeGround { get; set; }

        #endregion


        #region Methods -------------------------------------------------------

        /// <summary>
        /// SetSelected is not called here, so the XAML appearance stays until Selected is assigned
        /// or the tile is clicked.
        /// </summary>
        public UserControlSelectNumber()
        {
            InitializeComponent();

            SelectColor = Constants.StandardLightGreen;
            UnSelectColor = Colors.White;
            SelectForeGround = Colors.Black;
            UnSelectForeGround = Colors.Black;
        }

        /// <summary>
        /// The colour properties are read at call time. init true suppresses the callback, and
        /// false reports the new state.
        /// </summary>
        private void SetSelected(bool on, bool init)
        {
            mSelected = on;
            border.Background = new SolidColorBrush(on ? SelectColor : UnSelectColor);
            lblNumber.Foreground = new SolidColorBrush(on ? SelectForeGround : UnSelectForeGround);

            if (!init)
                CallBack(this, Number, mSelected);
        }

        #endregion


        #region Event Callbacks -----------------------------------------------


        #endregion

        /// <summary>
        /// Any mouse button toggles the state and, because init is false, notifies CallBack
        /// subscribers.
        /// </summary>
        private void border_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SetSelected(!mSelected, false);
        }
    }
}
