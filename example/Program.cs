/*
 * Builds a three-page wizard (folder choice, a job that writes files, a closing page) from the
 * wizard.xml file beside the executable, links the pages in that order and shows them modally. The
 * progress page runs the job on the folder chosen on the browse page, reporting each written file
 * and a percentage. It then marks itself successful and finished. The cancel job deletes the files
 * this run wrote, using the list both delegates share. The dialog result and the chosen folder are
 * printed when the window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VallaVan.Pages;

namespace VallaVan.Example
{
    /// <summary>
    /// Example of the Wizard: choose a folder, write a few files into it, finish
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Files that the job writes into the chosen folder
        /// </summary>
        private static readonly string[] FileNames = { "one.txt", "two.txt", "three.txt", "four.txt", "five.txt" };

        [STAThread]
        private static void Main()
        {
            var wd = new WizardDialog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wizard.xml"), "en");
            var browse = new BrowsePage(wd, "browse", WindowButtons.NextCancel);
            var progress = new ProgressPage(wd, "progress", WindowButtons.BackNextCancel);
            var done = new BasePage(wd, "done", WindowButtons.Next);

            // Initialize takes the back page and then the next page; null marks the first and last
            // page.
            browse.Initialize(null, progress);
            progress.Initialize(browse, done);
            done.Initialize(progress, null);

            // Shared by the job and the cancel job, so cancelling removes only files this run
            // created.
            var written = new List<string>();
            // Tells the progress page which page supplies the folder passed to ProgDeleg as path.
            progress.BrowsePageId = browse.Information.Id;
            progress.AutoJumpNext = true;
            progress.ProgDeleg = delegate(string path)
            {
                for (int i = 0; i < FileNames.Length; i++)
                {
                    // The pause gives the user time to press Back or Cancel while the job runs.
                    Thread.Sleep(500);
                    string file = Path.Combine(path, FileNames[i]);
                    File.WriteAllText(file, "File " + (i + 1) + " of the VallaVan example" + Environment.NewLine);
                    written.Add(file);
                    progress.SetInformationList(file);
                    // The multiplication comes before the integer division: the first file gives
                    // 1*100/5 = 20 and the last gives 100, whereas 100/5 first would also work
                    // only because five divides 100.
                    progress.PercentageValue = (i + 1) * 100 / FileNames.Length;
                }
                // IsSuccess is set before IsFinished, so the outcome is already stored when the
                // page is told the job ended.
                progress.IsSuccess = true;
                progress.IsFinished = true;
            };
            progress.ProgDelegCancel = delegate
            {
                foreach (string file in written)
                {
                    File.Delete(file);
                }
                // Emptied so a later run of the job starts with a list that matches the files on
                // disk.
                written.Clear();
            };

            // Pages are added in the same order they were linked.
            wd.PageAdd(browse);
            wd.PageAdd(progress);
            wd.PageAdd(done);

            // Blocks until the window closes.
            DialogResult result = wd.ShowWizard();
            Console.WriteLine(result);
            Console.WriteLine(browse.DirectoryPath);
        }
    }
}
