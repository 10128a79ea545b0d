/*
 * Runs a step-by-step wizard. A subclass passes a list of WizardPage controls to InitPages, which
 * subscribes to each page's StateChanged and shows the first page. Back and Next ask the current
 * page for the Type of its neighbour, find the page of exactly that type in the list and pass it
 * to SetPage, which refreshes the buttons, the header labels and the main panel. The pages decide
 * the route, while the form holds the page list and the current page. When the form closes, it
 * asks the current page to confirm, then unsubscribes every page and can also dispose them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WizardUpdater.Args;

namespace WizardUpdater.Control
{
    public class WizardForm : Form
    {
        /// <summary>
        /// Size forced on the form in the designer; it equals the MinimumSize set in
        /// InitializeComponent.
        /// </summary>
        private Size _fixedSize;

        private IContainer components;
        private Button buttonBack;
        private Button buttonForward;
        private Button buttonCancel;
        private Panel panelUp;
        private Label labelDescription;
        private Label labelCaption;
        private Panel panelMain;
        private PictureBox pictureBox;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panelDown;

        public WizardForm()
            : base()
        {
            this.InitializeComponent();
            this._fixedSize = new Size(576, 471);
        }

        /// <summary>
        /// Set by InitPages; when true, ClosePage disposes each page it releases.
        /// </summary>
        private bool _autoDestroy;
        private WizardPage _currentPage;
        private List<WizardPage> _pages = new List<WizardPage>();
        public WizardPage CurrentPage
        {
            get { return _currentPage; }
        }

        /// <summary>
        /// Returns true only when the page does not block forward, its CheckBeforeForward passes,
        /// and a page of its GetNextPage type is in the list; otherwise the current page stays
        /// shown.
        /// </summary>
        public bool GoForward()
        {
            if (_currentPage != null && !_currentPage.BlockForward)
            {
                if (_currentPage.CheckBeforeForward())
                {
                    WizardPage page = this.GetPage(_currentPage.GetNextPage());
                    if (page != null)
                    {
                        this.SetPage(page);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same as GoForward, but uses BlockBack, CheckBeforeBack and GetPreviousPage.
        /// </summary>
        public bool GoBack()
        {
            if (_currentPage != null && !_currentPage.BlockBack)
            {
                if (_currentPage.CheckBeforeBack())
                {
                    WizardPage page = this.GetPage(_currentPage.GetPreviousPage());
                    if (page != null)
                    {
                        this.SetPage(page);
                        return true;
                    }
                }
            }
            return false;
        }

        protected void InitPages(List<WizardPage> pages, bool autoDestroy)
        {
            if (pages == null)
            {
                throw new ArgumentNullException();
            }
            // The old pages are released first, so their handlers are removed before the new list
            // is wired up; an empty list leaves no page shown.
            ClosePage();
            _pages = pages;
            _autoDestroy = autoDestroy;
            for (int i = 0; i < _pages.Count; i++)
            {
                _pages[i].StateChanged += new EventHandler(EventStateChanged);
            }
            if (_pages.Count > 0)
            {
                this.SetPage(_pages[0]);
            }
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses do not match; returns the first match, or
        /// null when none matches.
        /// </summary>
        private WizardPage GetPage(Type type)
        {
            WizardPage result = null;
            for (int i = 0; i < _pages.Count; i++)
            {
                WizardPage page = _pages[i];
                if (page.GetType() == type)
                {
                    result = page;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The loop stops at the first null entry. Clearing _pages empties the list object the
        /// subclass passed in, because InitPages stores that reference directly.
        /// </summary>
        private void ClosePage()
        {
            panelMain.Controls.Clear();
            for (int i = 0; i < _pages.Count; i++)
            {
                WizardPage page = _pages[i];
                if (page == null)
                {
                    break;
                }
                page.StateChanged -= new EventHandler(EventStateChanged);
                if (_autoDestroy)
                {
                    page.Dispose();
                }
            }
            _pages.Clear();
            _currentPage = null;
        }

        private void SetPage(WizardPage page)
        {
            // Buttons are enabled from the block flags and from whether a neighbour type exists,
            // even if no page of that type is in the list.
            bool enabled = false;
            if (!page.BlockForward)
            {
                enabled = (page.GetNextPage() != null);
            }
            buttonForward.Enabled = enabled;
            bool enabled2 = false;
            if (!page.BlockBack)
            {
                enabled2 = (page.GetPreviousPage() != null);
            }
            buttonBack.Enabled = enabled2;
            // True only for a page with neither a previous nor a next page; the Cancel button is
            // then relabelled with the End message.
            bool flag = false;
            if (page.GetPreviousPage() == null)
            {
                flag = (page.GetNextPage() == null);
            }
            this.IsShow(page.CompactMode);
            labelCaption.Text = page.Caption;
            labelDescription.Text = page.Description;
            panelMain.Controls.Clear();
            panelMain.Controls.Add(page);
            page.Dock = DockStyle.Fill;
            page.Focus();
            if (flag)
            {
                buttonCancel.Text = ParametersPostgreSQL.GetMessege("End");
            }
            // InitPage runs only when switching to another page, so a StateChanged refresh of the
            // same page does not initialise it again.
            if (_currentPage != page)
            {
                _currentPage = page;
                page.InitPage();
            }
        }

        private void IsShow(bool show)
        {
            // RowCount 3 means panelUp is already in the table, so a repeated call with the same
            // value does nothing.
            if (show == (tableLayoutPanel.RowCount == 3))
            {
                return;
            }
            if (!show)
            {
                tableLayoutPanel.Controls.Remove(panelUp);
                // Hiding the header gives its 57 pixels to the main row: 57 + 330 = 387, so the
                // table height stays the same.
                tableLayoutPanel.RowStyles[0].Height = 0f;
                tableLayoutPanel.RowStyles[1].Height = 387f;
                tableLayoutPanel.RowCount = 2;
            }
            else
            {
                tableLayoutPanel.Controls.Add(panelUp, 0, 0);
                tableLayoutPanel.RowStyles[0].Height = 57f;
                tableLayoutPanel.RowStyles[1].Height = 330f;
                tableLayoutPanel.RowCount = 3;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Outside the designer any size is accepted; in the designer, width and height are
            // replaced by _fixedSize.
            if (!this.DesignMode)
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }
            else
            {
                base.SetBoundsCore(x, y, this._fixedSize.Width, this._fixedSize.Height, specified);
            }
        }

        private bool _clickCancel;
        protected override void WndProc(ref Message msg)
        {
            // Once this message arrives, EventFormClosing no longer asks the page's Cancel.
            if (msg.Msg == 0x11)
            {
                this._clickCancel = true;
            }
            base.WndProc(ref msg);
        }

        private void CancelEventClick(object sender, EventArgs args)
        {
            // Close raises FormClosing, where the current page's Cancel can still keep the form
            // open.
            DbInitManager.error23505();
            this.Close();
        }

        private void EventFormClosed(object sender, FormClosedEventArgs args)
        {
            this.ClosePage();
        }

        private void GoBackEventClick(object sender, EventArgs args)
        {
            this.GoBack();
        }

        private void GoForwardEventClick(object sender, EventArgs args)
        {
            this.GoForward();
        }

        private void EventStateChanged(object sender, EventArgs args)
        {
            // Refreshes the current page, whichever page raised the event.
            this.SetPage(this.CurrentPage);
        }

        private void EventFormClosing(object sender, FormClosingEventArgs args)
        {
            if (this.CurrentPage != null && !this._clickCancel)
            {
                // If the page's Cancel returns false, the form stays open.
                args.Cancel = !this.CurrentPage.Cancel();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-row table holding the header (caption, description, logo), the page panel
        /// and the button bar; button captions come from ParametersPostgreSQL.GetMessege.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonBack = new Button();
            this.buttonForward = new Button();
            this.panelDown = new Panel();
            this.buttonCancel = new Button();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.panelUp = new Panel();
            this.pictureBox = new PictureBox();
            this.labelDescription = new Label();
            this.labelCaption = new Label();
            this.panelMain = new Panel();
            this.panelDown.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panelUp.SuspendLayout();
            ((ISupportInitialize)this.pictureBox).BeginInit();
            this.SuspendLayout();
            // buttonBack
            this.buttonBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonBack.Enabled = false;
            this.buttonBack.Location = new Point(318, 7);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new Size(75, 23);
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Text = ParametersPostgreSQL.GetMessege("Back");
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new EventHandler(this.GoBackEventClick);
            // buttonForward
            this.buttonForward.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonForward.Location = new Point(399, 7);
            this.buttonForward.Name = "buttonForward";
            this.buttonForward.Size = new Size(75, 23);
            this.buttonForward.TabIndex = 1;
            this.buttonForward.Text = ParametersPostgreSQL.GetMessege("Next");
            this.buttonForward.UseVisualStyleBackColor = true;
            this.buttonForward.Click += new EventHandler(this.GoForwardEventClick);
            // panelDown
            this.panelDown.Controls.Add(this.buttonBack);
            this.panelDown.Controls.Add(this.buttonForward);
            this.panelDown.Controls.Add(this.buttonCancel);
            this.panelDown.Dock = DockStyle.Fill;
            this.panelDown.Location = new Point(1, 390);
            this.panelDown.Margin = new Padding(0);
            this.panelDown.Name = "panelDown";
            this.panelDown.Size = new Size(558, 41);
            this.panelDown.TabIndex = 2;
            // buttonCancel
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(480, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = ParametersPostgreSQL.GetMessege("Cancel");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.CancelEventClick);
            // tableLayoutPanel
            this.tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel.Controls.Add(this.panelDown, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.panelUp, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panelMain, 0, 1);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 57f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 330f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            this.tableLayoutPanel.Size = new Size(560, 432);
            this.tableLayoutPanel.TabIndex = 0;
            // panelUp
            this.panelUp.BackColor = Color.White;
            this.panelUp.Controls.Add(this.pictureBox);
            this.panelUp.Controls.Add(this.labelDescription);
            this.panelUp.Controls.Add(this.labelCaption);
            this.panelUp.Dock = DockStyle.Fill;
            this.panelUp.Location = new Point(1, 1);
            this.panelUp.Margin = new Padding(0);
            this.panelUp.Name = "panelUp";
            this.panelUp.Size = new Size(558, 57);
            this.panelUp.TabIndex = 0;
            // pictureBox
            this.pictureBox.BackgroundImage = WizardUpdater.Properties.Resources.logo;
            this.pictureBox.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox.Location = new Point(492, 6);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(48, 48);
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // labelDescription
            this.labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelDescription.Location = new Point(28, 27);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new Size(464, 31);
            this.labelDescription.TabIndex = 1;
            // labelCaption
            this.labelCaption.AutoSize = true;
            this.labelCaption.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
            this.labelCaption.Location = new Point(12, 9);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new Size(0, 13);
            this.labelCaption.TabIndex = 2;
            // panelMain
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.Location = new Point(1, 59);
            this.panelMain.Margin = new Padding(0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(558, 330);
            this.panelMain.TabIndex = 1;
            // WizardForm
            this.AcceptButton = this.buttonForward;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(560, 432);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(576, 471);
            this.Name = "WizardForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.EventFormClosing);
            this.FormClosed += new FormClosedEventHandler(this.EventFormClosed);
            this.panelDown.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelUp.ResumeLayout(false);
            this.panelUp.PerformLayout();
            ((ISupportInitialize)this.pictureBox).EndInit();
            this.ResumeLayout(false);
        }
    }
}
