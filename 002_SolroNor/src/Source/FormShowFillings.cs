/*
 * Shows fuel fillings read from FendevikDB for a recent period, filtered by the driver's
 * organization and by controller, and lets the user print a receipt or play or download a
 * filling's archived video. The constructor inserts organization and controller combo boxes into
 * the tool strip after the designer's items. The Shown handler fills both filter lists and hooks
 * their change events, then selects the first period, which triggers the first load.
 * UpdateDataGridView refills the shared _listFillings list in place. The paint and click handlers
 * find a row's ListFillings by the id in the row's first cell and, when IsVideo is set, treat the
 * last two grid columns as the play and download buttons.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolroNor.Data;
using NLog;
using SolroNor.Source.Config;
using SolroNor.Utils;
using SolroNor.Video;

namespace SolroNor.Source
{
    public partial class FormShowFillings : Form
    {
        #region Члены

        /// <summary>
        /// Set after the first successful load has bound the grid and added the video columns, so
        /// later reloads only refresh the list. Nothing resets it.
        /// </summary>
        private bool isaddcolumn;
        /// <summary>
        /// The designer puts three items on the tool strip (print button, separator, period box),
        /// so the filter items inserted here follow the period box.
        /// </summary>
        private readonly int _startIndexToolStrip=3;
        private readonly DataGridViewButtonColumn _columnButtonPlayVideo = new DataGridViewButtonColumn();
        private readonly DataGridViewButtonColumn _columnButtonDownloadVideo = new DataGridViewButtonColumn();
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        private ComboBox _cbOrgs;

        private ComboBox _filterControllers;

        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(FormShowFillings).Assembly);
        public static System.Resources.ResourceManager _loc2 = new System.Resources.ResourceManager("SolroNor.Errors", typeof(FormShowFillings).Assembly);
        public static System.Resources.ResourceManager _locH = new System.Resources.ResourceManager("SolroNor.Source.Data.DataHeaders", typeof(FormShowFillings).Assembly);
        /// <summary>
        /// PrintCheck copies these three into every receipt job. This form only initializes them to
        /// empty strings.
        /// </summary>
        public string PrinterCheckName = string.Empty;
        public string CompanyNamePrint = string.Empty;
        public string AzsName = string.Empty;
        private ToolStripLabel _orgsLabel;
        private ToolStripControlHost _orgsBox;
        private ToolStripLabel _controllersLabel;
        private ToolStripControlHost _controllersBox;
        /// <summary>
        /// The grid shows this list through bindingSourceFillings. It is cleared and refilled in
        /// place, so the binding stays attached. PrintCheck uses a grid row index as an index into
        /// it.
        /// </summary>
        private BindingList<ListFillings> _listFillings = new BindingList<ListFillings>();

        public ToolStripControlHost ControllerBox
        {
            get => _controllersBox;
            set => _controllersBox = value;
        }

        public ToolStripLabel ControllersLabel
        {
            get => _controllersLabel;
            set => _controllersLabel = value;
        }

        /// <summary>
        /// Created in CreateCbControllers, which must run before CreateControllersBox wraps it in a
        /// ToolStripControlHost.
        /// </summary>
        public ComboBox FilterControllers
        {
            get => _filterControllers;
            set => _filterControllers = value;
        }
        #endregion
        #region Методы

        public FormShowFillings()
        {
            this.InitializeComponent();
            this.dataGridViewFillings.RowTemplate.Resizable = DataGridViewTriState.True;
            // A 32-pixel row leaves room for the 28-pixel video icons that CellPainting centres in
            // each button cell.
            this.dataGridViewFillings.RowTemplate.Height = 32;
            this.dataGridViewFillings.RowTemplate.MinimumHeight = 32;
            SolroNor.Source.Config.DoubleBuffer.DoubleBuffered(this.dataGridViewFillings, true);
            _cbOrgs = new ComboBox();
            // FillOrgs fills bsOrgs later. The DropDown style lets the user type here, while the
            // controller box below is DropDownList only.
            _cbOrgs.DataSource = bsOrgs;
            _cbOrgs.DisplayMember = "ShortName";
            _cbOrgs.DropDownStyle = ComboBoxStyle.DropDown;
            _cbOrgs.FlatStyle = FlatStyle.Popup;
            _orgsLabel = new ToolStripLabel(_loc.GetString("Organisation"));
            // With the controller items inserted at offsets 2 and 3, the strip reads: print,
            // separator, period, organization label, organization box, controller label,
            // controller box.
            toolStripUsers.Items.Insert(this._startIndexToolStrip, _orgsLabel);
            _orgsBox = new ToolStripControlHost(_cbOrgs);
            toolStripUsers.Items.Insert(this._startIndexToolStrip + 1, _orgsBox);
            CreateControllersBox();
        }


        private void CreateControllersBox()
        {
            this.CreateCbControllers();
            ControllersLabel = new ToolStripLabel(_locH.GetString("_controller"));
            toolStripUsers.Items.Insert(this._startIndexToolStrip + 2, ControllersLabel);
            ControllerBox = new ToolStripControlHost(FilterControllers);
            toolStripUsers.Items.Insert(this._startIndexToolStrip + 3, ControllerBox);
        }


        private void CreateCbControllers()
        {
            FilterControllers = new ComboBox();
            FilterControllers.DataSource = bsControllers;
            FilterControllers.DisplayMember = "Description";
            FilterControllers.DropDownStyle = ComboBoxStyle.DropDownList;
            FilterControllers.FlatStyle = FlatStyle.Popup;
        }


        /// <summary>
        /// Holding Shift while the form opens skips the saved placement and puts the window at the
        /// screen origin. FormClosing also skips saving under Shift, so the stored value stays as
        /// it was.
        /// </summary>
        private void FormShowFillings_Load(object sender, EventArgs e)
        {
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                string set = SolroNor.Properties.Settings.Default.FormFillingsLocation;
                ExtensionMethods.RestoreWindowSettings(this, set);
            }
            else
            {
                Point p = new Point(0, 0);
                Location = p;
            }

        }

        /// <summary>
        /// When DataManager.UseOrg is false, two extra entries go in front of the real
        /// organizations. UpdateDataGridView treats Id -1 as no filter, and Id 0 as "user has no
        /// organization or is unknown". When UseOrg is true, only real organizations are listed, so
        /// the first one becomes the active filter.
        /// </summary>
        private void FillOrgs()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                List<FendevikDbOrganizations> list = DataManager.Instance.GetOrganizationsList();
                if (!DataManager.Instance.UseOrg)
                {
                    list.Insert(0, new FendevikDbOrganizations
                    {
                        Id = 0,
                        ShortName = _loc.GetString("_NotSet_"),
                        Name = _loc.GetString("_NotSet_")
                    });
                    // Inserted after the "not set" entry, so "All" ends up at index 0 and is
                    // selected first.
                    list.Insert(0, new FendevikDbOrganizations { Id = -1, ShortName = _loc.GetString("_All_") });
                }

                this.bsOrgs.DataSource = list;
                // The handler is subscribed only after the DataSource is assigned, so the initial
                // selection made by the binding does not start a reload before the period is
                // chosen.
                this._cbOrgs.SelectedIndexChanged += new EventHandler(this._Filter_ValueChanged);
            }
            catch (Exception ex)
            {
                AppNotificationManager.Instance.ShowError(_loc2.GetString("LoadError") + "\r\n" + ex.Message, ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// The Id 0 "All" entry is added only when UseOrg is false. UpdateDataGridView leaves Id 0
        /// out of the real controllers and reads a selected Id 0 as every controller. Unlike
        /// FillOrgs, this method does not change the cursor.
        /// </summary>
        private void FillControllers()
        {
            try
            {
                List<DbController> list = DataManager.Instance.GetControllersList();
                if (!DataManager.Instance.UseOrg)
                {
                    list.Insert(0, new DbController { Id = 0, Description = _loc.GetString("_All_") });
                }

                bsControllers.DataSource = list;
                this.FilterControllers.SelectedIndexChanged += new EventHandler(this._FilterController_ValueChanged);
            }
            catch (Exception ex)
            {
                AppNotificationManager.Instance.ShowError(FormShowFillings._loc2.GetString("LoadError") + "\r\n" + ex.Message, ex, this);
            }
        }

        /// <summary>
        /// Заполняет таблицу заправками за период cbSelect (сутки, неделя, месяц) по выбранным
        /// организации водителя (-1 - все, 0 - не задана) и контроллеру (0 - все).
        /// </summary>
        private void UpdateDataGridView()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DateTime dateTime = DateTime.Now;
                // Index 0 gives the last day and 1 the last seven days. Any other index, including
                // -1 when nothing is selected, gives the last month. For example, at 10:00 on the
                // 15th, index 1 sets the cutoff to 10:00 on the 8th.
                switch (cbSelect.SelectedIndex)
                {
                    case 0:
                        dateTime = dateTime.AddDays(-1);
                        break;
                    case 1:
                        dateTime = dateTime.AddDays(-7);
                        break;
                    default:
                        dateTime = dateTime.AddMonths(-1);
                        break;
                }
                FendevikDbOrganizations org = bsOrgs.Current as FendevikDbOrganizations;
                DbController selected = bsControllers.Current as DbController;
                // Holds the real controllers (Id not 0), narrowed to the selected one unless there
                // is no selection or "All" is chosen. The query below only returns fillings whose
                // controller id is in this dictionary, so the controllers[...] lookups in the loop
                // cannot miss.
                Dictionary<long, DbController> controllers = bsControllers.List.OfType<DbController>()
                    .Where(c => c.Id != 0 && (selected == null || selected.Id == 0 || c.Id == selected.Id))
                    .ToDictionary(c => c.Id);
                // Change events are turned off so that Clear and each Add do not make the grid
                // refresh once per item. ResetBindings below refreshes once, and the finally block
                // turns events back on if an exception occurs.
                _listFillings.RaiseListChangedEvents = false;
                _listFillings.Clear();
                using (FendevikDB db = new FendevikDB())
                {
                    // Users and fuel types are loaded whole, so each filling is matched in memory
                    // instead of with a query per row.
                    Dictionary<long, DbUsers> users = db.Users.ToDictionary(u => u.Id);
                    Dictionary<long, DbFuelsType> fuels = db.FuelsType.ToDictionary(f => f.Id);
                    List<long> ids = controllers.Keys.ToList();
                    // DateFilling хранит тики
                    long since = dateTime.Ticks;
                    // Keeps only fillings strictly after the cutoff whose controller passed the
                    // filter, newest first. ToList reads them all before the loop runs.
                    foreach (DbFillings filling in db.Fillings.Where(f => f.DateFilling > since && ids.Contains(f.IdController))
                                 .OrderByDescending(f => f.DateFilling).ToList())
                    {
                        // An unknown user leaves user null. The name and card then come out empty,
                        // and the user's organization counts as 0.
                        users.TryGetValue(filling.IdUser, out DbUsers user);
                        // No current organization, or Id -1, lets every filling through. Otherwise
                        // the user's IdOrg, or 0 when it or the user is missing, must equal the
                        // selected Id. For example, selected 5 with user org 3 is skipped. "Not
                        // set" (0) matches unknown users too.
                        if (org != null && org.Id != -1 && (user?.IdOrg ?? 0) != org.Id)
                        {
                            continue;
                        }
                        fuels.TryGetValue(filling.IdFuel, out DbFuelsType fuel);
                        // DateFilling holds ticks. The text is the short date plus the long time
                        // in the current culture.
                        DateTime date = new DateTime(filling.DateFilling);
                        // Litre is formatted with two decimals, so 12.5 shows as 12.50 with the
                        // culture's decimal separator.
                        _listFillings.Add(new ListFillings
                        {
                            Filling = filling,
                            Controller = controllers[filling.IdController],
                            ControllerName = controllers[filling.IdController].Description,
                            UserName = user?.FullName ?? string.Empty,
                            CardId = user?.RfidKey ?? string.Empty,
                            IdFuel = fuel?.ShortName ?? string.Empty,
                            Sleeve = filling.Sleeve.ToString(),
                            DateFilling = date.ToShortDateString() + " " + date.ToLongTimeString(),
                            Litre = filling.Litre.ToString("0.00")
                        });
                    }
                }
                _listFillings.RaiseListChangedEvents = true;
                if (!isaddcolumn)
                {
                    // Колонки создаются один раз; кнопки видео - последними (см. CellPainting/CellClick)
                    dataGridViewFillings.AutoGenerateColumns = true;
                    bindingSourceFillings.DataSource = _listFillings;
                    // Mono's grid makes no columns when only the BindingSource's list changes: bind it again.
                    dataGridViewFillings.DataSource = null;
                    dataGridViewFillings.DataSource = bindingSourceFillings;
                    // Both properties still get generated columns, but only the handlers use them,
                    // through _listFillings. The handlers match rows by converting Cells[0] to a
                    // filling id, which relies on the first generated column holding FillingId.
                    dataGridViewFillings.Columns["Controller"].Visible = false;
                    dataGridViewFillings.Columns["Filling"].Visible = false;
                    // The video columns are added only if IsVideo is on at the first load. The
                    // paint and click handlers check IsVideo again on every call.
                    if (SolroNor.Properties.Settings.Default.IsVideo)
                    {
                        _columnButtonPlayVideo.Width = 100;
                        _columnButtonDownloadVideo.Width = 100;
                        dataGridViewFillings.Columns.Add(_columnButtonPlayVideo);
                        dataGridViewFillings.Columns.Add(_columnButtonDownloadVideo);
                    }
                    // Set only after binding succeeds. If something earlier throws, the flag stays
                    // false and the next reload tries the binding again.
                    isaddcolumn = true;
                }
                // One reset notification makes the grid re-read the whole list after the silent
                // Clear and Adds.
                _listFillings.ResetBindings();
            }
            catch (Exception ex)
            {
                AppNotificationManager.Instance.ShowError(_loc2.GetString("LoadError") + "\r\n" + ex.Message, ex, this);
            }
            finally
            {
                _listFillings.RaiseListChangedEvents = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// UpdateDataGridView reads the filter from bsOrgs.Current, not from the combo, so the
        /// binding position is synced to the combo's index before reloading.
        /// </summary>
        private void _Filter_ValueChanged(
          object sender,
          EventArgs e)
        {
            this.bsOrgs.Position = this._cbOrgs.SelectedIndex;
            this.UpdateDataGridView();
        }

        /// <summary>
        /// Same as the organization filter: bsControllers.Current must match the combo before
        /// UpdateDataGridView reads it.
        /// </summary>
        private void _FilterController_ValueChanged(
          object sender,
          EventArgs e)
        {
            this.bsControllers.Position = this.FilterControllers.SelectedIndex;
            this.UpdateDataGridView();
        }

        /// <summary>
        /// Saves under the same settings key that Load reads. Under Shift the earlier saved
        /// placement is kept.
        /// </summary>
        private void FormShowFillings_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((ModifierKeys & Keys.Shift) == 0)
            {
                ExtensionMethods.SaveWindowSettings(this, "FormFillingsLocation");
            }
        }

        /// <summary>
        /// The order matters. Setting cbSelect.SelectedIndex raises SelectedIndexChanged, which
        /// runs UpdateDataGridView, so both filter sources must be filled first. The designer
        /// leaves the period box at -1, so the change to 0 always fires.
        /// </summary>
        private void FormShowFillings_Shown(object sender, EventArgs e)
        {
            if (SolroNor.Properties.Settings.Default.PrinterCheckName != string.Empty)
            {
                btnPrintCheck.Enabled = true;
            }

            FillOrgs();
            FillControllers();
            cbSelect.SelectedIndex = 0;
        }

        #endregion

        #region Обработчики событий

        private void cbSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDataGridView();
        }

        /// <summary>
        /// A double-click on the grid goes through the same confirmation as the toolbar button.
        /// </summary>
        private void dataGridViewFillings_DoubleClick(object sender, EventArgs e)
        {
            this.PrintCheck();
        }
        #endregion

        #region События меню
        private void btnPrintCheck_Click(object sender, EventArgs e)
        {
            this.PrintCheck();
        }

        /// <summary>
        /// Needs exactly one selected row. The grid uses full-row selection with MultiSelect off,
        /// so at most one row can be selected. The user confirms, then the row's ListFillings is
        /// printed. A false result from Print carries a system error code that is turned into text,
        /// logged and shown. An exception is logged and shown the same way.
        /// </summary>
        private void PrintCheck()
        {
            if (dataGridViewFillings.SelectedRows.Count != 1)
            {
                return;
            }

            CenterWinDialog dialog = new CenterWinDialog(this);
            try
            {
                if (MessageBox.Show(_loc.GetString("DoPrintCheck"),
                        _loc.GetString("CAPTION_Confirmation"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question
                        ) != DialogResult.Yes)
                {
                    return;
                }
            }
            finally

            {
                dialog?.Dispose();
            }
            // The row index is used directly as the list index. This holds while the grid shows
            // _listFillings in list order.
            int index = dataGridViewFillings.SelectedRows[0].Index;
            ListFillings fillings = _listFillings[index];
            PrintCheck printOnlyPrint = new PrintCheck
            {
                PrinterName = PrinterCheckName,
                CompanyName = CompanyNamePrint,
                AzsName = AzsName

            };
            try
            {
                // Code page 866 is the default. A PrinterCodePage setting of 1 selects 1251, and
                // any other value keeps 866.
                int codePage = 866;
                if (SolroNor.Properties.Settings.Default.PrinterCodePage == 1)
                {
                    codePage = 1251;
                }

                if (!printOnlyPrint.Print(fillings, codePage, out var errorCode))
                {
                    // Win32Exception built from the code supplies the system's message text for
                    // that error code.
                    string errorMessage = new System.ComponentModel.Win32Exception(errorCode).Message;
                    string error = string.Format(_loc2.GetString("CheckPrintError") + "\r\n{0}!\r\n", errorMessage);
                    _logger.Error(error);
                    dialog = new CenterWinDialog(this);
                    try
                    {
                        MessageBox.Show(error,
                            _loc.GetString("CAPTION_Error"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    finally
                    {
                        dialog?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                string error = _loc2.GetString("CheckPrintError") + "\r\n" + ex.Message;
                _logger.Error(ex, error);
                dialog = new CenterWinDialog(this);
                try
                {
                    MessageBox.Show(
                        error,
                        _loc.GetString("CAPTION_Error"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    dialog?.Dispose();
                }
            }
        }

        /// <summary>
        /// The header row (RowIndex -1) is left to the grid. For the two video columns, the cell
        /// background is painted first and then a 28x28 icon is drawn in its centre. The icon
        /// depends on whether the row's filling has a non-zero IdVideo. Setting Handled stops the
        /// grid from painting its default button over it.
        /// </summary>
        private void dataGridViewEventCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (SolroNor.Properties.Settings.Default.IsVideo == true)
            {
                if (e.ColumnIndex == dataGridViewFillings.Columns.Count - 2)
                {
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);

                    int btnWidth = 28;
                    int btnHeight = 28;
                    // Centring example: in a 100 by 32 cell at left 500 and top 40, x = 500 + (100
                    // - 28) / 2 = 536 and y = 40 + (32 - 28) / 2 = 42.
                    int x = e.CellBounds.Left + (e.CellBounds.Width - btnWidth) / 2;
                    int y = e.CellBounds.Top + (e.CellBounds.Height - btnHeight) / 2;
                    if (this._listFillings.Where(c => c.FillingId ==
                                                Convert.ToInt64(this.dataGridViewFillings.Rows[e.RowIndex].Cells[0].Value)).First().Filling.IdVideo != 0)
                    {
                        e.Graphics.DrawImage(SolroNor.Properties.Resources.Play_20x20,
                            new Rectangle(x, y, btnWidth, btnHeight));

                    }
                    else
                    {
                        e.Graphics.DrawImage(SolroNor.Properties.Resources.nofile_video_20x20,
                            new Rectangle(x, y, btnWidth, btnHeight));
                    }
                    e.Handled = true;
                }

                // The download column uses the same layout. Only the icon for a filling with a
                // video differs.
                if (e.ColumnIndex == dataGridViewFillings.Columns.Count - 1)
                {
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);

                    int btnWidth = 28;
                    int btnHeight = 28;
                    int x = e.CellBounds.Left + (e.CellBounds.Width - btnWidth) / 2;
                    int y = e.CellBounds.Top + (e.CellBounds.Height - btnHeight) / 2;
                    if (this._listFillings.Where(c => c.FillingId ==
                                                  Convert.ToInt64(this.dataGridViewFillings.Rows[e.RowIndex].Cells[0].Value)).First().Filling.IdVideo != 0)
                    {
                        e.Graphics.DrawImage(SolroNor.Properties.Resources.Downloads_20x20,
                            new Rectangle(x, y, btnWidth, btnHeight));

                    }
                    else
                    {
                        e.Graphics.DrawImage(SolroNor.Properties.Resources.nofile_video_20x20,
                            new Rectangle(x, y, btnWidth, btnHeight));
                    }
                    e.Handled = true;
                }
            }

        }

        /// <summary>
        /// Uses the same column positions as CellPainting. Clicks on rows whose IdVideo is 0 do
        /// nothing. Play starts an archive stream on the controller's video server and shows it in
        /// a modal MJPEG form. Download fetches the file, saves it and offers to open it. Both send
        /// a credential string made of the Rijndael-encrypted VideoUser, a colon and VideoPassword.
        /// </summary>
        private void dataGridViewFillingsEventCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (SolroNor.Properties.Settings.Default.IsVideo == true)
            {
                if (e.ColumnIndex == dataGridViewFillings.Columns.Count - 2)
                {
                    ListFillings filling =
                        this._listFillings.Where(c => c.FillingId ==
                                           Convert.ToInt64(this.dataGridViewFillings.Rows[e.RowIndex].Cells[0].Value))
                            .First();
                    if (filling.Filling.IdVideo != 0)
                    {
                        TcpVideo tcpclient = null;
                        bool streamStarted = false;
                        try
                        {
                            // StartStreamArchive returns an encrypted login and password plus a
                            // port. These are decrypted before being passed to the viewer.
                            tcpclient =
                                new TcpVideo(filling.Controller.VideoServer);

                            string alogin;
                            string apassword;
                            int port = 0;
                            tcpclient.Video.StartStreamArchive(
                                SolroNor.Key.Crypt.Rijndael.Encrypt(filling.Controller.VideoUser,
                                    "<VIDEO_LOGIN_KEY>")
                                + ":" + filling.Controller.VideoPassword, filling.Filling.IdVideo,
                                out alogin, out apassword, out port);
                            // Marks that a stream is running, so the catch block knows it must
                            // stop the stream if anything later fails.
                            streamStarted = true;
                            alogin = SolroNor.Key.Crypt.Rijndael.Decrypt(alogin, "<VIDEO_PROTECTED_LOGIN_KEY>");
                            apassword = SolroNor.Key.Crypt.Rijndael.Decrypt(apassword,
                                "<VIDEO_PROTECTED_PASSWORD_KEY>");
                            string host = new Uri(filling.Controller.VideoServer).Host;
                            FormVideoMJPEG formVideoMjpeg =
                                new FormVideoMJPEG($"http://{host}:{port}/",
                                    alogin,
                                    apassword);
                            // ShowDialog blocks until the viewer closes, so the stream is stopped
                            // only after viewing.
                            formVideoMjpeg.ShowDialog();
                            tcpclient.Video.StopStreamArchive(
                                SolroNor.Key.Crypt.Rijndael.Encrypt(filling.Controller.VideoUser,
                                    "<VIDEO_LOGIN_KEY>")
                                + ":" + filling.Controller.VideoPassword);
                            streamStarted = false;
                        }
                        catch (Exception ex)
                        {
                            // A failure while stopping is only logged, so the user sees the
                            // original error rather than the stop error.
                            if (streamStarted)
                            {
                                try
                                {
                                    tcpclient.Video.StopStreamArchive(
                                        SolroNor.Key.Crypt.Rijndael.Encrypt(filling.Controller.VideoUser,
                                            "<VIDEO_LOGIN_KEY>")
                                        + ":" + filling.Controller.VideoPassword);
                                }
                                catch (Exception stopEx)
                                {
                                    _logger.Error(stopEx);
                                }
                            }
                            AppNotificationManager.Instance.ShowError(_loc2.GetString("LoadError") + "\r\n" + ex.Message, ex, this);
                        }
                    }
                }
                if (e.ColumnIndex == dataGridViewFillings.Columns.Count - 1)
                {
                    ListFillings listFilling =
                        this._listFillings.Where(c => c.FillingId ==
                                                  Convert.ToInt64(this.dataGridViewFillings.Rows[e.RowIndex].Cells[0].Value))
                            .First();
                    if (listFilling.Filling.IdVideo != 0)
                    {
                        try
                        {
                            TcpVideo tcpclient =
                                new TcpVideo(listFilling.Controller.VideoServer);
                            byte[] files = new byte[0];
                            // GetFile fills the array passed by ref. It starts empty.
                            tcpclient.Video.GetFile(
                                SolroNor.Key.Crypt.Rijndael.Encrypt(listFilling.Controller.VideoUser,
                                "<VIDEO_LOGIN_KEY>")
                                + ":" + listFilling.Controller.VideoPassword, listFilling.Filling.IdVideo, ref files);
                            string host = new Uri(listFilling.Controller.VideoServer).Host;


                            if (!Directory.Exists(Application.StartupPath + "\\video\\"))
                            {
                                Directory.CreateDirectory(Application.StartupPath + "\\video\\");
                            }

                            // Each video is saved under the startup folder by its id, so IdVideo
                            // 42 becomes video\42.avi. An existing file with that name is
                            // overwritten.
                            string filePath = Application.StartupPath + "\\video\\" +
                                              listFilling.Filling.IdVideo + ".avi";
                            File.WriteAllBytes(filePath, files);
                            if (MessageBox.Show(_loc.GetString("QuestionVideoDownload"),
                                    _locH.GetString("Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {

                                // Shell execution lets the operating system open the .avi with its
                                // associated program.
                                ProcessStartInfo psi = new ProcessStartInfo
                                {
                                    UseShellExecute = true,
                                    FileName = filePath
                                };
                                Process process = new Process
                                {
                                    StartInfo = psi
                                };
                                process.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            AppNotificationManager.Instance.ShowError(_loc2.GetString("LoadError") + "\r\n" + ex.Message, ex, this);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The components container holds the designer's binding sources, so disposing it releases
        /// them with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and layout come from the form's resources. The grid starts with
        /// AutoGenerateColumns off, so it has no columns until UpdateDataGridView turns generation
        /// on. The three cbSelect items line up with the period indices 0 to 2 used there. The
        /// filter binding sources start with their item types, so the combos know the bound type
        /// before any data is loaded.
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShowFillings));
            this.bindingSourceFillings = new System.Windows.Forms.BindingSource(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripUsers = new System.Windows.Forms.ToolStrip();
            this.btnPrintCheck = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cbSelect = new System.Windows.Forms.ToolStripComboBox();
            this.dataGridViewFillings = new System.Windows.Forms.DataGridView();
            this.bsOrgs = new System.Windows.Forms.BindingSource(this.components);
            this.bsControllers = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFillings)).BeginInit();
            this.toolStripUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFillings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrgs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsControllers)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // toolStripUsers
            // 
            this.toolStripUsers.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPrintCheck,
            this.toolStripSeparator1,
            this.cbSelect});
            resources.ApplyResources(this.toolStripUsers, "toolStripUsers");
            this.toolStripUsers.Name = "toolStripUsers";
            // 
            // btnPrintCheck
            // 
            this.btnPrintCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnPrintCheck, "btnPrintCheck");
            this.btnPrintCheck.Image = global::SolroNor.Properties.Resources.Print_24x24;
            this.btnPrintCheck.Name = "btnPrintCheck";
            this.btnPrintCheck.Click += new System.EventHandler(this.btnPrintCheck_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cbSelect
            // 
            this.cbSelect.Items.AddRange(new object[] {
            resources.GetString("cbSelect.Items"),
            resources.GetString("cbSelect.Items1"),
            resources.GetString("cbSelect.Items2")});
            this.cbSelect.Name = "cbSelect";
            resources.ApplyResources(this.cbSelect, "cbSelect");
            this.cbSelect.SelectedIndexChanged += new System.EventHandler(this.cbSelect_SelectedIndexChanged);
            // 
            // dataGridViewFillings
            // 
            this.dataGridViewFillings.AllowUserToAddRows = false;
            this.dataGridViewFillings.AllowUserToDeleteRows = false;
            this.dataGridViewFillings.AllowUserToResizeColumns = false;
            this.dataGridViewFillings.AllowUserToResizeRows = false;
            this.dataGridViewFillings.AutoGenerateColumns = false;
            this.dataGridViewFillings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewFillings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewFillings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFillings.DataSource = this.bindingSourceFillings;
            resources.ApplyResources(this.dataGridViewFillings, "dataGridViewFillings");
            this.dataGridViewFillings.MultiSelect = false;
            this.dataGridViewFillings.Name = "dataGridViewFillings";
            this.dataGridViewFillings.ReadOnly = true;
            this.dataGridViewFillings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewFillings.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFillingsEventCellClick);
            this.dataGridViewFillings.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridViewEventCellPainting);
            this.dataGridViewFillings.DoubleClick += new System.EventHandler(this.dataGridViewFillings_DoubleClick);
            // 
            // bsOrgs
            // 
            this.bsOrgs.DataSource = typeof(FendevikDbOrganizations);
            // 
            // bsControllers
            // 
            this.bsControllers.DataSource = typeof(DbController);
            // 
            // FormShowFillings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewFillings);
            this.Controls.Add(this.toolStripUsers);
            this.Controls.Add(this.statusStrip);
            this.Name = "FormShowFillings";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormShowFillings_FormClosing);
            this.Load += new System.EventHandler(this.FormShowFillings_Load);
            this.Shown += new System.EventHandler(this.FormShowFillings_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceFillings)).EndInit();
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFillings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsOrgs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsControllers)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private System.ComponentModel.IContainer components;

        private BindingSource bindingSourceFillings;


        private StatusStrip statusStrip;

        private ToolStrip toolStripUsers;

        public ToolStripButton btnPrintCheck;

        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Its selected index sets the period that UpdateDataGridView loads.
        /// </summary>
        private ToolStripComboBox cbSelect;

        private DataGridView dataGridViewFillings;

        /// <summary>
        /// Current on this source is the organization filter. FillOrgs replaces its DataSource with
        /// the loaded list.
        /// </summary>
        private BindingSource bsOrgs;

        private BindingSource bsControllers;
    }
}
