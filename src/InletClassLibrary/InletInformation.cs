using System;

namespace InletClassLibrary
{
    /// <summary>
    /// Facts about inlet method files.
    /// </summary>
    public static class InletInformation
    {
        /// <summary>
        /// Patterns of the inlet method files, separated by semicolons.
        /// </summary>
        private static string filenameFilter = "*.mtd;*.rul";

        public static string FilenameFilter
        {
            get { return filenameFilter; }
        }
    }
}
