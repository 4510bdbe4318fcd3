using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VallaVan.Exceptions;
using VallaVan.Interfaces;

namespace VallaVan.Pages
{
    public class BrowsePage : BasePage, IDirBrowse
    {
        #region Fields
        /// <summary>
        /// private parameter to load from XML source and assign AditionalInfoText
        /// </summary>
        private string aditionalInfoText;
        /// <summary>
        /// private parameter to load from XML source and assign BrowseText
        /// </summary>
        private string browseText;
        /// <summary>
        /// Message in a message box: "Can't create directory"
        /// </summary>
        private string cantCreateDirMsg;
        /// <summary>
        /// private parameter to load from XML path and assign DirectoryPath variable
        /// </summary>
        private string directoryPath;
        /// <summary>
        /// Message in a message box: "The path can't be empty!"
        /// </summary>
        private string emptyPathMsg;
        /// <summary>
        /// Message in a message box: "Following symbols can't be used in path.."
        /// </summary>
        private string illegalCharPathMsg;
        /// <summary>
        /// private parameter to load from XML source and assign StartPath
        /// </summary>
        private string startPath;

        private Panel panel1;
        private Label aditionalInfoLabel;
        private Button browseButton;
        private TextBox pathTextBox;
        private Label labelBrowse;
        private FolderBrowserDialog folderBrowserDialog1;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion
        #region Properties
        /// <summary>
        /// The additional text might provide informations.
        /// </summary>
        public string AditionalInfoText
        {
            get { return aditionalInfoText; }
            set
            {
                aditionalInfoText = value;
                WizardDialog.SetControlText(value, aditionalInfoLabel);
            }
        }
        /// <summary>
        /// Navigation info for user: "Please select Your installation directory."
        /// </summary>
        public string BrowseText
        {
            get { return browseText; }
            set
            {
                browseText = value;
                // The same text is used both as the label above the box and as the prompt inside
                // the folder dialog.
                folderBrowserDialog1.Description = value;
                WizardDialog.SetControlText(value, labelBrowse);
            }
        }
        /// <summary>
        /// Message in a message box: "Can't create directory"
        /// </summary>
        public string CantCreateDirMsg
        {
            get { return cantCreateDirMsg; }
            set { cantCreateDirMsg = value; }
        }
        /// <summary>
        /// Full path to selected directory.
        /// </summary>
        public string DirectoryPath
        {
            get { return directoryPath; }
        }
        /// <summary>
        /// Message in a message box: "The path can't be empty!"
        /// </summary>
        public string EmptyPathMsg
        {
            get { return emptyPathMsg; }
            set { emptyPathMsg = value; }
        }
        /// <summary>
        /// Message in a message box: "Following symbols can't be used in path.."
        /// </summary>
        public string IllegalCharPathMsg
        {
            get { return illegalCharPathMsg; }
            set { illegalCharPathMsg = value; }
        }
        /// <summary>
        /// The initial directory when user run the wizard
        /// </summary>
        public string StartPath
        {
            get { return startPath; }
            set
            {
                startPath = value;
                // An empty or null start path is not written to the dialog, so the dialog keeps
                // its default starting folder.
                if (!string.IsNullOrEmpty(value))
                    folderBrowserDialog1.SelectedPath = value;
            }
        }
        #endregion
        #region Constructors
        public BrowsePage()
        {
            InitializeComponent();
        }
        public BrowsePage(WizardDialog wd)
            : base(wd)
        {
            InitializeComponent();
        }
        public BrowsePage(WizardDialog wd, string name)
            : base(wd, name)
        {
            InitializeComponent();
        }
        public BrowsePage(WizardDialog wd, string name, WindowButtons dialogButtons)
            : base(wd, name, dialogButtons)
        {
            InitializeComponent();
        }
        #endregion
        #region Overriden Methods
        /// <summary>
        /// Invoked before creating a page.
        /// </summary>
        /// <remarks>Loads settings and options from xml file</remarks>
        public override bool Initialize(PageInformation backPage, PageInformation nextPage)
        {
            bool returnValue = base.Initialize(backPage, nextPage);

            Stream stream = Wd.InitXmlStream;
            String parameter;

            // Every text is read from the same stream, keyed by this page's name and the current
            // language, so two browse pages with different names can carry different texts.
            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/StartPath", Information.Name, Wd.Language);
            // StartPath must be set through the property so the folder dialog opens at it; an
            // empty value leaves the dialog's own default in place.
            StartPath = WizardDialog.ReadFromXml(stream, parameter);

            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/BrowseText", Information.Name, Wd.Language);
            // BrowseText also becomes the folder dialog's description, so it must be read before
            // the dialog is first shown.
            BrowseText = WizardDialog.ReadFromXml(stream, parameter);

            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/AditionalInfoText", Information.Name, Wd.Language);
            AditionalInfoText = WizardDialog.ReadFromXml(stream, parameter);

            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/EmptyPathMsg", Information.Name, Wd.Language);
            EmptyPathMsg = WizardDialog.ReadFromXml(stream, parameter);

            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/IllegalCharPathMsg", Information.Name, Wd.Language);
            IllegalCharPathMsg = WizardDialog.ReadFromXml(stream, parameter);

            parameter = String.Format("/Wizard/BrowsePage[@name='{0}']/Language[@type='{1}']/CantCreateDirMsg", Information.Name, Wd.Language);
            CantCreateDirMsg = WizardDialog.ReadFromXml(stream, parameter);

            return returnValue;
        }
        /// <summary>
        /// Invoked when the user click on "< Back" button
        /// </summary>
        public override PageInformation RunBack()
        {
            PageInformation returnValue = base.RunBack();
            // Base may return null when there is no previous page, so the name and id are only
            // logged when a page came back.
            if (returnValue != null) Console.WriteLine("< Back name: " + returnValue.Name + " id: " + returnValue.Id);
            return returnValue;
        }
        /// <summary>
        /// Invoked when the user click on "Next >" button
        /// </summary>
        public override PageInformation RunNext()
        {
            // Returning null keeps the wizard on this page; base.RunNext is not called until the
            // path is valid and exists.
            if (IsValid())
            {
                PageInformation returnValue = base.RunNext();
                if (returnValue != null) Console.WriteLine("Next > name: " + returnValue.Name + " id: " + returnValue.Id);
                return returnValue;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Invoked when the "Next" button is pressed.
        /// </summary>
        /// <returns>True if the page's data is valid, if not false.</returns>
        public override bool IsValid()
        {
            // Only null or "" is rejected here; a path of spaces passes this check and is left to
            // the directory creation step below.
            if (String.IsNullOrEmpty(pathTextBox.Text))
            {
                MessageBox.Show(EmptyPathMsg, Wd.WizardHeaderMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // The exact set of characters is defined by the framework; each one found is appended
            // to IllegalCharPathMsg so the user sees which character was rejected.
            char[] badChars = Path.GetInvalidPathChars();
            foreach (char ch in badChars)
            {
                // Checks stop at the first illegal character in the array's order, so only one
                // message box is shown even if several bad characters are present.
                if (pathTextBox.Text.Contains(ch.ToString()))
                {
                    MessageBox.Show(IllegalCharPathMsg + ch, Wd.WizardHeaderMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            // Validation has a side effect: the directory is created on Next, before the wizard
            // moves on, so a folder can be left behind if the user later goes back or cancels.
            try
            {
                if (!Directory.Exists(pathTextBox.Text))
                {
                    Directory.CreateDirectory(pathTextBox.Text);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(CantCreateDirMsg, Wd.WizardHeaderMsg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // DirectoryPath is set only after every check passed, so it keeps the last valid path
            // and stays null until IsValid first succeeds.
            directoryPath = pathTextBox.Text;

            return true;
        }
        #endregion
        #region Event Handlers
        private void browseButton_Click(object sender, EventArgs e)
        {
            // The text box is only overwritten when the user confirms the dialog; cancelling keeps
            // whatever was typed.
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                pathTextBox.Text = folderBrowserDialog1.SelectedPath;
            }
        }
        #endregion
        #region Dispose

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

        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.aditionalInfoLabel = new Label();
            this.browseButton = new Button();
            this.pathTextBox = new TextBox();
            this.labelBrowse = new Label();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.openFileDialog1 = new OpenFileDialog();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.aditionalInfoLabel);
            this.panel1.Controls.Add(this.browseButton);
            this.panel1.Controls.Add(this.pathTextBox);
            this.panel1.Controls.Add(this.labelBrowse);
            this.panel1.Location = new Point(15, 15);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(462, 221);
            this.panel1.TabIndex = 0;
            // 
            // aditionalInfoLabel
            // 
            this.aditionalInfoLabel.Location = new Point(3, 42);
            this.aditionalInfoLabel.Name = "aditionalInfoLabel";
            this.aditionalInfoLabel.Size = new Size(422, 177);
            this.aditionalInfoLabel.TabIndex = 3;
            this.aditionalInfoLabel.Text = "aditionalInfoLabel";
            // 
            // browseButton
            // 
            this.browseButton.Location = new Point(431, 17);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new Size(26, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // pathTextBox
            // 
            this.pathTextBox.Location = new Point(6, 19);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new Size(419, 20);
            this.pathTextBox.TabIndex = 1;
            // 
            // labelBrowse
            // 
            this.labelBrowse.AutoSize = true;
            this.labelBrowse.Location = new Point(3, 3);
            this.labelBrowse.Name = "labelBrowse";
            this.labelBrowse.Size = new Size(64, 13);
            this.labelBrowse.TabIndex = 0;
            this.labelBrowse.Text = "labelBrowse";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // BrowsePage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "BrowsePage";
            this.Size = new Size(492, 251);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
