/*
 * A wizard page control that keeps lists of its back and next pages, flags for being the start or
 * final page, and its header texts, and raises a named event at each step of its life. Initialize
 * must come before RunBack and RunNext, which read the lists it builds. Each Initialize overload
 * reduces its arguments to back and next PageInformationCollection lists, sets IsStart or IsFinal
 * when a side is empty, and then loads the window title, action texts and header image from the
 * dialog's XML stream. RunBack and RunNext run the matching WorkBefore hook and return the
 * neighbour to move to, or null to stay. Subclasses override the virtual Work hooks and IsValid to
 * veto or extend these steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VallaVan.Exceptions;
using VallaVan.Interfaces;

namespace VallaVan.Pages
{
    /// <summary>
    /// Base class for wizard pages.
    /// </summary>
    public class BasePage : UserControl, IEvents
    {
        #region Private fields

        private string actionName;
        private string actionDescription;
        /// <summary>
        /// Neighbour lists; null until Initialize runs, and replaced on every Initialize call.
        /// </summary>
        private PageInformationCollection backPages;
        private bool alwaysOnTop = false;
        private Image headerImage;
        private readonly PageInformation information;
        /// <summary>
        /// isFinal and isStart are only ever set to true, by Initialize when the next or back side
        /// is empty; a later Initialize with neighbours leaves them true.
        /// </summary>
        private bool isFinal = false;
        private bool isStart = false;
        private PageInformationCollection nextPages;
        /// <summary>
        /// Owning dialog, which supplies the XML stream and language used by ReadBasicSettings.
        /// </summary>
        private readonly WizardDialog wd;
        private string windowTitle;
        /// <summary>
        /// Set by every Initialize overload before the settings are read, so it is true even if
        /// ReadBasicSettings then throws.
        /// </summary>
        private bool wasInit = false;

        #endregion

        #region Public event fileds

        public event EventHandler Initialization;
        public event EventHandler GoBack;
        public event EventHandler GoNext;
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

        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set Header action name.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set Header action name")]
        public string ActionName
        {
            get { return actionName; }
            set
            {
                // No equality check: the change event is raised on every assignment, including the
                // ones ReadBasicSettings makes during Initialize, and after the field is stored,
                // so handlers see the new value.
                actionName = value;
                WizardDialog.InvokeEvent(ActionNameChange);
            }
        }

        /// <summary>
        /// Get/Set Header description text.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set Header description text")]
        public string ActionDescription
        {
            get { return actionDescription; }
            set
            {
                actionDescription = value;
                WizardDialog.InvokeEvent(ActionDescriptionChange);
            }
        }

        /// <summary>
        /// Get/Set Window always on top.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set Window always on top")]
        public bool AlwaysOnTop
        {
            get { return alwaysOnTop; }
            set
            {
                alwaysOnTop = value;
                WizardDialog.InvokeEvent(AlwaysOnTopChange);
            }
        }

        /// <summary>
        /// Get collection of back pages.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get collection of back pages")]
        public PageInformationCollection BackPages
        {
            get { return backPages; }
        }

        /// <summary>
        /// Defaults to Cancel alone; its setter stores the value without raising any event, unlike
        /// the header properties.
        /// </summary>
        private WindowButtons dialogButtons = WindowButtons.Cancel;

        /// <summary>
        /// Get/Set whitch dialog buttons are enabled.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set whitch dialog buttons are enabled")]
        public WindowButtons DialogButtons
        {
            get { return dialogButtons; }
            set { dialogButtons = value; }
        }

        /// <summary>
        /// Get/Set Header image with size=492x70
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set Header image with size=492x70")]
        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                // ReadBasicSettings writes the field directly, so an image loaded from XML does
                // not raise HeaderImageChange.
                headerImage = value;
                WizardDialog.InvokeEvent(HeaderImageChange);
            }
        }

        /// <summary>
        /// Get page information.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get page information")]
        public PageInformation Information
        {
            get { return information; }
        }

        /// <summary>
        /// Get Is Final information.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get Is Final information")]
        public bool IsFinal
        {
            get { return isFinal; }
        }

        /// <summary>
        /// Get Is Start information.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get Is Start information")]
        public bool IsStart
        {
            get { return isStart; }
        }

        /// <summary>
        /// Get collection of next pagex.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get collection of next pagex")]
        public PageInformationCollection NextPages
        {
            get { return nextPages; }
        }

        /// <summary>
        /// Get true if page was initialized.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get true if page was initialized")]
        public bool WasInit
        {
            get { return wasInit; }
        }

        /// <summary>
        /// Get WizardDialog property
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get WizardDialog property")]
        public WizardDialog Wd
        {
            get { return wd; }
        }

        /// <summary>
        /// Get/Set Window Title.
        /// </summary>
        [Category("Base Page Attribute")]
        [Description("Get/Set Window Title")]
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                WizardDialog.InvokeEvent(WindowTitleChange);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Base page constructor 
        /// </summary>
        public BasePage()
        { }

        /// <summary>
        /// Base page constructor
        /// </summary>
        /// <param name="wd">Facade class</param>
        public BasePage(WizardDialog wd)
        {
            // Each dialog-taking constructor gives the page a fresh Guid, so two pages with the
            // same name still have distinct ids; the parameterless constructor sets neither wd nor
            // information and skips InitializeComponent.
            this.wd = wd;
            information = new PageInformation(Guid.NewGuid(), String.Empty);

            InitializeComponent();
        }

        /// <summary>
        /// Base page constructor
        /// </summary>
        /// <param name="wd">Facade class</param>
        /// <param name="name">Page name</param>
        public BasePage(WizardDialog wd, string name)
        {
            this.wd = wd;
            information = new PageInformation(Guid.NewGuid(), name);

            InitializeComponent();
        }

        /// <summary>
        /// Base page constructor
        /// </summary>
        /// <param name="wd">Facade class</param>
        /// <param name="name">Page name</param>
        /// <param name="dialogButtons">Enabled dialog buttons</param>
        public BasePage(WizardDialog wd, string name, WindowButtons dialogButtons)
        {
            this.wd = wd;
            information = new PageInformation(Guid.NewGuid(), name);
            // Assigned before InitializeComponent, which only sets Name and Size and so does not
            // undo it.
            DialogButtons = dialogButtons;

            InitializeComponent();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Converts each page to its Information and keeps null as null, so a missing neighbour
        /// makes the page start or final. It calls the virtual PageInformation overload, so a
        /// subclass override of that overload runs on this path too.
        /// </summary>
        public virtual bool Initialize(BasePage backPage, BasePage nextPage)
        {
            return Initialize(backPage == null ? null : backPage.Information,
                              nextPage == null ? null : nextPage.Information);
        }

        /// <summary>
        /// Single-neighbour form: wraps each non-null argument in a fresh one-item collection.
        /// </summary>
        public virtual bool Initialize(PageInformation backPage, PageInformation nextPage)
        {
            // Raised before any state changes, so handlers still see the previous lists and flags.
            WizardDialog.InvokeEvent(Initialization);

            wasInit = true;

            backPages = new PageInformationCollection();
            if (backPage != null)
                BackPages.Add(backPage);

            nextPages = new PageInformationCollection();
            if (nextPage != null)
                NextPages.Add(nextPage);

            // Example: Initialize(infoA, null) gives BackPages [infoA], an empty NextPages and
            // IsFinal true, and leaves IsStart unchanged.
            if (nextPage == null)
            {
                isFinal = true;
            }

            if (backPage == null)
            {
                isStart = true;
            }

            // Needs wd to be set; the lookup uses this page's runtime type name, Information.Name
            // and the dialog language.
            ReadBasicSettings(wd.InitXmlStream);

            return (true);
        }

        /// <summary>
        /// A null collection becomes an empty list, so the overload called below marks that side as
        /// start or final. Each item is cast to BasePage by the foreach.
        /// </summary>
        public virtual bool Initialize(PageCollection pagesBack, PageCollection pagesNext)
        {
            var backColl = new PageInformationCollection();
            var nextColl = new PageInformationCollection();

            if (pagesBack != null)
                foreach (BasePage p in pagesBack)
                    backColl.Add(p.Information);

            if (pagesNext != null)
                foreach (BasePage p in pagesNext)
                    nextColl.Add(p.Information);

            // Calls the PageInformationCollection overload rather than the single-item one, so
            // overrides of the PageInformation overload do not run on this path.
            return Initialize(backColl, nextColl);
        }

        /// <summary>
        /// Stores the given collections themselves, not copies, so later changes by the caller show
        /// up in BackPages and NextPages; null is kept as null.
        /// </summary>
        public virtual bool Initialize(PageInformationCollection backPage, PageInformationCollection nextPage)
        {
            WizardDialog.InvokeEvent(Initialization);

            wasInit = true;
            backPages = backPage;
            nextPages = nextPage;

            // Null and empty both count as having no neighbour: an empty back list with two next
            // pages gives IsStart true and leaves IsFinal unchanged.
            if (backPage == null || backPage.Count == 0)
            {
                isStart = true;
            }

            if (nextPage == null || nextPage.Count == 0)
            {
                isFinal = true;
            }

            ReadBasicSettings(wd.InitXmlStream);

            return (true);
        }

        public virtual PageInformation RunBack()
        {
            // GoBack is raised even when WorkBeforeBack then vetoes the step.
            WizardDialog.InvokeEvent(GoBack);
            if (!WorkBeforeBack())
                return (null);

            // Only a single, unambiguous target is returned. With two back pages or none the
            // result is null, the same as a veto, so a caller cannot tell these cases apart by the
            // return value.
            if (backPages.Count == 1)
            {
                return backPages[0];
            }

            return (null);
        }

        public virtual PageInformation RunNext()
        {
            // Mirrors RunBack using GoNext, WorkBeforeNext and NextPages: one next page B returns
            // B, while two next pages return null.
            WizardDialog.InvokeEvent(GoNext);
            if (!WorkBeforeNext())
                return (null);

            if (nextPages.Count == 1)
            {
                return nextPages[0];
            }

            return (null);
        }

        public virtual bool WorkBeforeShow()
        {
            // Each default hook raises its event and returns true; an override returns false to
            // stop the step, and RunBack and RunNext honour the WorkBefore results this way.
            WizardDialog.InvokeEvent(BeforeShow);
            return true;
        }

        public virtual bool WorkAfterShow()
        {
            WizardDialog.InvokeEvent(AfterShow);
            return true;
        }

        public virtual bool WorkBeforeNext()
        {
            WizardDialog.InvokeEvent(BeforeNext);
            return true;
        }

        public virtual bool WorkBeforeBack()
        {
            WizardDialog.InvokeEvent(BeforeBack);
            return true;
        }

        public virtual bool WorkCancel()
        {
            WizardDialog.InvokeEvent(GoCancel);
            return true;
        }

        /// <summary>
        /// Work on page validation.
        /// </summary>
        /// <returns>Validation state.</returns>
        public virtual bool IsValid()
        {
            return true;
        }

        public override string ToString()
        {
            // Needs information, which only the dialog-taking constructors create.
            return information.ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // BasePage
            // 
            Name = "BasePage";
            Size = new Size(492, 251);
            ResumeLayout(false);
        }

        private void ReadBasicSettings(Stream xmlFileStream)
        {
            // Built from the runtime type name, the page name and the language. For example, a
            // ProgressPage named setup with language en reads
            // /Wizard/ProgressPage[@name='setup']/Language[@type='en']/WindowTitle.
            var xPath = string.Format("/Wizard/{0}[@name='{1}']/Language[@type='{2}']/WindowTitle",
                                      GetType().Name, Information.Name, Wd.Language);
            // Assigned through the properties, so each of the three texts raises its change event.
            WindowTitle = WizardDialog.ReadFromXml(xmlFileStream, xPath);

            xPath = string.Format("/Wizard/{0}[@name='{1}']/Language[@type='{2}']/ActionName",
                                  GetType().Name, Information.Name, Wd.Language);
            ActionName = WizardDialog.ReadFromXml(xmlFileStream, xPath);

            xPath = string.Format("/Wizard/{0}[@name='{1}']/Language[@type='{2}']/ActionDescription",
                                  GetType().Name, Information.Name, Wd.Language);
            ActionDescription = WizardDialog.ReadFromXml(xmlFileStream, xPath);

            xPath = string.Format("/Wizard/{0}[@name='{1}']/Language[@type='{2}']/HeaderImagePath",
                                  GetType().Name, Information.Name, Wd.Language);
            // An empty or missing path clears the header image; any other path is opened as a
            // Bitmap from the file system.
            var imagePath = WizardDialog.ReadFromXml(xmlFileStream, xPath);
            try
            {
                if (String.IsNullOrEmpty(imagePath))
                {
                    headerImage = null;
                }
                else
                {
                    headerImage = new Bitmap(imagePath);
                }
            }
            catch (Exception ex)
            {
                // Any failure to load the bitmap, such as a missing file or unreadable image, is
                // rethrown as InitException for this page, with the original as the inner
                // exception.
                throw new InitException(this, ex.Message, ex);
            }
        }

        #endregion
    }
}
