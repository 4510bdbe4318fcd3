/*
 * Shows a WizardDialog in a fixed-size modal form. The constructor copies the wizard's display
 * values and current page into the controls, then subscribes to each change event so the form
 * follows later changes. Button clicks call back into the wizard (RunBack, RunNext, WorkCancel),
 * and a resulting page change comes back through ActualPageChange to redraw. Handlers that set
 * properties go through OnWindowThread, while text changes use WizardDialog.SetControlText. On
 * close the form unsubscribes and detaches the page, so the wizard and its pages outlive the
 * window and a later window can show them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VallaVan.Pages;

namespace VallaVan
{
    /// <summary>
    /// Modal window of the Wizard: header with action name, description and header image, actual page and
    /// Back, Next and Cancel buttons. It follows the values and events of its WizardDialog
    /// </summary>
    public class MainWindow : Form
    {
        #region Fields

        /// <summary>
        /// Wizard shown by this window
        /// </summary>
        private readonly WizardDialog wd;

        /// <summary>
        /// Holds the two header labels and shows the wizard's header image as its background.
        /// </summary>
        private Panel headerPanel;
        private Label actionNameLabel;
        private Label actionDescriptionLabel;
        /// <summary>
        /// Holds only the actual page; ShowActualPage clears it before adding one.
        /// </summary>
        private Panel pagePanel;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Create window for the Wizard with its current values
        /// </summary>
        /// <param name="wd">Wizard shown by this window</param>
        public MainWindow(WizardDialog wd)
        {
            this.wd = wd;

            // Must run first: the assignments below set properties of controls it creates.
            InitializeComponent();

            // Enabled is not taken here: the wizard's value starts false, so it comes from EnableChange only.
            Text = wd.WindowTitle;
            actionNameLabel.Text = wd.ActionName;
            actionDescriptionLabel.Text = wd.ActionDescription;
            headerPanel.BackgroundImage = wd.HeaderImage;
            TopMost = wd.AlwaysOnTop;
            backButton.Text = wd.BackButtonText;
            cancelButton.Text = wd.CancelButtonText;
            DoubleBuffered = wd.DoubleBuffered;
            Icon = wd.WindowIcon;
            ShowIcon = wd.ShowIcon;
            ShowInTaskbar = wd.ShowInTaskBar;
            StartPosition = wd.StartPosition;
            // Run before subscribing, so the first page is in place when the handlers start.
            ShowActualPage();

            wd.WindowTitleChange += wd_WindowTitleChange;
            wd.ActionNameChange += wd_ActionNameChange;
            wd.ActionDescriptionChange += wd_ActionDescriptionChange;
            wd.HeaderImageChange += wd_HeaderImageChange;
            wd.AlwaysOnTopChange += wd_AlwaysOnTopChange;
            wd.ActualPageChange += wd_ActualPageChange;
            wd.CloseEvent += wd_CloseEvent;
            wd.BackButtonTextChange += wd_BackButtonTextChange;
            wd.NextButtonTextChange += wd_NextButtonTextChange;
            // Both texts share one handler because SetNextButtonText picks between them by
            // IsFinal.
            wd.FinishButtonTextChange += wd_NextButtonTextChange;
            wd.CancelButtonTextChange += wd_CancelButtonTextChange;
            wd.DoubleBufferedChange += wd_DoubleBufferedChange;
            wd.EnableChange += wd_EnableChange;
            wd.WindowIconChange += wd_WindowIconChange;
            wd.ShowIconChange += wd_ShowIconChange;
            wd.ShowInTaskBarChange += wd_ShowInTaskBarChange;
            wd.StartPositionChange += wd_StartPositionChange;
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Stop following the Wizard and give back its page, so it can be shown again in a new window
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Without these removals the wizard keeps calling a closed form, and its handlers
            // would touch disposed controls when a second window is shown on the same wizard.
            wd.WindowTitleChange -= wd_WindowTitleChange;
            wd.ActionNameChange -= wd_ActionNameChange;
            wd.ActionDescriptionChange -= wd_ActionDescriptionChange;
            wd.HeaderImageChange -= wd_HeaderImageChange;
            wd.AlwaysOnTopChange -= wd_AlwaysOnTopChange;
            wd.ActualPageChange -= wd_ActualPageChange;
            wd.CloseEvent -= wd_CloseEvent;
            wd.BackButtonTextChange -= wd_BackButtonTextChange;
            wd.NextButtonTextChange -= wd_NextButtonTextChange;
            wd.FinishButtonTextChange -= wd_NextButtonTextChange;
            wd.CancelButtonTextChange -= wd_CancelButtonTextChange;
            wd.DoubleBufferedChange -= wd_DoubleBufferedChange;
            wd.EnableChange -= wd_EnableChange;
            wd.WindowIconChange -= wd_WindowIconChange;
            wd.ShowIconChange -= wd_ShowIconChange;
            wd.ShowInTaskBarChange -= wd_ShowInTaskBarChange;
            wd.StartPositionChange -= wd_StartPositionChange;
            // The pages belong to the Wizard, so they are taken out before the window is disposed.
            pagePanel.Controls.Clear();

            base.OnFormClosed(e);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Run the action on the window's thread; Wizard events can come from a worker thread of a page
        /// </summary>
        private void OnWindowThread(MethodInvoker action)
        {
            // Invoke is synchronous, so a worker thread raising an event waits until the window
            // has applied the change.
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Put the actual page of the Wizard into the window with its buttons
        /// </summary>
        private void ShowActualPage()
        {
            BasePage page = wd.ActualPage;
            // With no actual page every button is hidden and the panel stays empty.
            WindowButtons buttons = page == null ? WindowButtons.None : page.DialogButtons;

            // Removes the previous page from the panel only; the page object stays with the
            // wizard.
            pagePanel.Controls.Clear();
            if (page != null)
            {
                // A page reused in several windows is put back at the panel's top-left corner.
                page.Location = Point.Empty;
                pagePanel.Controls.Add(page);
            }

            // For example, NextCancel shows Next and Cancel and hides Back; BackNextCancel shows
            // all three.
            backButton.Visible = buttons == WindowButtons.Back || buttons == WindowButtons.BackCancel ||
                                 buttons == WindowButtons.BackNextCancel;
            nextButton.Visible = buttons == WindowButtons.Next || buttons == WindowButtons.NextCancel ||
                                 buttons == WindowButtons.BackNextCancel;
            cancelButton.Visible = buttons == WindowButtons.Cancel || buttons == WindowButtons.BackCancel ||
                                   buttons == WindowButtons.NextCancel || buttons == WindowButtons.BackNextCancel;
            // The new page may be the final one, so the Next text is chosen again.
            SetNextButtonText();
        }

        /// <summary>
        /// Next button shows the Finish text on the final page
        /// </summary>
        private void SetNextButtonText()
        {
            nextButton.Text = wd.ActualPage != null && wd.ActualPage.IsFinal ? wd.FinishButtonText : wd.NextButtonText;
        }

        #endregion

        #region Event Handlers

        private void backButton_Click(object sender, EventArgs e)
        {
            // The new page arrives through ActualPageChange, not from this call's result.
            wd.RunBack();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            wd.RunNext();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Pages are asked by WorkCancel only when the user confirms; one refusal keeps the window open.
            if (DialogResult.Yes == MessageBox.Show(this, wd.CancelWizardMsg, wd.WizardHeaderMsg,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) &&
                wd.WorkCancel())
            {
                // Setting DialogResult on a modal form closes it, and ShowDialog returns Cancel.
                DialogResult = DialogResult.Cancel;
            }
        }

        private void wd_WindowTitleChange(object sender, EventArgs e)
        {
            // Text changes go through the wizard's static helper rather than OnWindowThread.
            WizardDialog.SetControlText(wd.WindowTitle, this);
        }

        private void wd_ActionNameChange(object sender, EventArgs e)
        {
            WizardDialog.SetControlText(wd.ActionName, actionNameLabel);
        }

        private void wd_ActionDescriptionChange(object sender, EventArgs e)
        {
            WizardDialog.SetControlText(wd.ActionDescription, actionDescriptionLabel);
        }

        private void wd_HeaderImageChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { headerPanel.BackgroundImage = wd.HeaderImage; });
        }

        private void wd_AlwaysOnTopChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { TopMost = wd.AlwaysOnTop; });
        }

        private void wd_ActualPageChange(object sender, EventArgs e)
        {
            OnWindowThread(ShowActualPage);
        }

        private void wd_CloseEvent(object sender, EventArgs e)
        {
            // Closes the modal window so that ShowWizard returns OK.
            OnWindowThread(delegate { DialogResult = DialogResult.OK; });
        }

        private void wd_BackButtonTextChange(object sender, EventArgs e)
        {
            WizardDialog.SetControlText(wd.BackButtonText, backButton);
        }

        private void wd_NextButtonTextChange(object sender, EventArgs e)
        {
            OnWindowThread(SetNextButtonText);
        }

        private void wd_CancelButtonTextChange(object sender, EventArgs e)
        {
            WizardDialog.SetControlText(wd.CancelButtonText, cancelButton);
        }

        private void wd_DoubleBufferedChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { DoubleBuffered = wd.DoubleBuffered; });
        }

        private void wd_EnableChange(object sender, EventArgs e)
        {
            // The only place Enabled is taken from the wizard.
            OnWindowThread(delegate { Enabled = wd.Enabled; });
        }

        private void wd_WindowIconChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { Icon = wd.WindowIcon; });
        }

        private void wd_ShowIconChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { ShowIcon = wd.ShowIcon; });
        }

        private void wd_ShowInTaskBarChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { ShowInTaskbar = wd.ShowInTaskBar; });
        }

        private void wd_StartPositionChange(object sender, EventArgs e)
        {
            OnWindowThread(delegate { StartPosition = wd.StartPosition; });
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerPanel = new Panel();
            this.actionDescriptionLabel = new Label();
            this.actionNameLabel = new Label();
            this.pagePanel = new Panel();
            this.backButton = new Button();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = SystemColors.Window;
            this.headerPanel.BackgroundImageLayout = ImageLayout.None;
            this.headerPanel.Controls.Add(this.actionDescriptionLabel);
            this.headerPanel.Controls.Add(this.actionNameLabel);
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(492, 70);
            this.headerPanel.TabIndex = 0;
            // 
            // actionDescriptionLabel
            // 
            this.actionDescriptionLabel.BackColor = Color.Transparent;
            this.actionDescriptionLabel.Location = new Point(27, 30);
            this.actionDescriptionLabel.Name = "actionDescriptionLabel";
            this.actionDescriptionLabel.Size = new Size(380, 34);
            this.actionDescriptionLabel.TabIndex = 1;
            // 
            // actionNameLabel
            // 
            this.actionNameLabel.AutoSize = true;
            this.actionNameLabel.BackColor = Color.Transparent;
            this.actionNameLabel.Font = new Font(Font, FontStyle.Bold);
            this.actionNameLabel.Location = new Point(15, 10);
            this.actionNameLabel.Name = "actionNameLabel";
            this.actionNameLabel.Size = new Size(0, 13);
            this.actionNameLabel.TabIndex = 0;
            // 
            // pagePanel
            // 
            this.pagePanel.Location = new Point(0, 70);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Size = new Size(492, 251);
            this.pagePanel.TabIndex = 1;
            // 
            // backButton
            // 
            this.backButton.Location = new Point(234, 331);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(75, 23);
            this.backButton.TabIndex = 2;
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Location = new Point(315, 331);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(75, 23);
            this.nextButton.TabIndex = 3;
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(405, 331);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(492, 366);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainWindow";
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
