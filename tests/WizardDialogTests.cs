/*
 * Tests for WizardDialog and BasePage, built through the TestWizard helper. They cover reading
 * localized texts from XML, given either as a stream or as a file path, the XPath reported on a
 * parse failure, and page initialization. They also cover the checks PageAdd applies, the page
 * list operations, moving with RunNext and RunBack, and cancellation. Each test creates its own
 * dialog and pages, so no state is shared between tests.
 */
using System;
using System.IO;
using VallaVan.Exceptions;
using VallaVan.Pages;
using Xunit;

namespace VallaVan.Tests
{
    public class WizardDialogTests
    {
        /// <summary>
        /// A page named "two" whose WorkCancel always returns false, so the cancel test can check
        /// what happens around a page that refuses.
        /// </summary>
        private class RefusingPage : BasePage
        {
            public RefusingPage(WizardDialog wd) : base(wd, "two")
            {
            }

            public override bool WorkCancel()
            {
                return false;
            }
        }

        [Fact]
        public void ReadsTextsOfItsLanguage()
        {
            var wd = TestWizard.Create();
            Assert.Equal(new[] { "Back", "Next", "Finish", "Cancel", "Cancel it?", "Test wizard" },
                         new[] { wd.BackButtonText, wd.NextButtonText, wd.FinishButtonText, wd.CancelButtonText,
                                 wd.CancelWizardMsg, wd.WizardHeaderMsg });

            // The same XML read with "de" is expected to give a null back-button text but an empty
            // cancel message.
            var other = new WizardDialog(TestWizard.XmlStream(), "de");
            Assert.Null(other.BackButtonText);
            Assert.Equal("", other.CancelWizardMsg);

            // The XML is copied to a temporary file so the path-taking constructor is exercised as
            // well as the stream one.
            string file = Path.GetTempFileName();
            using (Stream stream = TestWizard.XmlStream(), copy = File.Create(file))
                stream.CopyTo(copy);
            Assert.Equal("Test wizard", new WizardDialog(file, "en").WizardHeaderMsg);
        }

        [Fact]
        public void MalformedXmlThrowsParseExceptionWithXpath()
        {
            // With only "<Wizard>" as input, the exception's Xpath is expected to name the English
            // back-button lookup.
            var ex = Assert.Throws<ParseException>(() => new WizardDialog(TestWizard.XmlStream("<Wizard>"), "en"));
            Assert.Equal("/Wizard/WizardDialog/Language[@type='en']/BackButtonName", ex.Xpath);
        }

        [Fact]
        public void PageInitializeReadsTextsAndHeaderImageOfItsName()
        {
            var wd = TestWizard.Create();
            var one = new BasePage(wd, "one");
            // With null neighbours, the page is expected to count as both start and final.
            one.Initialize((BasePage) null, null);
            Assert.Equal(new[] { "Title one", "Action one", "About one" },
                         new[] { one.WindowTitle, one.ActionName, one.ActionDescription });
            Assert.NotNull(one.HeaderImage);
            Assert.True(one.IsStart && one.IsFinal);

            var bad = new BasePage(wd, "bad");
            // Initializing the page named "bad" is expected to throw InitException, which carries
            // that same page.
            Assert.Same(bad, Assert.Throws<InitException>(() => bad.Initialize((BasePage) null, null)).Page);
        }

        [Fact]
        public void PageAddRefusesWrongPagesAndListOperationsWork()
        {
            var wd = TestWizard.Create();
            // Here three shares the name "two" with page two and is never initialized; adding it,
            // or null, is expected to fail.
            BasePage one = new BasePage(wd, "one"), two = new BasePage(wd, "two"), three = new BasePage(wd, "two");
            Assert.Throws<PageInsertException>(() => wd.PageAdd(null));
            Assert.Throws<PageInsertException>(() => wd.PageAdd(three));

            one.Initialize(null, two);
            two.Initialize(one, null);
            // The first page added becomes ActualPage, and the dialog's title, action texts and
            // header image follow it.
            wd.PageAdd(one);
            Assert.Same(one, wd.ActualPage);
            Assert.Equal(new[] { "Title one", "Action one", "About one" },
                         new[] { wd.WindowTitle, wd.ActionName, wd.ActionDescription });
            Assert.NotNull(wd.HeaderImage);

            // Three adds are expected to be refused: a second page with no previous page, a page
            // created for another dialog, and page two added a second time.
            var secondStart = new BasePage(wd, "two");
            secondStart.Initialize(null, two);
            Assert.Throws<PageInsertException>(() => wd.PageAdd(secondStart));
            var foreign = new BasePage(TestWizard.Create(), "two");
            foreign.Initialize(one, null);
            Assert.Throws<PageInsertException>(() => wd.PageAdd(foreign));
            wd.PageAdd(two);
            Assert.Throws<PageInsertException>(() => wd.PageAdd(two));

            // Inserting at index 1 puts three between one and two.
            wd.PageInsert(1, three);
            Assert.Equal(3, wd.PagesCount);
            Assert.Same(three, wd.PagesList[1]);
            Assert.True(wd.PagesContains(three.Information.Id));
            // The page's id is swapped out and then restored, showing that lookup and removal by
            // Guid go through Information.Id.
            Guid id = three.Information.Id;
            three.Information.Id = Guid.Empty;
            Assert.False(wd.PagesContains(Guid.Empty));
            Assert.False(wd.PageRemove(Guid.Empty));
            three.Information.Id = id;
            Assert.True(wd.PageRemove(three.Information.Id));
            Assert.False(wd.PageRemove(three.Information.Id));
            Assert.False(wd.PagesContains(three));
            // Removing index 0 drops page one, so page two moves to the front.
            wd.PageRemoveAt(0);
            Assert.Same(two, wd.PagesList[0]);
            Assert.True(wd.PageRemove(two));
            Assert.False(wd.PageRemove(two));
            wd.PageAdd(two);
            wd.PagesClear();
            Assert.Equal(0, wd.PagesCount);
        }

        [Fact]
        public void RunNextAndRunBackFollowLinkedPages()
        {
            var wd = TestWizard.Create();
            BasePage one = new BasePage(wd, "one"), two = new BasePage(wd, "two"), three = new BasePage(wd, "two");
            TestWizard.Link(wd, one, two, three);
            int closed = 0;
            wd.CloseEvent += delegate { closed++; };

            // Two RunNext calls move from one through two to three, and PreviousPage follows each
            // move.
            wd.RunNext();
            wd.RunNext();
            Assert.Same(three, wd.ActualPage);
            Assert.Same(two, wd.PreviousPage);
            wd.RunBack();
            Assert.Same(two, wd.ActualPage);
            Assert.Same(one, wd.PreviousPage);
            wd.RunNext();
            Assert.Equal(0, closed);
            // RunNext on the last page raises CloseEvent instead of moving on.
            wd.RunNext();
            Assert.Equal(1, closed);

            // Once page one is removed, the first RunBack reaches two, and the next RunBack fails
            // with one's Information while ActualPage stays on two.
            wd.PageRemove(one);
            wd.RunBack();
            var ex = Assert.Throws<PageNotFoundException>(() => wd.RunBack());
            Assert.Same(one.Information, ex.Information);
            Assert.Same(two, wd.ActualPage);
        }

        [Fact]
        public void WorkCancelAsksEveryEarlierPage()
        {
            var wd = TestWizard.Create();
            BasePage one = new BasePage(wd, "one"), two = new RefusingPage(wd), three = new BasePage(wd, "two");
            TestWizard.Link(wd, one, two, three);
            wd.RunNext();
            wd.RunNext();
            int oneCancelled = 0, threeCancelled = 0;
            one.GoCancel += delegate { oneCancelled++; };
            three.GoCancel += delegate { threeCancelled++; };

            // From page three, WorkCancel is expected to return false, with GoCancel raised once
            // on page one and never on page three.
            Assert.False(wd.WorkCancel());
            Assert.Equal(1, oneCancelled);
            Assert.Equal(0, threeCancelled);
        }
    }
}
