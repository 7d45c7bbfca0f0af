using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace MD2400v3.Data
{
    /// <summary>
    /// ObservableCollection with a Sort() method. Note that this collection
    /// subclasses the .NET 3.0 ObservableCollection, so it is NOT .NET 2.0 compatible.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        #region Constructor(s)

        public SortableObservableCollection() : base()
        {
        }

        public SortableObservableCollection(List<T> list) : base(list)
        {
        }

        public SortableObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        #endregion // Constructor(s)

        #region Methods

        /// <summary>
        /// Sorts the items of the collection in the given direction according to a key.
        /// </summary>
        /// <typeparam name="TKey">
        /// The type of the key returned by keySelector.
        /// </typeparam>
        /// <param name="keySelector">
        /// A function to extract a key from an item.
        /// </param>
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            // Any other direction value leaves the order unchanged.
            switch(direction)
            {
                case ListSortDirection.Ascending:
                    // OrderBy is stable, so items with equal keys keep their current relative
                    // order.
                    ApplySort(Items.OrderBy(keySelector));
                    break;
                case ListSortDirection.Descending:
                    ApplySort(Items.OrderByDescending(keySelector));
                    break;
            }
               
        }

        /// <summary>
        /// Sorts the items of the collection in ascending order according to a key.
        /// </summary>
        /// <typeparam name="TKey">
        /// The type of the key returned by keySelector.
        /// </typeparam>
        /// <param name="keySelector">
        /// A function to extract a key from an item.
        /// </param>
        /// <param name="comparer">
        /// An IComparer to compare keys.
        /// </param>
        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            // This overload always sorts ascending.
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        /// <summary>
        /// Moves the items of the collection so that their orders are the same as those of the items provided.
        /// </summary>
        /// <param name="sortedItems">An <see cref="IEnumerable{T}"/> to provide item orders.</param>
        private void ApplySort(IEnumerable<T> sortedItems)
        {            
            // Copied to a list before any Move, so the sort reads Items before they change and
            // each target index can be looked up.
            var sortedItemsList = sortedItems.ToList();
            
            foreach (var item in sortedItemsList)
            {
                // Rearranges in place with Move rather than replacing Items, so bound views get
                // move notifications instead of a reset. Items taken in sorted order land at
                // indexes 0, 1, 2 in turn.
                Move(IndexOf(item), sortedItemsList.IndexOf(item));
            }            
        }        
        #endregion // Methods
    }
}
