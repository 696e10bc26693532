/*
 * Checks the MassLynxBrowse dialogs against files made in a new temporary folder for each test. A
 * browse call blocks until its modal dialog closes, so each test first registers a
 * Dialogs.WhenOpen action, which a timer runs to fill in the dialog and press a button. Expected
 * paths are built with backslashes, matching Windows separators.
 */
using System;
using System.IO;
using System.Windows.Forms;
using UserInterfaceLibrary;
using Xunit;

namespace Tests
{
    public class MassLynxBrowseTests : TemporaryFolder
    {
        [Fact]
        public void ProjectIsAcceptedOrCancelled()
        {
            // An existing folder is accepted and left as it is; an empty string returns false and
            // stays empty.
            string project = this.folder;
            Assert.True(MassLynxBrowse.BrowseForProject(ref project));
            Assert.Equal(this.folder, project);

            project = "";
            Assert.False(MassLynxBrowse.BrowseForProject(ref project));
            Assert.Equal("", project);
        }

        [Fact]
        public void LCMethodOpensInTheProjectsAcqudb()
        {
            // LC methods are looked for in the Acqudb subfolder of the project.
            string method = Path.Combine(Path.Combine(this.folder, "Acqudb"), "gradient.mtd");
            Directory.CreateDirectory(Path.GetDirectoryName(method));
            File.WriteAllText(method, "");
            string title = null;
            Control filterBox = null;

            Dialogs.WhenOpen(delegate(Form dialog)
            {
                title = dialog.Text;
                // The test expects the filter box to list the inlet patterns as *.mtd and *.rul.
                filterBox = Dialogs.Find(dialog, typeof(ComboBox), "Inlet Method Files (*.mtd, *.rul)");
                Dialogs.TypeAndPress(dialog, "gradient.mtd", "Open");
            });
            Assert.Equal(this.folder + "\\Acqudb\\gradient.mtd", MassLynxBrowse.BrowseForLCMethod(this.folder, null));
            Assert.Equal("Select Inlet Method", title);
            Assert.NotNull(filterBox);

            Dialogs.WhenOpen(delegate(Form dialog) { Dialogs.Press(dialog, "Cancel"); });
            // Cancel makes the browse call return null.
            Assert.Null(MassLynxBrowse.BrowseForLCMethod(this.folder, null));
        }

        [Fact]
        public void QuanMethodStartsAtAnInitialFileThatExists()
        {
            string method = Path.Combine(this.folder, "quan.mdb");
            File.WriteAllText(method, "");

            Dialogs.WhenOpen(delegate(Form dialog) { Dialogs.Press(dialog, "Open"); });
            // The project folder named here does not exist, so the dialog has to start at the
            // given method file for Open to return it.
            Assert.Equal(method, MassLynxBrowse.BrowseForQuanMethod(Path.Combine(this.folder, "none"), method));
        }

        [Fact]
        public void RawFileStartsInTheProjectsData()
        {
            Directory.CreateDirectory(Path.Combine(this.folder, "Data"));

            Dialogs.WhenOpen(delegate(Form dialog) { Dialogs.Press(dialog, "OK"); });
            // Pressing OK without a choice returns the project's Data folder with a trailing
            // backslash.
            Assert.Equal(this.folder + "\\Data\\", MassLynxBrowse.BrowseForRawFile(this.folder, null));
        }

        [Fact]
        public void OpenFilesReturnsEveryNameChosen()
        {
            string first = Path.Combine(this.folder, "a.txt");
            string second = Path.Combine(this.folder, "b.txt");
            File.WriteAllText(first, "");
            File.WriteAllText(second, "");

            // Quoted names typed together select both files, returned in the order typed.
            Dialogs.WhenOpen(delegate(Form dialog) { Dialogs.TypeAndPress(dialog, "\"a.txt\" \"b.txt\"", "Open"); });
            Assert.Equal(new string[] { first, second },
                MassLynxBrowse.BrowseOpenFilesSpecifyPath(this.folder, "Open", "Text (*.txt)|*.txt"));
        }

        [Fact]
        public void SaveReturnsANewNameInTheGivenFolder()
        {
            Dialogs.WhenOpen(delegate(Form dialog) { Dialogs.TypeAndPress(dialog, "new.txt", "Save"); });
            // The saved name does not have to exist yet.
            Assert.Equal(Path.Combine(this.folder, "new.txt"),
                MassLynxBrowse.BrowseSaveFileNameSpecifyPath(this.folder, "Save", "Text (*.txt)|*.txt"));
        }

        [Fact]
        public void PathIsOKOnlyForAnExistingFolder()
        {
            string file = Path.Combine(this.folder, "a.txt");
            File.WriteAllText(file, "");

            // Only a folder that exists passes; a missing path, a file, null and an empty string
            // all fail.
            Assert.True(MassLynxBrowse.IsPathOK(this.folder));
            Assert.False(MassLynxBrowse.IsPathOK(Path.Combine(this.folder, "missing")));
            Assert.False(MassLynxBrowse.IsPathOK(file));
            Assert.False(MassLynxBrowse.IsPathOK(null));
            Assert.False(MassLynxBrowse.IsPathOK(""));
        }
    }
}
