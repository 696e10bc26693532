using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using CompoundDatabaseClassLibrary;
using ResourceClassLibrary;

namespace UserInterfaceLibrary
{
    /// <summary>
    /// Extension of the ListView to include list management and interface with Dataset classes.
    /// </summary>
    public class DatasetListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Entry i gives the dataSet column shown in list column i; a negative entry leaves that
        /// column blank, but entry 0 must be a valid column.
        /// </summary>
        private int[] columnHash;
        protected DataSet dataSet;
        /// <summary>
        /// Dictionary keys in display order; the virtual row index is the position in this list.
        /// Rebuilt on every FillFromDataset.
        /// </summary>
        protected List<Int32> referenceList;
        /// <summary>
        /// Items for the rows in the range last requested by CacheVirtualItems; null means no
        /// cache, so every row is built on demand.
        /// </summary>
        private List<DatasetListViewItem> internalListViewItemCache = null;
        private int internalListViewItemCacheStartIndex = 0;

        /// <summary>
        /// Retrieves Dictionary reference of the given row.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public int Reference(int row)
        {
            // Zero is returned for an out-of-range row, so callers cannot tell it from a real key
            // of 0; RowFromReference likewise treats keys of 0 or below as not found.
            if (this.referenceList == null || row < 0 || row >= this.referenceList.Count)
            {
                 return 0;
            }
            return this.referenceList[row];
        }

        /// <summary>
        /// Find row of give Dictionary reference.
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public int RowFromReference(int reference)
        {
            if (this.referenceList == null)
            {
                 return -1;
            }
            // Keys of zero or below are never looked up, which matches Reference returning 0 for
            // "no row".
            if (reference <= 0)
            {
                 return -1;
            }
            int rowCounter = 0;
            // Linear search, so the cost grows with the number of rows in the list.
            foreach (Int32 x in this.referenceList)
            {
                if (x == reference)
                {
                    return rowCounter;
                }
                rowCounter++;
            }
            return -1;
        }

        public DatasetListView()

        {
            InitializeComponent();
        }
        #region Designer Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // Set up the default properties
            this.VirtualMode = true;
            this.HideSelection = false;
            this.FullRowSelect = true;
            this.View = View.Details;

            // Install the callback functions for virtual mode
            this.RetrieveVirtualItem +=
                new RetrieveVirtualItemEventHandler(DatasetListView_RetrieveVirtualItem);
            this.CacheVirtualItems +=
                new CacheVirtualItemsEventHandler(DatasetListView_CacheVirtualItems);

            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Makes the selection visible.  If the list has any entries and nothing is selected, the
        /// first one will be selected; the selected entry is scrolled into view and the control
        /// receives focus when it can.
        /// </summary>
        public void RefreshSelection()
        {
            // check to see how many items are in the list, not items shown but items contained
            int count = (this.VirtualMode ? VirtualListSize : Items.Count);
            if (count < 1)
            {
                return; // no work to do
            }

            // ensure something has been selected
            if (this.SelectedIndices.Count < 1)
            {
                // nothing is selected, select the first one
                this.EnsureVisible(0); // before the selection to force a scroll to the top if the top is not already visible
                // In virtual mode this indexer raises RetrieveVirtualItem for row 0, so the item
                // is built or taken from the cache.
                this.Items[0].Selected = true;
            }
            else
            {
                // something is selected
                this.EnsureVisible(SelectedIndices[0]);
            }
            // move focus to the list, CanFocus expresses whether the control can receive focus even if it were visible
            if (this.CanFocus)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Generate a ListViewItem tailored to this class based on the current dataSet and given index.
        /// Index provided is the virtual list index, not the referenceList index.
        /// Returns a protected ListViewItem.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DatasetListViewItem CreateItemFromIndex(int index)
        {
            // Null is returned when no dataset is loaded or the index is out of range; the list
            // then gets a null item for that row.
            DatasetListViewItem result = null;
            // get out while the getting's good
            if (this.columnHash == null || this.dataSet == null || this.referenceList == null || index < 0 || index >= this.referenceList.Count)
            {
                return result;
            }
            // get the dataSet for the specified item
            int reference = this.referenceList[index];
            // The reference was taken from the same dataSet's keys in FillFromDataset, so this
            // lookup holds as long as the dataSet is not changed after filling.
            DataRow dataRow = this.dataSet[reference];
            // get some column information
            int columnCount = this.Columns.Count;
            // Column 0 becomes the item text and the others become subitems, so only columns 1 and
            // up go into this array.
            bool hasExtraColumns = (columnCount > 1); // detect how many extra columns the listView has
            string[] extraColumnsTexts = null;
            if (hasExtraColumns)
            {
                // Example: with 4 columns the array holds 3 texts, for hash entries 1, 2 and 3.
                extraColumnsTexts = new string[columnCount - 1];
                for (int i = 1; i < columnCount; i++)
                {
                    int hashColumn = this.columnHash[i];
                    if (hashColumn >= 0)
                    {
                        extraColumnsTexts[i - 1] = dataRow[hashColumn].ToString();
                    }
                    else
                    {
                        extraColumnsTexts[i - 1] = "";
                    }
                }
            }

            // Create the ListViewItem
            object field0 = dataRow[this.columnHash[0]];
            // FillFromDataset only accepts a hash whose entry 0 is not negative, so this index is
            // always a real column.
            result = new DatasetListViewItem(field0.ToString(), dataRow.Reference());
            if (hasExtraColumns)
            {
                result.SubItems.AddRange(extraColumnsTexts);
            }

            return result;
        }

        /// <summary>
        /// Forces cache flush.
        /// </summary>
        public void FlushCache()
        {
             // Call this after the underlying data changes; otherwise rows already cached keep
             // showing their old values.
             this.internalListViewItemCache = null;
             this.internalListViewItemCacheStartIndex = 0;
        }

        /// <summary>
        /// Advances to the next item to include in the list; derived classes may override to filter items.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected virtual bool MoveToNextItem(ref Dictionary<int, DataRow>.Enumerator e)
        {
            // An override may skip entries by calling MoveNext more than once, but it must return
            // false at the end or the fill loop will not stop.
            return e.MoveNext();
        }

        /// <summary>
        /// This function takes a dataset and fills it into the ListView
        /// making it presentable in the view.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="hash"></param>
        public void FillFromDataset(DataSet data, int[] hash)
        {
            // clean up view
            if (!this.VirtualMode)
            {
                this.Items.Clear();
            }
            this.VirtualListSize = 0;
            this.internalListViewItemCache = null;
            // if nothing to do, get out while you can
            if (hash == null || data == null)
            {
                return;
            }
            // verify input data is correct
            if (hash.Length != this.Columns.Count || hash[0] < 0)
            {
                // One hash entry is needed per column; if the counts differ the view stays empty
                // and the previous dataset is kept.
                return;
            }
            // store current parameters for deferred construction
            columnHash = hash;
            // Keep a reference to the dataSet rather than a copy, so rows are read from it later
            // when they are displayed.
            dataSet = data;
            // and generate a reference list from the dataSet
            referenceList = new List<Int32>();
            Dictionary<int, DataRow>.Enumerator e = data.Dic.GetEnumerator();
            while (this.MoveToNextItem(ref e))
            {
                // The list follows the enumeration order of the dictionary, so the row order is
                // whatever order the dictionary gives.
                referenceList.Add(e.Current.Key);
            }
            // update the virtual list size
            this.VirtualListSize = referenceList.Count;
        }

        /// <summary>
        /// Translates a virtual index to a ListViewItem containing the same content.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatasetListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            int itemIndex = e.ItemIndex;

            // Check to see if the index is cache for quick retrieval
            if (internalListViewItemCache != null && itemIndex >= internalListViewItemCacheStartIndex &&
                itemIndex < internalListViewItemCacheStartIndex + internalListViewItemCache.Count)
            {
                // Any row that lies within the cached range is returned without touching the
                // dataSet.
                e.Item = internalListViewItemCache[itemIndex - internalListViewItemCacheStartIndex];
            }
            else
            {
                // Pull found items from dataSet by the virtual index recording the dictionary index for later
                e.Item = CreateItemFromIndex(itemIndex);
            }
        }

        /// <summary>
        /// Implements caching of items for the current page to avoid overhead.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatasetListView_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // Check the cache to see if the requested range of indices
            // has been previously cached.

            int newCacheSize = e.EndIndex - e.StartIndex + 1;
            int newCacheStartIndex = e.StartIndex;
            int currentCacheSize = (internalListViewItemCache != null) ? internalListViewItemCache.Count : 0;
            int currentCacheStartIndex = internalListViewItemCacheStartIndex;

            // The same range as before has been requested, so the existing cache is kept.
            if (newCacheSize == currentCacheSize && newCacheStartIndex == currentCacheStartIndex)
            {
                 return;
            }

            int oldOverlapStartIndex = 0;
            int reusableItemCount = 0;

            // Calculate overlap
            if (currentCacheStartIndex < newCacheStartIndex)
            {
                // Example: the old cache covers rows 10–29 and the new request is rows 15–34; rows
                // 15–29 overlap, so 15 items can be reused.
                if (currentCacheStartIndex + currentCacheSize > newCacheStartIndex)
                {
                    oldOverlapStartIndex = newCacheStartIndex; // relative to whole list, which is where we're really coming from
                    reusableItemCount = currentCacheStartIndex + currentCacheSize - newCacheStartIndex; // how many of our current items can we reuse
                    if (reusableItemCount > newCacheSize)
                    {
                        reusableItemCount = newCacheSize; // stop at the end of the list
                    }
                }
            }
            else if (currentCacheStartIndex > newCacheStartIndex)
            {
                // Example: the old cache covers rows 20–39 and the new request is rows 10–29; rows
                // 20–29 overlap, so 10 items can be reused.
                if (newCacheStartIndex + newCacheSize > currentCacheStartIndex)
                {
                    oldOverlapStartIndex = currentCacheStartIndex; // relative to whole list, which is where we're really coming from
                    reusableItemCount = newCacheStartIndex + newCacheSize - currentCacheStartIndex; // how many of our current items can we reuse
                    if (reusableItemCount > currentCacheSize)
                    {
                        reusableItemCount = currentCacheSize; // stop at the end of the old list
                    }
                }
            }
            else // currentCacheStartIndex == newCacheStartIndex
            {
                 reusableItemCount = currentCacheSize > newCacheSize ? newCacheSize : currentCacheSize;
            }

            // The old list is kept until the new one is filled, because items are copied from it
            // by their absolute row index.
            List<DatasetListViewItem> oldCache = internalListViewItemCache;
            int oldStartIndex = internalListViewItemCacheStartIndex;

            // store new cache
            internalListViewItemCacheStartIndex = e.StartIndex;
            internalListViewItemCache = new List<DatasetListViewItem>(newCacheSize);

            // Rows outside the overlap are built fresh and may be null when CreateItemFromIndex
            // has nothing for that row.
            for (int i = e.StartIndex; i <= e.EndIndex; i++)
            {
                if (reusableItemCount > 0 && i >= oldOverlapStartIndex &&
                    i < (oldOverlapStartIndex + reusableItemCount))
                {
                    // we can reuse some or all of the previous cached values
                    internalListViewItemCache.Add(oldCache[i - oldStartIndex]);
                }
                else
                {
                    // request for an item not in the cache ... pull from dataSet
                    internalListViewItemCache.Add(CreateItemFromIndex(i));
                }
            }

        }
    }

    /// <summary>
    /// Extends the ListViewItem class to record the revelant Dictionary reference used by the dataSet.
    /// </summary>
    public class DatasetListViewItem : ListViewItem
    {
        /// <summary>
        /// Key into the dataSet dictionary, so the row can be found again after sorting or
        /// filtering changes the row positions.
        /// </summary>
        private int datasetDictionaryReference;
        public int Reference
        {
            get { return this.datasetDictionaryReference; }
        }
        public DatasetListViewItem(string text, int reference) : base(text)
        {
            this.datasetDictionaryReference = reference;
        }

    }

}
