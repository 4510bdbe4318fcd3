/*
 * Each test gets a fresh temporary root folder and a wizard linking the browse page, the progress
 * page and a last page as the example links them; Dispose removes the root. Next from the browse
 * page is driven by RunNext without a window, or through ShowWizard. The tests check that the
 * folder is created, that an empty path only shows a message, and that the job runs on another
 * thread with the chosen path. They also check that the wizard moves on by itself once a
 * successful job finishes, on the window thread when shown, and that Back during a job runs the
 * cancel job only after the job has ended.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VallaVan.Pages;
using Xunit;

namespace VallaVan.Tests
{
    /// <summary>
    /// Browse and progress pages joined as the example joins them
    /// </summary>
    public class PagesTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps the tests' folders apart.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "vallavan-" + Guid.NewGuid().ToString("N"));
        private readonly WizardDialog wd = TestWizard.Create();
        private readonly BrowsePage browse;
        private readonly ProgressPage progress;
        private readonly BasePage done;

        public PagesTests()
        {
            browse = new BrowsePage(wd, "browse", WindowButtons.NextCancel);
            progress = new ProgressPage(wd, "progress", WindowButtons.BackNextCancel);
            // Named 'two' so it uses an entry of the test XML.
            done = new BasePage(wd, "two", WindowButtons.Next);
            TestWizard.Link(wd, browse, progress, done);
            progress.BrowsePageId = browse.Information.Id;
            progress.AutoJumpNext = true;
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        private string ChooseNewFolder()
        {
            string folder = Path.Combine(root, "new");
            // The folder does not exist yet, so Next has to create it.
            TestWizard.Find<TextBox>(browse, "pathTextBox").Text = folder;
            return folder;
        }

        /// <summary>
        /// Next from the browse page; the steps answer a message box that it shows, and one left open is closed,
        /// so the test fails and does not hang
        /// </summary>
        private void NextFromBrowsePage(params Action<Form>[] steps)
        {
            // RunNext is wrapped to return 0 to fit Run; a message box it opens becomes the top
            // form for the steps.
            TestWizard.Run(() => { wd.RunNext(); return 0; }, steps);
        }

        [Fact]
        public void BrowsePageNextCreatesTheFolder()
        {
            string folder = ChooseNewFolder();
            // An empty job lets the progress page start without doing anything.
            progress.ProgDeleg = path => { };
            NextFromBrowsePage();
            Assert.True(Directory.Exists(folder));
            Assert.Equal(folder, browse.DirectoryPath);
            Assert.Same(progress, wd.ActualPage);
        }

        [Fact]
        public void BrowsePageNextWithEmptyPathShowsMessageAndStays()
        {
            string caption = null;
            // The caption must be the WizardHeaderMsg of the test XML, and DirectoryPath stays
            // null.
            NextFromBrowsePage(box => { caption = box.Text; TestWizard.Answer(box, DialogResult.OK); });
            Assert.Equal("Test wizard", caption);
            Assert.Same(browse, wd.ActualPage);
            Assert.Null(browse.DirectoryPath);
        }

        [Fact]
        public void ProgressPageRunsJobOnChosenFolderAndMovesOnWhenItSucceeds()
        {
            string folder = ChooseNewFolder(), jobPath = null;
            Thread jobThread = null;
            var halfDone = new ManualResetEvent(false);
            var proceed = new ManualResetEvent(false);
            var finished = new ManualResetEvent(false);
            // The job stops halfway and waits, so the test can press Next while it runs.
            progress.ProgDeleg = path =>
            {
                jobPath = path;
                jobThread = Thread.CurrentThread;
                progress.IsSuccess = true;
                halfDone.Set();
                proceed.WaitOne(5000);
                progress.IsFinished = true;
                finished.Set();
            };

            NextFromBrowsePage();
            Assert.True(halfDone.WaitOne(5000));
            // IsSuccess is already true, but the job has not finished, so Next must not leave the
            // progress page.
            wd.RunNext();
            Assert.Same(progress, wd.ActualPage);
            proceed.Set();
            Assert.True(finished.WaitOne(5000));
            // No further call moves the page: it has changed by the time IsFinished was set and
            // the job signalled.
            Assert.Same(done, wd.ActualPage);
            Assert.Equal(folder, jobPath);
            Assert.NotSame(Thread.CurrentThread, jobThread);
        }

        [Fact]
        public void ShownProgressPageMovesOnInTheWindowThread()
        {
            ChooseNewFolder();
            Thread shownIn = null;
            done.AfterShow += delegate { shownIn = Thread.CurrentThread; };
            progress.ProgDeleg = path => { progress.IsSuccess = true; progress.IsFinished = true; };

            // The second, empty step only lets one more tick pass, so the page can change before
            // the window is closed.
            TestWizard.Run(wd.ShowWizard, w => TestWizard.Press(w, "nextButton"), w => { });
            Assert.Same(done, wd.ActualPage);
            // The job set IsFinished on its own thread, but AfterShow of the last page ran on the
            // test thread that owns the window.
            Assert.Same(Thread.CurrentThread, shownIn);
        }

        [Fact]
        public void BackFromRunningProgressPageRunsCancelJobOnSameFolderAfterJobEnded()
        {
            string folder = ChooseNewFolder(), cancelPath = null;
            bool jobEnded = false, jobEndedBeforeCancel = false;
            var started = new ManualResetEvent(false);
            var cancelled = new ManualResetEvent(false);
            progress.ProgDeleg = path =>
            {
                // The finally block marks the end 200 ms late, so a cancel job that did not wait
                // would read false.
                try { started.Set(); Thread.Sleep(5000); }
                finally { Thread.Sleep(200); jobEnded = true; }
            };
            progress.ProgDelegCancel = path => { cancelPath = path; jobEndedBeforeCancel = jobEnded; cancelled.Set(); };

            NextFromBrowsePage();
            Assert.True(started.WaitOne(5000));
            wd.RunBack();
            Assert.True(cancelled.WaitOne(5000));
            Assert.Equal(folder, cancelPath);
            // Proves the cancel job ran only after the job had ended.
            Assert.True(jobEndedBeforeCancel);
            Assert.Same(browse, wd.ActualPage);
        }
    }
}
