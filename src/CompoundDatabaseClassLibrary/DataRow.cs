using System;

namespace CompoundDatabaseClassLibrary
{
    /// <summary>
    /// One compound: its reference in the data set and the values of its columns.
    /// </summary>
    public class DataRow
    {
        private int reference;
        private object[] fields;

        public DataRow(int reference, params object[] fields)
        {
            this.reference = reference;
            this.fields = fields;
        }

        /// <summary>
        /// The value of the given column.
        /// </summary>
        public object this[int column]
        {
            get { return this.fields[column]; }
        }

        /// <summary>
        /// The key of this row in its data set.
        /// </summary>
        /// <returns></returns>
        public int Reference()
        {
            return this.reference;
        }
    }
}
