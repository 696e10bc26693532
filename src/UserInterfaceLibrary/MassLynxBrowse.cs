using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using ResourceClassLibrary;
using InletClassLibrary;

namespace UserInterfaceLibrary
{
    /// <summary>
    /// Dialog helpers for browsing projects, methods, files and folders.
    /// </summary>
    public static class MassLynxBrowse
    {
        /// <summary>
        /// These are appended to the project path, so the project path must not end with a
        /// backslash or the joined path gets a doubled separator.
        /// </summary>
        private static string DEFAULT_FOLDER_ACQUDB = "\\" + "Acqudb" + "\\";
        private static string DEFAULT_FOLDER_METHDB = "\\" + "MethDB" + "\\";
        private static string DEFAULT_FOLDER_DATA = "\\" + "Data" + "\\";

        #region Windows Defined Enumerations

        /// <summary>
        /// Not used by any code in this class.
        /// </summary>
        private enum Win32ButtonCodes
        {
            IDOK = 1,
            IDCANCEL = 2,
            IDABORT = 3,
            IDRETRY = 4,
            IDIGNORE = 5,
            IDYES = 6,
            IDNO = 7,
            IDCLOSE = 8,
            IDHELP = 9	
        }

        #endregion Windows Defined Enumerations

        #region Native Methods

        //External functions
        [DllImport("MLProject.dll", EntryPoint="?SelectProjectFilename@CMLProject@@SAPBDPAVCWnd@@PBD@Z")]
        internal static extern System.IntPtr SelectProjectFilename(
            System.IntPtr pParent,    
            string pszCurrentName);    

        #endregion Native Methods
        // uses native call to MassLynx dialog to open a project file
        public static bool BrowseForProject(ref String project)
        {
            bool accepted = false;
            System.IntPtr intPtrParent   = System.IntPtr.Zero;
            System.IntPtr intPtrProjName = System.IntPtr.Zero;
            // A null return from the native dialog means the user cancelled; in that case the
            // project argument is left unchanged.
            intPtrProjName = SelectProjectFilename(intPtrParent, project);

            if (intPtrProjName != System.IntPtr.Zero)
            {
                // The returned string is read as ANSI and copied; this code never frees the native
                // buffer it came from.
                project = Marshal.PtrToStringAnsi(intPtrProjName);
                accepted = true;
            }

            return accepted;
        }

        #region MassLynxBrowse Dialog Boxes

        //  Wrapper to open a file dialog box looking for the LC method file in the default directory
        public static String BrowseForLCMethod(string currentProj, string initialFileName)
        {
            string initialDirectory = currentProj + MassLynxBrowse.DEFAULT_FOLDER_ACQUDB;
            // An existing initial file takes priority over the project default folder, and the
            // dialog opens in that file's folder.
            if (File.Exists(initialFileName))
            {
                initialDirectory = Path.GetDirectoryName(initialFileName);
            }
            
            string filter = InletInformation.FilenameFilter;
            string filterExtensions = "";
            // Example: a filter of "*.mtd;*.rul" gives a prompt ending in " (*.mtd, *.rul)"
            // followed by "|*.mtd;*.rul".
            if (filter.Length > 0)
            {
                // we're going to add something like " (*.mtd, *.rul, *.csv)" after the first 
                // part of the filter that goes in the prompt of the dropdown
                filterExtensions = " (" + filter.Replace(";", ", ") + ")";
            }


            // No initial file name is passed here, only the directory, unlike the other method
            // browsers.
            return BrowseOpenFileDialogSpecifyBoth(initialDirectory, null,
                ResourceMgr.GetString("StringPage01Menu_SelectInlet"),
                ResourceMgr.GetString("StringPage01Menu_SelectInletFilter") + filterExtensions + "|" + filter);
        }
        // wrapper to open a file dialog box looking for the method file in the deafult directory
        public static String BrowseForMSMethod(string currentProj, string initialFileName)
        {
            string initialDirectory = currentProj + DEFAULT_FOLDER_ACQUDB;
            if (File.Exists(initialFileName))
            {
                initialDirectory = Path.GetDirectoryName(initialFileName);
            }

            return BrowseOpenFileDialogSpecifyBoth(initialDirectory, initialFileName,
                ResourceClassLibrary.ResourceMgr.GetString("StringMainForm_SelectMSMethod_Title"),
                ResourceClassLibrary.ResourceMgr.GetString("StringMainForm_MSMethodFilter"));
        }
        //  Wrapper to open a file dialog box looking for the method file in the deafult directory
        public static String BrowseForQuanMethod(string currentProj, string initialFileName)
        {
            string initialDirectory = currentProj + DEFAULT_FOLDER_METHDB;
			if (File.Exists(initialFileName))
			{
				initialDirectory = Path.GetDirectoryName(initialFileName);
			}

            return BrowseOpenFileDialogSpecifyBoth(initialDirectory, initialFileName,
                ResourceMgr.GetString("StringMainForm_SelectQuanMethod_Title"),
                ResourceMgr.GetString("StringMainForm_QuanMethodFilter"));
        }

        // wrapper to open a folder required by RawConverter
        public static String BrowseForRawFile(string currentProj, string initialDirectory)
        {
            string startingDirectory = currentProj + DEFAULT_FOLDER_DATA;
            // Falls back to the project's Data folder when the given directory is missing or does
            // not exist.
            if (IsPathOK(initialDirectory))
            {
                startingDirectory = initialDirectory;
            }

            // The folder dialog is shown without a new-folder button.
            return BrowseForFolder(startingDirectory, "Show Raw File:", false);
        }

        // Wrapper for default behavior of a openFileDialog
        // null specifies no initial directory will be specified
        public static String BrowseOpenFileDialog(string initialFileName, String title, String filter)
        {
            return BrowseOpenFileDialogSpecifyBoth(null, initialFileName, title, filter);
        }

        // Wrapper for openFileDialog allowing dialog to look at initial path for initial files
        public static String BrowseOpenFileDialogSpecifyPath(string initialDirectory, String title, String filter)
        {
            return BrowseOpenFileDialogSpecifyBoth(initialDirectory, null, title, filter);
        }

        // Actual setup of openFileDialog
        public static String BrowseOpenFileDialogSpecifyBoth(string initialDirectory, string intialFileName, String title, String filter)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            // sets the initial directory if specified
            if ((null != initialDirectory) && (0 < initialDirectory.Length) && IsPathOK(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }

            // sets the existing initial filename if given 
            if ((null != intialFileName) && (0 < intialFileName.Length) && File.Exists(intialFileName))
            {
                dialog.FileName = intialFileName;
            }

            dialog.Title = title;
            // filter given should be like this: "Text files (*.txt)|*.txt"
            dialog.Filter = filter;
            // The user can only confirm a file that exists.
            dialog.CheckFileExists = true;

            if (DialogResult.OK == dialog.ShowDialog())
            {
                // Null means the user cancelled, so callers must check for null before using the
                // result.
                return dialog.FileName;
            }

            return null; // if reaches here user aborted/cancelled
        }

        #region MultiFile

        // Wrapper for default behavior of a openFileDialog - MultiFile
        // null specifies no initial directory will be specified
        // returns null if user presses Cancel
        public static String[] BrowseOpenFiles(string intialFileName, String title, String filter)
        {
            return BrowseOpenFilesDialogSpecifyBoth(null, intialFileName, title, filter);
        }

        // Wrapper for openFileDialog allowing dialog to look at initial path for initial files - MutltiFile
        // returns null if user presses Cancel
        public static String[] BrowseOpenFilesSpecifyPath(string initialDirectory, String title, String filter)
        {
            return BrowseOpenFilesDialogSpecifyBoth(initialDirectory, null, title, filter);
        }

        // does the real work - returns the String of filenames given or null if user pressed Cancel
        private static String[] BrowseOpenFilesDialogSpecifyBoth(string initialDirectory, string intialFileName, String title, String filter)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Title = title;

            // sets the initial directory if specified
            if ((null != initialDirectory) && (0 < initialDirectory.Length) && IsPathOK(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }

            // sets the existing initial filename if given 
            if ((null != intialFileName) && (0 < intialFileName.Length) && File.Exists(intialFileName))
            {
                dialog.FileName = intialFileName;
            }

            // filter given should be like this: "Text files (*.txt)|*.txt"
            dialog.Filter = filter;
            dialog.CheckFileExists = true;
            dialog.Multiselect = true;

            DialogResult result = dialog.ShowDialog();
            if (DialogResult.OK == result)
            {
                return dialog.FileNames;
            }

            return null; // if reaches here user aborted/cancelled
        }

        #endregion MultiFile

        // Wrapper for default behavior of a saveFileDialog
        // null specifies no initial directory will be specified
        public static String BrowseSaveFileDialog(string initialFileName, String title, String filter)
        {
            return BrowseSaveFileNameSpecifyBoth(null, initialFileName, title, filter);
        }

        // Wrapper for saveFileDialog allowing dialog to look at initial path for initial files
        public static String BrowseSaveFileNameSpecifyPath(string initialDirectory, String title, String filter)
        {
            return BrowseSaveFileNameSpecifyBoth(initialDirectory, null, title, filter);
        }

        // Actual setup code for saveFileDialog
        public static String BrowseSaveFileNameSpecifyBoth(string initialDirectory, string initialFileName, String title, String filter)
        {
             SaveFileDialog dialog = new SaveFileDialog();

            dialog.Title = title;
            // filter given should be like this: "Text files (*.txt)|*.txt"
            dialog.Filter = filter;
            // A save target may be a new file, so the file does not have to exist.
            dialog.CheckFileExists = false;

            // sets the initial directory if specified
            if ((null != initialDirectory) && (0 < initialDirectory.Length) && IsPathOK(initialDirectory))
            {
                dialog.InitialDirectory = initialDirectory;
            }

            // sets the existing initial filename if given 
            if ((null != initialFileName) && (0 < initialFileName.Length) && File.Exists(initialFileName))
            {
                FileInfo fileInfo = new FileInfo(initialFileName);
                // The full path is set so that a relative name resolves against the current
                // working directory rather than the dialog's folder.
                dialog.FileName = fileInfo.FullName;
            }

            if (DialogResult.OK == dialog.ShowDialog())
            {
                return dialog.FileName;
            }

            return null; // if reaches here user aborted/cancelled
        }

        public static String BrowseForFolder(String initialDirectory,
                                                    String description,
                                                    Boolean showNewFolderButton) 
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            dialog.ShowNewFolderButton = showNewFolderButton;
            dialog.Description = description;
            // A null or missing path leaves the dialog at its default root.
            dialog.SelectedPath = initialDirectory;

            DialogResult result = dialog.ShowDialog();
            if (DialogResult.OK == result)
            {
                return dialog.SelectedPath;
            }

            return null;
        }

        #endregion MassLynxBrowse Dialog Boxes

        // Utility method that checks if the String exists and is valid
        public static bool IsPathOK(String directory)
        {
            if ((null == directory) || (0 >= directory.Length))
            {
                return false;
            }
            
            // Malformed paths or access errors make DirectoryInfo throw; they are reported as
            // false rather than raised.
            try 
            {
                DirectoryInfo dirInfo = new DirectoryInfo(directory);
                if (!dirInfo.Exists)
                {
                    return false;
                }
            }
            catch (Exception) 
            {
                return false;
            }
           
            return true;
        }

    }
}
