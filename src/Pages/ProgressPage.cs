/*
 * A wizard page that runs a background job on a folder chosen on another page and shows its
 * progress. WorkAfterShow resets the bar, label and list, finds the page with BrowsePageId in the
 * dialog, and starts ProgDeleg on a new thread with that page's DirectoryPath. SetInformationList
 * and the progress bar update marshal to the control's thread, so they can be called from the job.
 * Next is allowed only once IsSuccess and IsFinished are both true, and AutoJumpNext moves on by
 * itself at that point. Going back or cancelling aborts a running job and starts ProgDelegCancel
 * on the same folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VallaVan.Delegates;
using VallaVan.Interfaces;

namespace VallaVan.Pages
{
    public class ProgressPage : BasePage
    {
        #region Private fields

        /// <summary>
        /// When true, setting IsFinished and IsSuccess both to true calls Wd.RunNext without user
        /// input.
        /// </summary>
        private bool autoJumpNext = false;

        /// <summary>
        /// Id of the page in Wd.PagesList that supplies the folder; while it is Guid.Empty, no job
        /// is started.
        /// </summary>
        private Guid browsePageId;
        private IContainer components = null;
        private bool isFinished = false;
        private bool isSuccess = false;
        private int percentageValue;
        private ProgressDelegate progDeleg;
        private ProgressDelegate progDelegCancel;
        private string progressText;
        /// <summary>
        /// The latest job or cancel thread; CancelOperation aborts it before starting the next one.
        /// </summary>
        private Thread progressOperation;

        #endregion

        #region Public Properties

        public bool AutoJumpNext
        {
            get { return autoJumpNext; }
            set { autoJumpNext = value; }
        }

        public bool IsFinished
        {
            get { return isFinished; }
            set
            {
                isFinished = value;
                if (isFinished && isSuccess && autoJumpNext)
                {
                    // Called from the job thread if the worker sets this there; RunNext is
                    // marshalled to the window's thread.
                    if (InvokeRequired) Invoke(new MethodInvoker(Wd.RunNext)); else Wd.RunNext();
                }
            }
        }

        public ProgressDelegate ProgDeleg
        {
            get { return progDeleg; }
            set { progDeleg = value; }
        }

        public bool IsSuccess
        {
            get { return isSuccess; }
            set
            {
                // Same check as IsFinished, so whichever of the two is set true last triggers the
                // jump; setting either again while both are true calls RunNext again.
                isSuccess = value;
                if (isFinished && isSuccess && autoJumpNext)
                {
                    if (InvokeRequired) Invoke(new MethodInvoker(Wd.RunNext)); else Wd.RunNext();
                }
            }
        }

        public int PercentageValue
        {
            get { return percentageValue; }
            set
            {
                // For example, 42 shows 42% and sets the bar to 42, while 150 shows 150% but the
                // bar stops at its Maximum.
                percentageValue = value;
                WizardDialog.SetControlText(value + "%", percentageLabel);
                SetPercentageProgressBar(value);
            }
        }

        public Guid BrowsePageId
        {
            get { return browsePageId; }
            set { browsePageId = value; }
        }

        public ProgressDelegate ProgDelegCancel
        {
            get { return progDelegCancel; }
            set { progDelegCancel = value; }
        }

        public string ProgressText
        {
            get { return progressText; }
            set
            {
                progressText = value;
                WizardDialog.SetControlText(value, progressLabel);
            }
        }


        #endregion

        #region Constructors

        public ProgressPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base constructor first runs BasePage's own InitializeComponent; this one then adds
        /// the panel and renames the control to ProgressPage.
        /// </summary>
        public ProgressPage(WizardDialog wd) : base(wd)
        {
            InitializeComponent();
        }

        public ProgressPage(WizardDialog wd, string name) : base(wd, name)
        {
            InitializeComponent();
        }

        public ProgressPage(WizardDialog wd, string name, WindowButtons dialogButtons) : base(wd, name, dialogButtons)
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods

        public void SetInformationList(string item)
        {
            // Off the UI thread, the method re-invokes itself with the same item on the list box's
            // thread and waits for it to finish; selecting the new last item keeps the newest
            // message in view.
            if (informationListBox.InvokeRequired)
            {
                informationListBox.Invoke(new SetInformationDlg(SetInformationList), item);
            }
            else
            {
                informationListBox.Items.Add(item);
                informationListBox.SelectedIndex = informationListBox.Items.Count - 1;
            }
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Only this overload, and the BasePage overload that forwards to it, reads the label text;
        /// the collection overloads skip it. The path names ProgressPage literally, so subclasses
        /// still read ProgressPage elements.
        /// </summary>
        public override bool Initialize(PageInformation backPage, PageInformation nextPage)
        {
            // The base call reads the header settings first and can throw InitException before the
            // label text is read.
            var retVal = base.Initialize(backPage, nextPage);

            var xPath = string.Format("/Wizard/ProgressPage[@name='{0}']/Language[@type='{1}']/ProgressLabelText",
                                      Information.Name, Wd.Language);
            ProgressText = WizardDialog.ReadFromXml(Wd.InitXmlStream, xPath);

            return (retVal);
        }

        public override PageInformation RunBack()
        {
            // Cancellation runs before base.RunBack, so the cancel job starts even if
            // WorkBeforeBack then vetoes going back.
            CancelOperation();

            PageInformation info = base.RunBack();
            if (info != null)
            {
                Console.WriteLine("< Back name: " + info.Name + " id: " + info.Id);
            }
            return info;
        }

        public override PageInformation RunNext()
        {
            // Unless the job has finished successfully, Next does nothing: GoNext is not raised
            // and null is returned.
            if (IsValid())
            {
                PageInformation info = base.RunNext();
                if (info != null)
                {
                    Console.WriteLine("Next > name: " + info.Name + " id: " + info.Id);
                }
                return info;
            }
            return null;
        }

        public override bool WorkAfterShow()
        {
            base.WorkAfterShow();

            // The flags are cleared through their fields, not their setters, so the reset cannot
            // trigger the automatic jump.
            percentageLabel.Text = "0%";
            progressBar.Value = progressBar.Minimum;
            informationListBox.Items.Clear();

            isSuccess = false;
            isFinished = false;

            // Each early false return leaves no job running, and Next stays blocked because both
            // flags are false.
            if (browsePageId.Equals(Guid.Empty))
            {
                return (false);
            }

            if (!Wd.PagesList.Contains(browsePageId))
            {
                return (false);
            }

            BasePage browsePage = Wd.PagesList[browsePageId];

            if (!(browsePage is IDirBrowse))
            {
                return (false);
            }

            // The folder is read once here and passed as the thread's start argument, so later
            // changes on the browse page do not reach this job.
            var progressPath = ((IDirBrowse) browsePage).DirectoryPath;
            progressOperation = new Thread(Worker);
            progressOperation.Start(progressPath);

            return (true);
        }

        public override bool WorkCancel()
        {
            isSuccess = false;
            isFinished = false;

            // BasePage.WorkCancel returns true, so CancelOperation always runs here and its result
            // becomes the return value.
            return base.WorkCancel() && CancelOperation();
        }

        private bool CancelOperation()
        {
            // Abort stops the running job, and Join waits for its end, before the cancel delegate
            // is started on the same folder.
            if (progressOperation != null && progressOperation.IsAlive)
            {
                progressOperation.Abort();
                progressOperation.Join();
            }

            // Returns false without starting a cancel thread when the browse page does not
            // implement IDirBrowse.
            BasePage browsePage = Wd.PagesList[browsePageId];
            if (!(browsePage is IDirBrowse))
            {
                return (false);
            }

            var progressPath = ((IDirBrowse) browsePage).DirectoryPath;
            // The cancel job is kept in progressOperation, so a second cancel aborts it before
            // starting another.
            progressOperation = new Thread(CancelWorker);
            progressOperation.Start(progressPath);

            return (true);
        }

        private void Worker(object path)
        {
            // Runs on the job thread; with no delegate set, the thread ends at once and the flags
            // stay false.
            if (progDeleg != null) progDeleg((string) path);
        }

        private void CancelWorker(object path)
        {
            if (progDelegCancel != null) progDelegCancel((string) path);
        }

        /// <summary>
        /// Work on page validation.
        /// </summary>
        /// <returns>Validation state.</returns>
        public override bool IsValid()
        {
            // Both flags must be true; they are cleared each time the page is shown or cancelled.
            return (IsSuccess && isFinished);
        }

        #endregion

        #region Private methods

        private delegate void SetInformationDlg(string item);

        private delegate void SetPercentageDlg(int value);

        private void SetPercentageProgressBar(int value)
        {
            // Called from another thread, the method re-invokes itself on the bar's thread with
            // the same value.
            if (progressBar.InvokeRequired)
            {
                progressBar.Invoke(new SetPercentageDlg(SetPercentageProgressBar), value);
            }
            else
            {
                // Values at or below Minimum empty the bar; values at or above Maximum pin it
                // full, so out-of-range numbers never throw.
                if (value <= progressBar.Minimum) progressBar.Value = progressBar.Minimum;
                if (value > progressBar.Minimum && value < progressBar.Maximum) progressBar.Value = value;
                if (value >= progressBar.Maximum)
                {
                    progressBar.Value = progressBar.Maximum;
                }
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.percentageLabel = new System.Windows.Forms.Label();
            this.informationListBox = new System.Windows.Forms.ListBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.progressLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.percentageLabel);
            this.panel1.Controls.Add(this.informationListBox);
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.progressLabel);
            this.panel1.Location = new System.Drawing.Point(15, 15);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(462, 221);
            this.panel1.TabIndex = 0;
            // 
            // percentageLabel
            // 
            this.percentageLabel.AutoSize = true;
            this.percentageLabel.Location = new System.Drawing.Point(424, 18);
            this.percentageLabel.Name = "percentageLabel";
            this.percentageLabel.Size = new System.Drawing.Size(33, 13);
            this.percentageLabel.TabIndex = 3;
            this.percentageLabel.Text = "100%";
            // 
            // informationListBox
            // 
            this.informationListBox.BackColor = System.Drawing.SystemColors.Control;
            this.informationListBox.FormattingEnabled = true;
            this.informationListBox.Location = new System.Drawing.Point(3, 39);
            this.informationListBox.Name = "informationListBox";
            this.informationListBox.Size = new System.Drawing.Size(454, 173);
            this.informationListBox.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(3, 18);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(418, 15);
            this.progressBar.TabIndex = 1;
            // 
            // progressLabel
            // 
            this.progressLabel.AutoSize = true;
            this.progressLabel.Location = new System.Drawing.Point(2, 2);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(74, 13);
            this.progressLabel.TabIndex = 0;
            this.progressLabel.Text = "ProgressLabel";
            // 
            // ProgressPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ProgressPage";
            this.Size = new System.Drawing.Size(492, 251);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created by InitializeComponent; percentageLabel starts at 100% in the designer, and
        /// WorkAfterShow sets it to 0% each time the page is shown.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox informationListBox;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.Label percentageLabel;

        #endregion

        #endregion
    }
}
