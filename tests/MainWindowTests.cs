/*
 * Drives a real MainWindow through TestWizard.Run: one step acts on the top form at each timer
 * tick. Describe turns the window's state into one string of title, action name, shown page, Back
 * visibility and Next text, so each visited state is checked in one comparison. The tests cover
 * moving Next, Back and Next again, then finishing with OK. They also cover the cancel question,
 * where No keeps the window open and Yes runs the page cancel once and returns Cancel, and then a
 * second window on the same wizard.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VallaVan.Pages;
using Xunit;

namespace VallaVan.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Title, action name, shown page, Back visibility and Next text of the window
        /// </summary>
        private static string Describe(Form window)
        {
            // The panel holds only the actual page, so it is its first child.
            var page = (BasePage) TestWizard.Find<Panel>(window, "pagePanel").Controls[0];
            return string.Join("|", window.Text, TestWizard.Find<Label>(window, "actionNameLabel").Text,
                               page.Information.Name, TestWizard.Find<Button>(window, "backButton").Visible,
                               TestWizard.Find<Button>(window, "nextButton").Text);
        }

        /// <summary>
        /// Page two is the last linked page, so its Next button shows the Finish text.
        /// </summary>
        private static WizardDialog TwoPageWizard(out BasePage one, out BasePage two)
        {
            var wd = TestWizard.Create();
            one = new BasePage(wd, "one", WindowButtons.NextCancel);
            two = new BasePage(wd, "two", WindowButtons.BackNextCancel);
            TestWizard.Link(wd, one, two);
            return wd;
        }

        [Fact]
        public void NextAndBackMoveThroughPagesAndFinishReturnsOk()
        {
            BasePage one, two;
            var wd = TwoPageWizard(out one, out two);
            var seen = new List<string>();

            // Trace: on one press Next, on two press Back, on one press Next, and on two press
            // Next again, which finishes the wizard; only the first three states are recorded.
            DialogResult result = TestWizard.Run(wd.ShowWizard,
                w => { seen.Add(Describe(w)); TestWizard.Press(w, "nextButton"); },
                w => { seen.Add(Describe(w)); TestWizard.Press(w, "backButton"); },
                w => { seen.Add(Describe(w)); TestWizard.Press(w, "nextButton"); },
                w => TestWizard.Press(w, "nextButton"));

            Assert.Equal(DialogResult.OK, result);
            Assert.Same(two, wd.ActualPage);
            Assert.Equal(new[] { "Title one|Action one|one|False|Next", "Title two|Action two|two|True|Finish",
                                 "Title one|Action one|one|False|Next" }, seen);
        }

        [Fact]
        public void CancelAnsweredYesRunsWorkCancelAndReturnsCancel()
        {
            BasePage one, two;
            var wd = TwoPageWizard(out one, out two);
            int cancelled = 0;
            string afterNo = null;
            // Attached to page one while page two is shown, so the count shows that WorkCancel
            // reaches a page other than the actual one.
            one.GoCancel += delegate { cancelled++; };

            // The first Cancel is answered No; the window must stay on page two before the second
            // Cancel is answered Yes.
            DialogResult result = TestWizard.Run(wd.ShowWizard,
                w => TestWizard.Press(w, "nextButton"),
                w => TestWizard.Press(w, "cancelButton"),
                box => TestWizard.Answer(box, DialogResult.No),
                w => { afterNo = Describe(w); TestWizard.Press(w, "cancelButton"); },
                box => TestWizard.Answer(box, DialogResult.Yes));

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(1, cancelled);
            Assert.Equal("Title two|Action two|two|True|Finish", afterNo);

            // A second window on the same wizard follows it alone.
            string shown = null;
            // The new window opens on page two, where the wizard stayed; Back must move it to one.
            TestWizard.Run(wd.ShowWizard, w => TestWizard.Press(w, "backButton"), w => shown = Describe(w));
            Assert.Equal("Title one|Action one|one|False|Next", shown);
        }
    }
}
