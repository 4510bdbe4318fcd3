using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VallaVan.Pages;
using Xunit;

// Windows are shown on the test thread, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VallaVan.Tests
{
    /// <summary>
    /// Wizard XML and window helpers of the tests
    /// </summary>
    internal static class TestWizard
    {
        private const string Xml = @"<Wizard>
  <WizardDialog><Language type='en'>
    <BackButtonName>Back</BackButtonName><NextButtonName>Next</NextButtonName><FinishButtonName>Finish</FinishButtonName>
    <CancelButtonName>Cancel</CancelButtonName><CancelWizardMsg>Cancel it?</CancelWizardMsg><WizardHeaderMsg>Test wizard</WizardHeaderMsg>
  </Language></WizardDialog>
  <BasePage name='one'><Language type='en'>
    <WindowTitle>Title one</WindowTitle><ActionName>Action one</ActionName><ActionDescription>About one</ActionDescription>
    <HeaderImagePath>header.png</HeaderImagePath>
  </Language></BasePage>
  <BasePage name='two'><Language type='en'><WindowTitle>Title two</WindowTitle><ActionName>Action two</ActionName></Language></BasePage>
  <BasePage name='bad'><Language type='en'><HeaderImagePath>missing.png</HeaderImagePath></Language></BasePage>
  <BrowsePage name='browse'><Language type='en'><EmptyPathMsg>Empty path</EmptyPathMsg></Language></BrowsePage>
</Wizard>";

        static TestWizard()
        {
            // Page 'one' loads its header image from the working folder.
            new Bitmap(8, 8).Save("header.png");
        }

        internal static Stream XmlStream(string xml = Xml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        internal static WizardDialog Create()
        {
            return new WizardDialog(XmlStream(), "en");
        }

        /// <summary>
        /// Link the pages in their order with Initialize and add them to the wizard
        /// </summary>
        internal static void Link(WizardDialog wd, params BasePage[] pages)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Initialize(i > 0 ? pages[i - 1] : null, i < pages.Length - 1 ? pages[i + 1] : null);
                wd.PageAdd(pages[i]);
            }
        }

        /// <summary>
        /// Run a call that opens a modal window and do one step on the top window at each timer tick; a window
        /// still open after the last step is closed, so no test hangs. A step runs outside the tick, so the timer
        /// goes on in a message box that it opens
        /// </summary>
        internal static T Run<T>(Func<T> call, params Action<Form>[] steps)
        {
            int step = 0;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                    if (step < steps.Length)
                    {
                        Action<Form> action = steps[step++];
                        top.BeginInvoke((MethodInvoker) delegate { action(top); });
                    }
                    else
                        top.Close();
                };
                timer.Start();
                return call();
            }
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T) parent.Controls.Find(name, true)[0];
        }

        internal static void Press(Form window, string buttonName)
        {
            Find<Button>(window, buttonName).PerformClick();
        }

        /// <summary>
        /// Press the button of a message box that gives the result; the button is found by its text
        /// </summary>
        internal static void Answer(Form messageBox, DialogResult result)
        {
            messageBox.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == result.ToString()).PerformClick();
        }
    }
}
