using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using VallaVan.Exceptions;
using VallaVan.Interfaces;
using VallaVan.Pages;

namespace VallaVan
{
    /// <summary>
    /// Main class that wrap all pages and provedit basic methods and eventual waiting for Wizard
    /// </summary>
    public class WizardDialog : IEvents
    {
        /// <summary>
        /// Identification of current Wizard
        /// </summary>
        private readonly Guid id;
        /// <summary>
        /// Current used language
        /// </summary>
        private string language;
        /// <summary>
        /// Is there some startpage defined in actual Wizard
        /// </summary>
        private bool haveStartPage = false;
        /// <summary>
        /// XML stream used for read data information about the Wizard and pages
        /// </summary>
        private readonly Stream initXmlStream;
        /// <summary>
        /// List of all pages in actual Wizard
        /// </summary>
        private readonly PageCollection pages = new PageCollection();
        /// <summary>
        /// Reference on page selected as actual in actual Wizard. When this reference is set, then WindowTitle,
        /// ActionName, ActionDescription and AlwaysOnTop properties are set by data from selected page.
        /// <see cref="BasePage.WindowTitle"/>
        /// <see cref="BasePage.ActionName"/>
        /// <see cref="BasePage.ActionDescription"/>
        /// <see cref="BasePage.AlwaysOnTop"/>
        /// </summary>
        /// <seealso cref="WindowTitle"/>
        /// <seealso cref="ActionName"/>
        /// <seealso cref="ActionDescription"/>
        /// <seealso cref="AlwaysOnTop"/>
        private BasePage actualPage = null;
        /// <summary>
        /// List of already visited pages in actual Wizard
        /// </summary>
        private readonly PageCollection previousPages = new PageCollection();
        /// <summary>
        /// Value for Window title property. It has impact on title of MainWindow. Value can be changed when
        /// actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        private string windowTitle;
        /// <summary>
        /// Value for Action name property. It has impact on first label in content of MainWindows. Value can be
        /// changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        private string actionName;
        /// <summary>
        /// Value for Action description property. It has impact on second label in content of MainWindows. Value
        /// can be changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        private string actionDescription;
        /// <summary>
        /// Value for Header Image property. It has impact on image in top right corner of MainWindow.
        /// Value can be changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        private Image headerImage;
        /// <summary>
        /// Value for Always on Top property. It has impact on MainWindow window. Value can be changed when
        /// actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        private bool alwaysOnTop = false;
        /// <summary>
        /// Value for the text on Next button. Value can be change only by user
        /// </summary>
        private string backButtonText;
        /// <summary>
        /// Value for the text on Next button. Value can be change only by user
        /// </summary>
        private string nextButtonText;
        /// <summary>
        /// Value for the text on Finish button. Value can be change only by user
        /// </summary>
        private string finishButtonText;
        /// <summary>
        /// Value for the text on Cancel button. Value can be change only by user
        /// </summary>
        private string cancelButtonText;
        /// <summary>
        /// Value of msg that will appear after click on Cancel button
        /// </summary>
        private string cancelWizardMsg;
        /// <summary>
        /// Value for the text on Wizard Header form
        /// </summary>
        private string wizardHeaderMsg;
        /// <summary>
        /// Value of DoubleBuffered of MainWindow
        /// </summary>
        private bool doubleBuffered;
        /// <summary>
        /// Value of Enabled of MainWindow
        /// </summary>
        private bool enabled;
        /// <summary>
        /// Value of Icon of MainWindow
        /// </summary>
        private Icon windowIcon;
        /// <summary>
        /// Value for showing Icon in MainWindow
        /// </summary>
        private bool showIcon;
        /// <summary>
        /// Value for showing MainWindow on the task bar
        /// </summary>
        private bool showInTaskBar;
        /// <summary>
        /// Value of position where MainWindow should be shown.
        /// </summary>
        private FormStartPosition startPosition;

        /// <summary>
        /// Event receipe before initialization process
        /// </summary>
        public event EventHandler Initialization;
        /// <summary>
        /// Event thrown when GoBack method is called
        /// </summary>
        public event EventHandler GoBack;
        /// <summary>
        /// Event thrown when GoNext method is called
        /// </summary>
        public event EventHandler GoNext;
        /// <summary>
        /// Event thrown when GoCancel method is called
        /// </summary>
        public event EventHandler GoCancel;
        public event EventHandler BeforeShow;
        public event EventHandler AfterShow;
        public event EventHandler BeforeNext;
        public event EventHandler BeforeBack;
        public event EventHandler WindowTitleChange;
        public event EventHandler ActionNameChange;
        public event EventHandler ActionDescriptionChange;
        public event EventHandler HeaderImageChange;
        public event EventHandler AlwaysOnTopChange;
        public event EventHandler PageHelpChange;
        public event EventHandler ActualPageChange;
        public event EventHandler CloseEvent;
        public event EventHandler BackButtonTextChange;
        public event EventHandler NextButtonTextChange;
        public event EventHandler FinishButtonTextChange;
        public event EventHandler CancelButtonTextChange;
        public event EventHandler DoubleBufferedChange;
        public event EventHandler EnableChange;
        public event EventHandler WindowIconChange;
        public event EventHandler ShowIconChange;
        public event EventHandler ShowInTaskBarChange;
        public event EventHandler StartPositionChange;

        /// <summary>
        /// Identification of current Wizard
        /// </summary>
        public Guid Id
        {
            get { return id; }
        }

        /// <summary>
        /// Read value of actual number of pages in the Wizard
        /// </summary>
        public int PagesCount { get { return PagesList.Count; } }

        /// <summary>
        /// List of pages in the Wizard
        /// </summary>
        public PageCollection PagesList { get { return pages; } }

        /// <summary>
        /// Value of actual language
        /// </summary>
        public string Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Reference on page selected as actual in actual Wizard. When this reference is set, then WindowTitle,
        /// ActionName, ActionDescription and AlwaysOnTop properties are set by data from selected page.
        /// <see cref="BasePage.WindowTitle"/>
        /// <see cref="BasePage.ActionName"/>
        /// <see cref="BasePage.ActionDescription"/>
        /// <see cref="BasePage.AlwaysOnTop"/>
        /// </summary>
        /// <seealso cref="WindowTitle"/>
        /// <seealso cref="ActionName"/>
        /// <seealso cref="ActionDescription"/>
        /// <seealso cref="AlwaysOnTop"/>
        public BasePage ActualPage
        {
            get { return actualPage; }
            set
            {
                // The field is assigned and ActualPageChange raised before the page is read, so
                // handlers already see the new page; a null value throws at the next line.
                actualPage = value;
                InvokeEvent(ActualPageChange);

                // Empty page values keep the previous title, name and description instead of
                // blanking them, so pages can inherit text from earlier pages.
                if (!string.IsNullOrEmpty(actualPage.WindowTitle))
                    WindowTitle = actualPage.WindowTitle;
                if (!string.IsNullOrEmpty(actualPage.ActionName))
                    ActionName = actualPage.ActionName;
                if (!string.IsNullOrEmpty(actualPage.ActionDescription))
                    ActionDescription = actualPage.ActionDescription;
                
                // The header image is copied even when null, so a page without an image clears the
                // one shown before.
                HeaderImage = actualPage.HeaderImage;

                // AlwaysOnTopChange is raised only when the value really differs, to avoid
                // re-applying TopMost on every page change.
                if (actualPage.AlwaysOnTop != alwaysOnTop)
                    AlwaysOnTop = actualPage.AlwaysOnTop;

                // Raised last so help handlers run after all header values for the new page are in
                // place.
                InvokeEvent(PageHelpChange);
            }
        }

        /// <summary>
        /// Returns last wisited page. Not work as stack!
        /// </summary>
        public BasePage PreviousPage
        {
            get
            {
                if (previousPages.Count > 0)
                {
                    // Returns the most recently recorded page without removing it; RunBack is what
                    // removes entries.
                    return previousPages[previousPages.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Value for Window title property. It has impact on title of MainWindow. Value can be changed when
        /// actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                InvokeEvent(WindowTitleChange);
            }
        }

        /// <summary>
        /// Value for Action name property. It has impact on first label in content of MainWindows. Value can be
        /// changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        public string ActionName
        {
            get { return actionName; }
            set
            {
                actionName = value;
                InvokeEvent(ActionNameChange);
            }
        }

        /// <summary>
        /// Value for Action description property. It has impact on second label in content of MainWindows. Value
        /// can be changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        public string ActionDescription
        {
            get { return actionDescription; }
            set
            {
                actionDescription = value;
                InvokeEvent(ActionDescriptionChange);
            }
        }

        /// <summary>
        /// Value for Header Image property. It has impact on image in top right corner of MainWindow.
        /// Value can be changed when actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                headerImage = value;
                InvokeEvent(HeaderImageChange);
            }
        }

        /// <summary>
        /// Value for Always on Top property. It has impact on MainWindow window. Value can be changed when
        /// actual page will be set or by user
        /// </summary>
        /// <seealso cref="ActualPage"/>
        public bool AlwaysOnTop
        {
            get { return alwaysOnTop; }
            set
            {
                alwaysOnTop = value;
                InvokeEvent(AlwaysOnTopChange);
            }
        }

        /// <summary>
        /// Value for the text on Next button. Value can be change only by user
        /// </summary>
        public string BackButtonText
        {
            get { return backButtonText; }
            set
            {
                backButtonText = value;
                InvokeEvent(BackButtonTextChange);
            }
        }

        /// <summary>
        /// Value for the text on Next button. Value can be change only by user
        /// </summary>
        public string NextButtonText
        {
            get { return nextButtonText; }
            set
            {
                nextButtonText = value;
                InvokeEvent(NextButtonTextChange);
            }
        }

        /// <summary>
        /// Value for the text on Finish button. Value can be change only by user
        /// </summary>
        public string FinishButtonText
        {
            get { return finishButtonText; }
            set
            {
                finishButtonText = value;
                InvokeEvent(FinishButtonTextChange);
            }
        }

        /// <summary>
        /// Value for the text on Cancel button. Value can be change only by user
        /// </summary>
        public string CancelButtonText
        {
            get { return cancelButtonText; }
            set
            {
                cancelButtonText = value;
                InvokeEvent(CancelButtonTextChange);
            }
        }

        /// <summary>
        /// Value of msg that will appear after click on Cancel button
        /// </summary>
        public string CancelWizardMsg
        {
            get { return cancelWizardMsg; }
            set
            {
                cancelWizardMsg = value;
            }
        }

        /// <summary>
        /// Value for the text on Wizard Header form
        /// </summary>
        public string WizardHeaderMsg
        {
            get { return wizardHeaderMsg; }
            set
            {
                wizardHeaderMsg = value;
            }
        }

        /// <summary>
        /// Value of DoubleBuffered of MainWindow
        /// </summary>
        public bool DoubleBuffered
        {
            get { return doubleBuffered; }
            set
            {
                doubleBuffered = value;
                InvokeEvent(DoubleBufferedChange);
            }
        }

        /// <summary>
        /// Value of Enabled of MainWindow
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                InvokeEvent(EnableChange);
            }
        }

        /// <summary>
        /// Value of Icon of MainWindow
        /// </summary>
        public Icon WindowIcon
        {
            get { return windowIcon; }
            set
            {
                windowIcon = value;
                InvokeEvent(WindowIconChange);
            }
        }

        /// <summary>
        /// Value for showing Icon in MainWindow
        /// </summary>
        public bool ShowIcon
        {
            get { return showIcon; }
            set
            {
                showIcon = value;
                InvokeEvent(ShowIconChange);
            }
        }

        /// <summary>
        /// Value for showing MainWindow on the task bar
        /// </summary>
        public bool ShowInTaskBar
        {
            get { return showInTaskBar; }
            set
            {
                showInTaskBar = value;
                InvokeEvent(ShowInTaskBarChange);
            }
        }

        /// <summary>
        /// Value of position where MainWindow should be shown.
        /// </summary>
        public FormStartPosition StartPosition
        {
            get { return startPosition; }
            set
            {
                startPosition = value;
                InvokeEvent(StartPositionChange);
            }
        }

        /// <summary>
        /// Read value of XML stream for loading a basic data for the Wizard and pages
        /// </summary>
        public Stream InitXmlStream { get { return initXmlStream; } }

        /// <summary>
        /// Init a new instance of the Wizard with stream as input for reading data
        /// </summary>
        /// <param name="xmlStream">Stream as input for reading data</param>
        /// <param name="language">Language</param>
        public WizardDialog(Stream xmlStream, string language)
        {
            // Every wizard gets a fresh id; pages must be built against this instance, which
            // PageAdd checks through page.Wd.Id.
            id = Guid.NewGuid();
            initXmlStream = xmlStream;

            ReadBasicSettings(initXmlStream, language);
        }

        /// <summary>
        /// Init a new instance of the Wizard with file path as input for reading data
        /// </summary>
        /// <param name="initXmlFilePath">Path of input XML file</param>
        /// <param name="language">Language</param>
        public WizardDialog(string initXmlFilePath, string language)
        {
            id = Guid.NewGuid();
            // The file is read into memory and closed; ReadFromXml re-reads the stream from the
            // start on each lookup.
            initXmlStream = new MemoryStream(File.ReadAllBytes(initXmlFilePath));
            
            ReadBasicSettings(initXmlStream, language);
        }

        /// <summary>
        /// Read basic settings from XML file stream
        /// </summary>
        /// <param name="xmlFileStream">Stream object for reading data</param>
        /// <param name="lang">Value of reading language</param>
        private void ReadBasicSettings(Stream xmlFileStream, string lang)
        {
            // Language is stored before the XPath strings are built, since each one selects the
            // Language node by this value.
            language = lang;

            // due to compatibility read BackButtonName instead BackButtonText
            string xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/BackButtonName", GetType().Name, language);
            string str = ReadFromXml(xmlFileStream, xpath);
            // Button texts are only overwritten when the XML provides a value; a missing node
            // returns an empty string and leaves the text unset.
            if (!string.IsNullOrEmpty(str))
            {
                BackButtonText = str;
            }

            // due to compatibility read NextButtonName instead NextButtonText
            xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/NextButtonName", GetType().Name, language);
            str = ReadFromXml(xmlFileStream, xpath);
            if (!string.IsNullOrEmpty(str))
            {
                NextButtonText = str;
            }

            // due to compatibility read FinishButtonName instead FinishButtonText
            xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/FinishButtonName", GetType().Name, language);
            str = ReadFromXml(xmlFileStream, xpath);
            if (!string.IsNullOrEmpty(str))
            {
                FinishButtonText = str;
            }

            // due to compatibility read CancelButtonName instead CancelButtonText
            xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/CancelButtonName", GetType().Name, language);
            str = ReadFromXml(xmlFileStream, xpath);
            if (!string.IsNullOrEmpty(str))
            {
                CancelButtonText = str;
            }

            xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/CancelWizardMsg", GetType().Name, language);
            // Unlike the button texts, these two are always assigned and become an empty string
            // when the node is missing.
            CancelWizardMsg = ReadFromXml(xmlFileStream, xpath);

            xpath = string.Format("/Wizard/{0}/Language[@type='{1}']/WizardHeaderMsg", GetType().Name, language);
            WizardHeaderMsg = ReadFromXml(xmlFileStream, xpath);

            // Raised at the end of construction, so only handlers attached from a subclass
            // constructor or base initialisers can observe it.
            InvokeEvent(Initialization);
        }

        /// <summary>
        /// Add Page to Wizard. Page must be successfully initialize and there is no another page defined as a start with
        /// the same GUID. Wizard can not contains a pages with the same GUID
        /// </summary>
        /// <param name="page">New page that inherit from BasePage, the page should be successfully initialize</param>
        public void PageAdd(BasePage page)
        {
            if (page == null)
            {
                throw new PageInsertException(page, pages, "Page is null");
            }

            if (!page.WasInit)
            {
                throw new PageInsertException(page, pages, "Page must be initialized before add");
            }

            // Only one start page is allowed; the start page becomes the actual page as soon as it
            // is added.
            if (page.IsStart && haveStartPage)
            {
                throw new PageInsertException(page, pages, "There is another start page for dialog");
            }

            // Checked before the start page is taken, so a page from another wizard never becomes
            // the actual page.
            if (!page.Wd.Id.Equals(id))
            {
                throw new PageInsertException(page, pages, "Page not belong to current Wizard Dialog");
            }

            // ActualPage is set before the duplicate check below, so re-adding an already added
            // start page would change state before throwing.
            if (!haveStartPage && page.IsStart)
            {
                haveStartPage = true;
                ActualPage = page;
            }

            if (PagesList.Contains(page))
            {
                throw new PageInsertException(page, pages, "Page already exist in PagesList");
            }

            PagesList.Add(page);
        }

        /// <summary>
        /// Remove all pages from the Wizard
        /// </summary>
        public void PagesClear()
        {
            // Only the page list is cleared; the actual page, visited history and start page flag
            // are kept.
            PagesList.Clear();
        }

        /// <summary>
        /// Insert Page into specified index into Pages list. Page should be correctly initialize
        /// and GUID must be set to non empty GUID. GUID must not be the same like another page in Wizard.
        /// </summary>
        /// <param name="index">Index of list where the page should be inserted</param>
        /// <param name="item">New page</param>
        public void PageInsert(int index, BasePage item)
        {
            // Unlike PageAdd, this does no initialisation, start page or ownership checks.
            PagesList.Insert(index, item);
        }

        /// <summary>
        /// Remove specific page from Wizard
        /// </summary>
        /// <param name="item">Page that implements BasePage</param>
        /// <returns>True if page was found and removed</returns>
        public bool PageRemove(BasePage item)
        {
            return PagesList.Remove(item);
        }

        /// <summary>
        /// Remove page by specified GUID from Wizard
        /// </summary>
        /// <param name="key">GUID that must be find. If the GUID is Empty there will be not try to find</param>
        /// <returns>True if GUID was find and page successfully removed from the Wizard</returns>
        public bool PageRemove(Guid key)
        {
            return PagesList.Remove(key);
        }

        /// <summary>
        /// Remove page from Wizard by specified index
        /// </summary>
        /// <param name="index">Index where should be page removed</param>
        public void PageRemoveAt(int index)
        {
            PagesList.RemoveAt(index);
        }

        /// <summary>
        /// Try to find page in Wizard
        /// </summary>
        /// <param name="item">Page implements BasePage</param>
        /// <returns>True if page is in Wizard else false</returns>
        public bool PagesContains(BasePage item)
        {
            return PagesList.Contains(item);
        }

        /// <summary>
        /// Try to find page in Wizard by specified GUID. Wizard must be contains GUID must be empty
        /// </summary>
        /// <param name="key">Value of GUID that should be find. GUID must not be empty</param>
        /// <returns>True if GUID is contains in Wizard</returns>
        public bool PagesContains(Guid key)
        {
            return PagesList.Contains(key);
        }

        /// <summary>
        /// Process for pressing the Back button
        /// </summary>
        public void RunBack()
        {
            // Both events fire even when there is no actual page or the page refuses to go back.
            InvokeEvent(BeforeBack);
            InvokeEvent(GoBack);

            if (ActualPage == null)
            {
                return;
            }

            // A null result means the page does not allow going back and nothing changes.
            PageInformation backPageInfo = ActualPage.RunBack();
            if (backPageInfo == null)
                return;

            if (PagesList.Contains(backPageInfo.Id))
            {
                // The target is dropped from the history so a later Next can record it again at
                // the end.
                if (previousPages.Contains(backPageInfo.Id))
                {
                    previousPages.Remove(backPageInfo.Id);
                }

                ActualPage = PagesList[backPageInfo.Id];
            }
            else
            {
                throw new PageNotFoundException(backPageInfo, PagesList,
                    "Back page not found in list of added pages");
            }
        }

        /// <summary>
        /// Process for pressing the Next button
        /// </summary>
        public void RunNext()
        {
            InvokeEvent(BeforeNext);
            InvokeEvent(GoNext);

            if (ActualPage == null)
            {
                return;
            }

            // A null next page means the current page is the last step or is not ready to move on.
            PageInformation nextPageInfo = ActualPage.RunNext();
            if (nextPageInfo == null)
            {
                // The wizard closes only from a final page that also passes validation; otherwise
                // Next does nothing.
                if (ActualPage.IsFinal && ActualPage.IsValid())
                {
                    InvokeEvent(CloseEvent);
                }
            }
            else
            {
                if (PagesList.Contains(nextPageInfo.Id))
                {
                    // The page being left is added to the history once; revisiting it does not
                    // duplicate the entry.
                    if (!previousPages.Contains(actualPage))
                    {
                        previousPages.Add(actualPage);
                    }

                    BasePage nextPage = PagesList[nextPageInfo.Id];
                    // WorkBeforeShow runs before the header values switch to the new page, and
                    // WorkAfterShow runs after.
                    nextPage.WorkBeforeShow();
                    ActualPage = nextPage;
                    nextPage.WorkAfterShow();
                }
                else
                {
                    throw new PageNotFoundException(nextPageInfo, PagesList,
                        "Next page not found in list of added pages");
                }
            }
        }

        /// <summary>
        /// Start the Wizard as a modal dialog
        /// </summary>
        /// <returns>Dialog result from closing dialog</returns>
        public DialogResult ShowWizard()
        {
            InvokeEvent(BeforeShow);

            // ShowDialog blocks until the window closes, so AfterShow fires only after the user
            // has finished.
            DialogResult dialogResult;
            using (var window = new MainWindow(this))
            {
                dialogResult = window.ShowDialog();
            }

            InvokeEvent(AfterShow);

            return dialogResult;
        }

        /// <summary>
        /// Start the Wizard as a modal dialog with specific window owner
        /// </summary>
        /// <param name="owner">Parent window</param>
        /// <returns>Dialog result from closing dialog</returns>
        public DialogResult ShowWizard(IWin32Window owner)
        {
            InvokeEvent(BeforeShow);

            DialogResult dialogResult;
            using (var window = new MainWindow(this))
            {
                dialogResult = window.ShowDialog(owner);
            }

            InvokeEvent(AfterShow);

            return dialogResult;
        }

        /// <summary>
        /// Process for Cancel button. This method allow further processes if is there implemented WorkCancel method. Other
        /// methods like RunBack will be not called any more.
        ///  <see cref="IEvents.GoCancel"/> event will be rised.
        /// </summary>
        /// <returns>False when will be any of WorkCancel return false else true;</returns>
        public bool WorkCancel()
        {
            InvokeEvent(GoCancel);

            if (ActualPage == null)
            {
                return true;
            }

            // Starts at the actual page and follows each page's back target, calling WorkCancel on
            // every earlier page; the actual page itself is not asked.
            BasePage page = ActualPage;
            bool retVal = true;
            PageInformation backPageInfo;
            // A chain of back links that loops never ends; a back id that is missing from the list
            // throws from the indexer.
            while (null != (backPageInfo = page.RunBack()))
            {
                page = PagesList[backPageInfo.Id];
                // WorkCancel is called first so every page runs its cancel work even after one has
                // returned false.
                retVal = page.WorkCancel() && retVal;
            }
            return retVal;
        }

        #region Koding helper methods

        /// <summary>
        /// Method for safety calling events
        /// </summary>
        /// <param name="eh">Event for calling</param>
        public static void InvokeEvent(EventHandler eh)
        {
            if (eh != null)
            {
                // Handlers always receive a null sender, so they cannot tell which wizard raised
                // the event.
                eh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Parse specified data specified by xpath value
        /// </summary>
        /// <param name="xmlStream">XML stream</param>
        /// <param name="xpath">Path to specified value</param>
        /// <returns>Parsed string value</returns>
        public static string ReadFromXml(Stream xmlStream, string xpath)
        {
            try
            {
                // The stream is rewound and re-parsed on every call, so it must be seekable and
                // stay open; each lookup parses the whole document again.
                xmlStream.Seek(0, SeekOrigin.Begin);
                var reader = new XmlTextReader(xmlStream);
                // With no resolver, external DTDs and entities are not fetched while parsing.
                reader.XmlResolver = null;
                var doc = new XPathDocument(reader);
                var nav = doc.CreateNavigator();
                var node = nav.SelectSingleNode(xpath);
                if (node != null)
                {
                    return node.Value;
                }
                // A missing node gives an empty string, not null; callers test with IsNullOrEmpty.
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Any parse or XPath error is wrapped with the failing path attached.
                throw new ParseException(xpath, ex.Message, ex);
            }
        }

        /// <summary>
        /// Safely set text for Control
        /// </summary>
        /// <param name="text">Text for control</param>
        /// <param name="control">Control where the text should be set</param>
        public static void SetControlText(string text, Control control)
        {
            if (control.InvokeRequired)
            {
                // Calls back into this method on the control's thread, where InvokeRequired is
                // false and the text is set directly.
                control.Invoke(new Delegates.ControlTextDlg(SetControlText), text, control);
            }
            else
            {
                control.Text = text;
            }
        }

        #endregion
    }
}
