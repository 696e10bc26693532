/*
 * Checks how DatasetListView maps a data set onto virtual rows, using three compounds whose
 * references 3, 5 and 8 differ from their row numbers, so rows and references can't be confused.
 * Each test puts a view on a shown form through Show, which fills it with the column map 0, -1, 2.
 * TestListView overrides MoveToNextItem to leave one reference out and exposes the protected cache
 * event. xUnit builds a new instance for each test and calls Dispose afterwards, so each test gets
 * its own form and data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompoundDatabaseClassLibrary;
using UserInterfaceLibrary;
using Xunit;

namespace Tests
{
    public class DatasetListViewTests : IDisposable
    {
        /// <summary>
        /// Disposed after each test, taking the views added to it along.
        /// </summary>
        private Form form = new Form();
        private DataSet data = new DataSet();

        public DatasetListViewTests()
        {
            // Gaps between references let RowFromReference(4) test a key that is absent.
            this.data.Dic.Add(3, new DataRow(3, "Caffeine", "C8H10N4O2", 194.08));
            this.data.Dic.Add(5, new DataRow(5, "Glucose", "C6H12O6", 180.06));
            this.data.Dic.Add(8, new DataRow(8, "Urea", "CH4N2O", 60.03));
        }

        public void Dispose()
        {
            this.form.Dispose();
        }

        /// <summary>
        /// Shows the view with three columns on a form and fills it with name, blank and mass.
        /// </summary>
        private T Show<T>(T view) where T : DatasetListView
        {
            view.Columns.Add("Name", 100);
            view.Columns.Add("Formula", 100);
            view.Columns.Add("Mass", 100);
            view.Dock = DockStyle.Fill;
            this.form.Controls.Add(view);
            this.form.Show();
            view.FillFromDataset(this.data, new int[] { 0, -1, 2 });
            return view;
        }

        private class TestListView : DatasetListView
        {
            /// <summary>
            /// Zero matches none of the references 3, 5 and 8, so by default nothing is skipped.
            /// </summary>
            public int Skipped = 0;

            /// <summary>
            /// Advances once, and once more when it lands on the Skipped key; with Skipped 5 the
            /// entries seen are 3 then 8.
            /// </summary>
            protected override bool MoveToNextItem(ref Dictionary<int, DataRow>.Enumerator e)
            {
                bool more = e.MoveNext();
                if (more && e.Current.Key == this.Skipped)
                {
                    more = e.MoveNext();
                }
                return more;
            }

            public void Cache(int startIndex, int endIndex)
            {
                // OnCacheVirtualItems is protected, so this lets a test ask the view to cache rows
                // 0 to 2.
                this.OnCacheVirtualItems(new CacheVirtualItemsEventArgs(startIndex, endIndex));
            }
        }

        [Fact]
        public void FillShowsARowForEachEntryThroughTheHash()
        {
            DatasetListView view = this.Show(new DatasetListView());

            Assert.Equal(3, view.VirtualListSize);
            ListViewItem item = view.Items[1];
            Assert.Equal("Glucose", item.Text);
            Assert.Equal("", item.SubItems[1].Text);
            // The mass text is compared with the double's own ToString so the test holds under any
            // culture.
            Assert.Equal((180.06).ToString(), item.SubItems[2].Text);
            Assert.Equal(5, ((DatasetListViewItem)item).Reference);
        }

        [Fact]
        public void RowsAndReferencesMapBothWays()
        {
            DatasetListView view = this.Show(new DatasetListView());

            // Row 2 maps to reference 8, rows outside 0 to 2 give 0, and an unknown reference
            // gives row -1.
            Assert.Equal(8, view.Reference(2));
            Assert.Equal(0, view.Reference(3));
            Assert.Equal(0, view.Reference(-1));
            Assert.Equal(1, view.RowFromReference(5));
            Assert.Equal(-1, view.RowFromReference(4));
        }

        [Fact]
        public void HashOfTheWrongLengthLeavesTheViewEmpty()
        {
            DatasetListView view = this.Show(new DatasetListView());

            // A map of two entries for a three-column view is expected to empty the view rather
            // than fill part of it.
            view.FillFromDataset(this.data, new int[] { 0, 1 });
            Assert.Equal(0, view.VirtualListSize);
        }

        [Fact]
        public void RefreshSelectionSelectsTheFirstRow()
        {
            DatasetListView view = this.Show(new DatasetListView());

            view.RefreshSelection();
            Assert.Equal(1, view.SelectedIndices.Count);
            Assert.Equal(0, view.SelectedIndices[0]);
        }

        [Fact]
        public void MoveToNextItemLeavesSkippedEntriesOut()
        {
            TestListView view = new TestListView();
            view.Skipped = 5;
            this.Show(view);

            // With reference 5 skipped only two rows remain, Urea moves up to row 1, and 5 has no
            // row.
            Assert.Equal(2, view.VirtualListSize);
            Assert.Equal("Urea", view.Items[1].Text);
            Assert.Equal(-1, view.RowFromReference(5));
        }

        [Fact]
        public void CachedRowShowsChangedDataOnlyAfterFlush()
        {
            TestListView view = this.Show(new TestListView());
            view.Cache(0, 2);

            // Replacing the row after caching checks that cached items keep the old text until
            // FlushCache.
            this.data.Dic[3] = new DataRow(3, "Theine", "C8H10N4O2", 194.08);
            Assert.Equal("Caffeine", view.Items[0].Text);
            view.FlushCache();
            Assert.Equal("Theine", view.Items[0].Text);
        }
    }
}
