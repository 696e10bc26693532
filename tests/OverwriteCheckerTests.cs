/*
 * Checks OverwriteChecker.CheckFiles, with delegates in place of the question and error boxes so
 * the tests can answer and record messages. Each test works in its own temporary folder and
 * creates only the files it needs to exist.
 */
using System;
using System.IO;
using CMDB;
using Xunit;

namespace Tests
{
    public class OverwriteCheckerTests : TemporaryFolder
    {
        /// <summary>
        /// Only builds full paths inside the folder; no file is created.
        /// </summary>
        private string[] Files(params string[] names)
        {
            string[] files = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                files[i] = Path.Combine(this.folder, names[i]);
            }
            return files;
        }

        [Fact]
        public void NoFileExistsPassesWithoutAsking()
        {
            // When none of the files exists the result is true and the question is never asked.
            bool asked = false;
            Assert.True(OverwriteChecker.CheckFiles(this.Files("a.txt", "b.txt"),
                delegate(string title, string message) { asked = true; return true; },
                delegate(string title, string message) { }));
            Assert.False(asked);
        }

        [Fact]
        public void YesDeletesTheFilesThatExist()
        {
            // Only the first and third files exist, so the question lists just those two, each
            // followed by a line break.
            string[] files = this.Files("a.txt", "b.txt", "c.txt");
            File.WriteAllText(files[0], "a");
            File.WriteAllText(files[2], "c");
            string question = null;

            Assert.True(OverwriteChecker.CheckFiles(files,
                delegate(string title, string message) { question = title + "\n" + message; return true; },
                delegate(string title, string message) { }));

            Assert.Equal("Overwrite Files\nThe following files already exist:" + Environment.NewLine
                + files[0] + Environment.NewLine + files[2] + Environment.NewLine
                + "Do you want to replace them?" + Environment.NewLine, question);
            // Answering yes deletes the existing files before returning true, so the caller writes
            // fresh ones.
            Assert.False(File.Exists(files[0]));
            Assert.False(File.Exists(files[2]));
        }

        [Fact]
        public void NoKeepsTheFiles()
        {
            string[] files = this.Files("a.txt");
            File.WriteAllText(files[0], "a");

            // Answering no returns false and leaves the file in place.
            Assert.False(OverwriteChecker.CheckFiles(files,
                delegate(string title, string message) { return false; },
                delegate(string title, string message) { }));
            Assert.True(File.Exists(files[0]));
        }

        [Fact]
        public void FailedDeleteShowsTheFileAndFails()
        {
            string[] files = this.Files("a.txt");
            File.WriteAllText(files[0], "a");
            string error = null;

            // A folder takes the file's place before the delete, so the delete fails.
            Assert.False(OverwriteChecker.CheckFiles(files,
                delegate(string title, string message)
                {
                    File.Delete(files[0]);
                    Directory.CreateDirectory(files[0]);
                    return true;
                },
                delegate(string title, string message) { error = title + "\n" + message; }));
            // The error names the file that could not be deleted, and CheckFiles returns false.
            Assert.Equal("Overwrite Files\nThe file " + files[0] + " could not be deleted.", error);
        }
    }
}
