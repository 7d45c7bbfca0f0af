/*
 * Lets the user reorder a list of integer items by dragging them within a list box, and writes
 * each new order back into the caller's list. The constructor pairs every integer with its display
 * name in an observable collection bound to lbOrder. It also gives each list box item a style that
 * accepts drops and hooks the mouse-down and drop handlers. Mouse down records a start point, and
 * the mouse-move handler starts a drag once the pointer travels past the system drag distance.
 * Drop resolves the source and target indices and calls Move, which rearranges the collection and
 * then rebuilds the shared caller list from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace MD2400v3.Gui.UserControls
{
    /// <summary>
    /// Interaction logic for UserControlOrder.xaml
    /// </summary>
    public partial class UserControlOrder : UserControl
    {
        #region Fields --------------------------------------------------------
        /// <summary>
        /// Pointer position taken on left-button down, relative to the root element; the mouse-move
        /// handler compares against it to decide when a drag begins.
        /// </summary>
        private Point mDragStartPoint;
        /// <summary>
        /// The caller's own list, held by reference; Move clears and refills it after every move so
        /// the caller sees each completed reorder.
        /// </summary>
        private List<int> mOrder;
        /// <summary>
        /// Display copy bound to lbOrder; its order is the source of truth that mOrder is rebuilt
        /// from.
        /// </summary>
        private ObservableCollection<Data.Gui.NameValue<int>> mOrderList;
        #endregion


        #region Methods -------------------------------------------------------

        /// <summary>
        /// The names delegate is called once per item here, so the labels are fixed at construction
        /// and do not follow later changes.
        /// </summary>
        public UserControlOrder(List<int> order, Func<int, string> names)
        {
            InitializeComponent();

            //  Store reference
            mOrder = order;

            // Copy order list
            mOrderList = new ObservableCollection<Data.Gui.NameValue<int>>();
            foreach (int item in order)
                mOrderList.Add(new Data.Gui.NameValue<int>(item, names(item), false, true));


            // Drag drop support
            ListBoxItem item2 = new ListBoxItem();

            // The style is applied to every item container, so the drop handler's sender is the
            // ListBoxItem under the pointer, which gives the drop target.
            Style s = new Style(item2.GetType());
            s.Setters.Add(new Setter(AllowDropProperty, true));
            s.Setters.Add(new EventSetter(Window.PreviewMouseLeftButtonDownEvent, new System.Windows.Input.MouseButtonEventHandler(lbOrder_PreviewMouseLeftButtonDown)));
            s.Setters.Add(new EventSetter(Window.DropEvent, new DragEventHandler(lbOrder_Drop)));

            lbOrder.ItemContainerStyle = s;

            // Set order list source
            lbOrder.DisplayMemberPath = "Name";
            lbOrder.ItemsSource = mOrderList;
        }

        public void RefreshContent()
        {

        }

        /// <summary>
        /// Moving down lands the source after the target: for [A,B,C,D] with source 0 and target 2,
        /// inserting at 3 gives [A,B,C,A,D] and removing 0 gives [B,C,A,D]. Moving up lands it
        /// before the target: with source 3 and target 1, inserting at 1 gives [A,D,B,C,D] and
        /// removing 4 gives [A,D,B,C].
        /// </summary>
        private void Move(Data.Gui.NameValue<int> source, int sourceIndex, int targetIndex)
        {
            if (sourceIndex < targetIndex)
            {
                mOrderList.Insert(targetIndex + 1, source);
                mOrderList.RemoveAt(sourceIndex);
            }
            else
            {
                // The insert happens before the target, which is at or ahead of the source, so the
                // original entry shifts one place to the right.
                int removeIndex = sourceIndex + 1;
                if (mOrderList.Count + 1 > removeIndex)
                {
                    mOrderList.Insert(targetIndex, source);
                    mOrderList.RemoveAt(removeIndex);
                }
            }

            // Rebuilt from scratch rather than patched, so mOrder always matches the displayed
            // sequence entry for entry.
            mOrder.Clear();
            foreach (Data.Gui.NameValue<int> item in mOrderList)
                mOrder.Add(item.Value);
        }

        /// <summary>
        /// Walks up the visual tree from child to the first parent of type T, or null.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            // The starting element is tested first, so it is returned itself if it is already a T.
            while (child != null && !(child is T))
                child = System.Windows.Media.VisualTreeHelper.GetParent(child);
            return child as T;
        }

        #endregion


        #region Event Callbacks -----------------------------------------------

        private void lbOrder_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            mDragStartPoint = e.GetPosition(null);
        }
        
        /// <summary>
        /// The dragged payload is the item's NameValue passed to DoDragDrop. Foreign data yields
        /// null and an index of -1, and the guard below ignores both.
        /// </summary>
        private void lbOrder_Drop(object sender, DragEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                Data.Gui.NameValue<int> source = e.Data.GetData(typeof(Data.Gui.NameValue<int>)) as Data.Gui.NameValue<int>;
                Data.Gui.NameValue<int> target = ((ListBoxItem)(sender)).DataContext as Data.Gui.NameValue<int>;

                int sourceIndex = lbOrder.Items.IndexOf(source);
                int targetIndex = lbOrder.Items.IndexOf(target);

                if (source != null && sourceIndex >= 0)
                    Move(source, sourceIndex, targetIndex);
            }
        }

        /// <summary>
        /// A drag starts only while the left button is held and the pointer has moved past the
        /// system minimum distance on either axis. DoDragDrop returns only after the drop, so
        /// lbOrder_Drop and Move run before this handler ends.
        /// </summary>
        private void lbOrder_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = mDragStartPoint - mousePos;

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    ListBox lb = sender as ListBox;

                    // The event's original source is usually a text element inside the item, so
                    // the search walks up the visual tree to the containing ListBoxItem.
                    ListBoxItem lbi = FindVisualParent<ListBoxItem>(((DependencyObject)e.OriginalSource));

                    if (lbi != null)
                        DragDrop.DoDragDrop(lbi, lbi.DataContext, DragDropEffects.Move);
                }
            }
        }
        #endregion

    }
}
