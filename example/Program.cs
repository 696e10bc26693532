/*
 * Shows three fixed compounds in a DatasetListView, with buttons to pick a project folder, pick a
 * quan method file and save the listed rows to a text file. The project starts as the first
 * command-line argument or, without one, the working directory. Each browse handler updates
 * project or quanMethod and then calls ShowTitle to rebuild the title bar from both. Saving goes
 * through OverwriteChecker first and then writes each list row as tab-separated text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CMDB;
using CompoundDatabaseClassLibrary;
using UserInterfaceLibrary;

namespace Example
{
    /// <summary>
    /// A list of a few compounds with buttons to pick a project and a quan method and to save the
    /// list.
    /// </summary>
    public class ExampleForm : Form
    {
        /// <summary>
        /// Set by the constructor and then replaced in place by BrowseForProject, which takes it by
        /// ref.
        /// </summary>
        private string project;
        /// <summary>
        /// Stays null until a quan method is chosen; while null, ShowTitle leaves the quan method
        /// out of the title.
        /// </summary>
        private string quanMethod = null;
        private DatasetListView listView = new DatasetListView();

        public ExampleForm(string project)
        {
            this.project = project;
            this.Size = new System.Drawing.Size(480, 300);

            DataSet data = new DataSet();
            // Each row is stored under the same number as its own reference, with the fields name,
            // formula and mass at indexes 0, 1 and 2.
            data.Dic.Add(1, new DataRow(1, "Caffeine", "C8H10N4O2", 194.0804));
            data.Dic.Add(2, new DataRow(2, "Glucose", "C6H12O6", 180.0634));
            data.Dic.Add(3, new DataRow(3, "Urea", "CH4N2O", 60.0324));

            this.listView.Dock = DockStyle.Fill;
            this.listView.Columns.Add("Name", 150);
            this.listView.Columns.Add("Formula", 150);
            this.listView.Columns.Add("Mass", 100);
            // Each entry of the array picks the row field shown in that list column, so here
            // column i shows field i.
            this.listView.FillFromDataset(data, new int[] { 0, 1, 2 });

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Top;
            buttons.AutoSize = true;
            this.AddButton(buttons, "Project...", new EventHandler(this.ProjectClick));
            this.AddButton(buttons, "Quan Method...", new EventHandler(this.QuanMethodClick));
            this.AddButton(buttons, "Save List...", new EventHandler(this.SaveListClick));

            // Docking lays out controls from the end of the collection, so the top-docked panel
            // added after the list takes its strip first and the list fills the rest; reversing
            // the two adds would put the list under the buttons.
            this.Controls.Add(this.listView);
            this.Controls.Add(buttons);
            this.ShowTitle();
        }

        private void AddButton(FlowLayoutPanel panel, string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            panel.Controls.Add(button);
        }

        private void ShowTitle()
        {
            // The title is rebuilt from scratch each time so an earlier quan method never piles
            // up; project "C:\P" with quan method "q.mdb" gives "Project: C:\P - Quan Method:
            // q.mdb".
            this.Text = "Project: " + this.project;
            if (this.quanMethod != null)
            {
                this.Text += " - Quan Method: " + this.quanMethod;
            }
        }

        private void ProjectClick(object sender, EventArgs e)
        {
            // The bool result is not used; the title is redrawn either way and shows whatever
            // project now holds.
            MassLynxBrowse.BrowseForProject(ref this.project);
            this.ShowTitle();
        }

        private void QuanMethodClick(object sender, EventArgs e)
        {
            // The current project and quan method are the starting point; a null result leaves the
            // earlier choice and title untouched.
            string file = MassLynxBrowse.BrowseForQuanMethod(this.project, this.quanMethod);
            if (file != null)
            {
                this.quanMethod = file;
                this.ShowTitle();
            }
        }

        private void SaveListClick(object sender, EventArgs e)
        {
            string file = MassLynxBrowse.BrowseSaveFileDialog(null, "Save List", "Text Files (*.txt)|*.txt");
            // A null name or a false answer from CheckFiles ends the save; the first delegate
            // turns the question into a Yes/No box and the second shows errors.
            if (file == null || !OverwriteChecker.CheckFiles(new string[] { file },
                delegate(string title, string message)
                {
                    return MessageBox.Show(message, title, MessageBoxButtons.YesNo) == DialogResult.Yes;
                },
                delegate(string title, string message)
                {
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }))
            {
                return;
            }

            // The view is virtual, so VirtualListSize is the row count and each Items[i] is built
            // on request.
            string[] lines = new string[this.listView.VirtualListSize];
            for (int i = 0; i < lines.Length; i++)
            {
                ListViewItem item = this.listView.Items[i];
                // The first row gives Caffeine, its formula and its mass as shown in the list,
                // joined by tabs.
                lines[i] = item.Text + "\t" + item.SubItems[1].Text + "\t" + item.SubItems[2].Text;
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Windows Forms and its common dialogs need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            string project = (args.Length > 0) ? args[0] : Environment.CurrentDirectory;
            Application.Run(new ExampleForm(project));
        }
    }
}
