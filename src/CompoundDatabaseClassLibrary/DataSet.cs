using System;
using System.Collections.Generic;

namespace CompoundDatabaseClassLibrary
{
    /// <summary>
    /// A set of compound rows, each kept under its reference.
    /// </summary>
    public class DataSet
    {
        private Dictionary<int, DataRow> dic;

        public DataSet()
        {
            this.dic = new Dictionary<int, DataRow>();
        }

        /// <summary>
        /// The rows, keyed by each row's reference.
        /// </summary>
        public Dictionary<int, DataRow> Dic
        {
            get { return this.dic; }
        }

        /// <summary>
        /// The row kept under the given reference.
        /// </summary>
        public DataRow this[int reference]
        {
            get { return this.dic[reference]; }
        }
    }
}
