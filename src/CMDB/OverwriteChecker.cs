/*
 * Checks a list of file paths for ones that already exist, asks the caller's confirmation callback
 * whether to overwrite them, and deletes them if the user agrees. Control moves from an existence
 * scan that records which indices exist, to a warning message listing those paths, to the confirm
 * delegate, then to deletion of only the recorded files. It returns true when nothing exists or
 * every deletion succeeds, and false on refusal or at the first failed delete. The two delegates
 * let the caller decide how prompts and errors are shown.
 */
using System;
using System.IO;
using System.Text;
using ResourceClassLibrary;

namespace CMDB
{
   /// <summary>
	/// Asks before overwriting existing files and deletes them once confirmed.
	/// </summary>
	public static class OverwriteChecker
	{
        /// <summary>
        /// Receives the title and warning text built from resource strings; returning true means go
        /// ahead and delete.
        /// </summary>
        public delegate bool UserConfirmation(string title, string message);
        public delegate void ShowError(string title, string message);

        public static bool CheckFiles(string[] files, UserConfirmation confirm, ShowError showError)
        {
            // Null or empty input means nothing can be overwritten, so the caller may proceed.
            if (files == null || files.Length <= 0)
            {
                return true;
            }

            // Existence is recorded once so the message and the delete loop act on the same set of
            // files; nothing is checked again before deleting.
            bool[] fileExists = new bool[files.Length];
            bool fileExist = false;

            // any of these files exist?
            for (int i = 0; i < files.Length; i++)
            {
                if (File.Exists(files[i]))
                {
                    fileExists[i] = true;
                    fileExist = true;
                }
                else
                {
                    fileExists[i] = false;
                }
            }
            if (fileExist == false)
            {
                // no files exist
                return true;
            }

            // yes, some files exist
            StringBuilder sb = new StringBuilder(ResourceMgr.GetString("OverwriteChecker_WarningString1"));
            sb.AppendLine();

            for (int i = 0; i < files.Length; i++)
            {
                if (fileExists[i])
                {
                    sb.AppendLine(files[i]);
                }
            }
            sb.AppendLine(ResourceMgr.GetString("OverwriteChecker_WarningString2"));

            if (confirm(ResourceMgr.GetString("OverwriteChecker_Title"), sb.ToString())) // should we overwrite?
            {
                // delete files
                for (int i = 0; i < files.Length; i++)
                {
                    if (fileExists[i])
                    {
                        bool deleteOK = false;
                        try
                        {
                            // With three paths where the second cannot be deleted, the first is
                            // already gone, showError names the second, and the third is left
                            // untouched.
                            File.Delete(files[i]);
                            deleteOK = true;
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                            // message will show below
                        }
                        catch (System.IO.IOException)
                        {
                            // message will show below
                        }

                        if (!deleteOK)
                        {
                            // A fresh builder is needed because sb still holds the warning text.
                            sb = new StringBuilder();
                            sb.AppendFormat(ResourceMgr.GetString("OverwriteChecker_DeleteFailureFormat"), files[i]);
                            showError(ResourceMgr.GetString("OverwriteChecker_Title"), sb.ToString());
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                // Declining deletes nothing.
                return false;
            }
        }
	}
}
