using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using NLog;
using SolroNor.Data;
using SolroNor.Properties;
using SolroNor.Source.Config;
using SolroNor.Source.Config.PanelUserLimit;
using SolroNor.Source.Utils;
using SolroNor.Utils;

namespace SolroNor.Config
{
  /// <summary>
  /// Редактор пользователя (FormUsers): страницы "Общие" (UserGeneralPanel), "Лимиты" (UserLimitPanel с UserLimitDefault /
  /// UserLimitAbsolut), "Контроллеры" (UserListController). По OK данные проверяются (имя, RFID: длина, символы, занятость
  /// у другого пользователя или ТС, внешний код, лимиты) и переносятся в User; записывает вызывающий (FormUsers),
  /// связи с контроллерами - SaveDataPanelControllers. Устроен как FormCarConfig.
  /// </summary>
  public class FormUserConfig : Form
  {
    public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormUserConfig).Assembly);
    public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormUserConfig).Assembly);
    private static Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// User and OrganizationList must be set before the form loads, because Load reads both.
    /// </summary>
    public DbUsers User;
    public List<FendevikDbOrganizations> OrganizationList { get; set; }
    public bool CurrentUserAdmin;
    public bool AllowEditTypeUser;
    public Button OKBtn;

    private List<DbController> _listControllers = new List<DbController>();
    private List<UserControl> _panels = new List<UserControl>();
    private int _currentPanelIndex;
    private UserGeneralPanel _panelGeneral;
    private UserLimitDefault _panelLimitDefault = new UserLimitDefault();
    private UserLimitAbsolut _panelLimitAbsolut = new UserLimitAbsolut();
    private UserLimitPanel _panelLimit;
    private UserListController _panelControllers;
    private ListBox listBoxGroup;
    private Label OptionsPanelPath;
    private Panel OptionPanelContainer;

    public FormUserConfig()
    {
      InitializeComponent();
    }

    private void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Guards against selection events raised before Load has added the panels.
      if (_panels.Count == 0) return;
      OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();
      // _currentPanelIndex must always point at the visible panel, since only that panel is hidden
      // here.
      _panels[_currentPanelIndex].Visible = false;
      _currentPanelIndex = listBoxGroup.SelectedIndex;
      _panels[_currentPanelIndex].Visible = true;
    }

    private void FormUserConfig_Load(object sender, EventArgs e)
    {
      _panelGeneral = new UserGeneralPanel();
      _panelGeneral.User = User;
      _panelGeneral.RfidEnableEdit = true;
      AddPanel(_panelGeneral);
      // Panels are added in listBoxGroup order: 0 general, 1 limits, 2 controllers. ShowError page
      // numbers rely on this order. Unlimited shares the default-limit panel, and any unknown
      // TypeLimit value is edited as Default.
      switch (User.TypeLimit)
      {
        case (int)TypeLimit.Absolut:
          _panelLimit = new UserLimitPanel(_panelLimitAbsolut, TypeLimit.Absolut, User);
          break;
        case (int)TypeLimit.Unlimited:
          _panelLimit = new UserLimitPanel(_panelLimitDefault, TypeLimit.Unlimited, User);
          break;
        default:
          _panelLimit = new UserLimitPanel(_panelLimitDefault, TypeLimit.Default, User);
          break;
      }
      AddPanel(_panelLimit);
      _panelControllers = new UserListController();
      AddPanel(_panelControllers);

      InitPanelGeneral();
      InitPanelLimit();
      InitPanelController();
      _currentPanelIndex = 0;
      listBoxGroup.SelectedIndex = 0;
      // Shows panel 0 even if setting SelectedIndex raised no change event.
      _panels[0].Visible = true;
    }

    private void AddPanel(UserControl panel)
    {
      OptionPanelContainer.Controls.Add(panel);
      // All panels are stacked in one container and fill it, so visibility decides which one is
      // shown.
      panel.Dock = DockStyle.Fill;
      panel.Visible = false;
      _panels.Add(panel);
    }

    private void InitPanelGeneral()
    {
      _panelGeneral.OrganizationList = OrganizationList;
      _panelGeneral.cbOrg.SelectedValue = User.IdOrg;
      _panelGeneral.textBoxFullName.Text = User.FullName;
      _panelGeneral.textBoxShortName.Text = User.ShortName;
      // Combo box indices are the stored enum values, so the item order must match UserType and
      // TypeAuth.
      _panelGeneral.cbUserType.SelectedIndex = (int)User.UserType;
      _panelGeneral.cbUserType.Enabled = AllowEditTypeUser;
      _panelGeneral.cbUserAuthType.SelectedIndex = (int)User.TypeAuth;
      _panelGeneral.checkBoxVisibleAllControllers.Checked = User.VisibleAllControllers == 1;
      _panelGeneral.cbAuthAuto.Checked = User.AuthAuto != 0;
      // Only the size is set, capped at 10 bytes so it fits the byte. The key itself is carried as
      // text in tbRFID.
      _panelGeneral.CardUid = new RFID_Uid { Bsize = (byte)Math.Min(User.RfidKeySize, 10) };
      _panelGeneral.tbRFID.Text = User.RfidKey;
      _panelGeneral.Password = (uint)User.PasswordController;
      // Password boxes show only Assigned/NotAssigned (0 means none). The real values travel in
      // Password and PasswordSoft.
      _panelGeneral.tbPassword.Text = _loc.GetString(User.PasswordController != 0 ? "Assigned" : "NotAssigned");
      _panelGeneral.PasswordSoft = (uint)User.PasswordSoft;
      _panelGeneral.tbPasswordSoft.Text = _loc.GetString(User.PasswordSoft != 0 ? "Assigned" : "NotAssigned");
      _panelGeneral.PasswordChange = User.PasswordChange;
      _panelGeneral.PasswordTimeEnd = User.PasswordTimeEnd;
      // Changing the soft password requires a saved user (Id != 0).
      _panelGeneral.btnChangePasswordSoft.Enabled = User.Id != 0;
      _panelGeneral.tbNote.Text = User.Note;
      _panelGeneral.tbContract.Text = User.Contract;
      _panelGeneral.tbExternCode.Text = User.ExternCode.ToString();
    }

    private void InitPanelLimit()
    {
      _panelLimitAbsolut.cbUserAbsolutLimit.Text = User.AbsolutLimit.ToString();
      _panelLimitDefault.cbUserDayLimit.Text = User.DayLimit.ToString();
      _panelLimitDefault.cbUserMonthLimit.Text = User.MonthLimit.ToString();
      // Новый пользователь (LastDate 0) - срок действия 10 лет, как при загрузке из Excel
      _panelLimit.dateTimePickerEndDate.Value = User.LastDate == 0 ? DateTime.Now.Date.AddYears(10) : new DateTime(User.LastDate);
    }

    private void InitPanelController()
    {
      using (FendevikDB _db = new FendevikDB())
      {
        // checkedListBox items follow _listControllers order. SaveDataPanelControllers maps check
        // states back by index, so the list must not change in between.
        _listControllers = DataManager.Instance.GetControllersList(User);
        var uusers = (from uc in _db.ControllerUsers where uc.IdUser == User.Id select uc).ToList();
        int i = 0;
        foreach (var c in _listControllers)
        {
          _panelControllers.checkedListBox.Items.Add(string.Format("{0} - {1}", c.Id, c.Description));
          if (uusers.Exists(q => c.Id == q.IdController))
            _panelControllers.checkedListBox.SetItemCheckState(i, CheckState.Checked);
          i++;
        }
      }
    }

    /// <summary>
    /// Связи пользователя с контроллерами заменяются целиком: старые удаляются, по отмеченным - новые с NeedWrite = 1.
    /// </summary>
    public void SaveDataPanelControllers(FendevikDB db, DbUsers u)
    {
      // Every checked link is written again with NeedWrite = 1, even if it did not change. Runs on
      // the caller's db.
      db.ControllerUsers.Delete(data => data.IdUser == u.Id);
      for (int i = 0; i < _listControllers.Count; i++)
        if (_panelControllers.checkedListBox.GetItemCheckState(i) == CheckState.Checked)
          db.Insert(new DbControllerUsers { IdUser = u.Id, IdController = _listControllers[i].Id, NeedWrite = 1 });
    }

    private void FormUserConfig_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (DialogResult == DialogResult.OK)
      {
        // Cancelling the close keeps the dialog open. User is left untouched, because GetData runs
        // only after validation passes.
        if (!ValidateData()) { e.Cancel = true; return; }
        GetData();
      }
    }

    private void GetData()
    {
      User.FullName = _panelGeneral.textBoxFullName.Text.Trim();
      User.ShortName = _panelGeneral.textBoxShortName.Text.Trim();
      User.UserType = _panelGeneral.cbUserType.SelectedIndex;
      User.TypeAuth = _panelGeneral.cbUserAuthType.SelectedIndex;
      User.VisibleAllControllers = _panelGeneral.checkBoxVisibleAllControllers.Checked ? 1 : 0;
      User.AuthAuto = _panelGeneral.cbAuthAuto.Checked ? 1 : 0;
      // A null selection keeps the previous organization.
      User.IdOrg = _panelGeneral.cbOrg.SelectedValue == null ? User.IdOrg : (long)_panelGeneral.cbOrg.SelectedValue;
      string rfid = _panelGeneral.tbRFID.Text.Trim().ToUpperInvariant();
      User.RfidKey = rfid;
      // Two hex characters per byte: "04A12BFF" gives 4.
      User.RfidKeySize = rfid.Length / 2;
      // Passwords are copied only when changed, so the Assigned/NotAssigned placeholder text is
      // never stored.
      if (_panelGeneral.PasswordChanged)
        User.PasswordController = _panelGeneral.Password;
      if (_panelGeneral.PasswordSoftChanged)
      {
        User.PasswordSoft = _panelGeneral.PasswordSoft;
        User.PasswordChange = _panelGeneral.PasswordChange;
        User.PasswordTimeEnd = _panelGeneral.PasswordTimeEnd;
      }
      User.Note = _panelGeneral.tbNote.Text;
      User.Contract = _panelGeneral.tbContract.Text;
      // Relies on ValidateData having checked ExternCode; long.Parse throws on anything else.
      User.ExternCode = long.Parse(_panelGeneral.tbExternCode.Text);

      // Stored as ticks, the same form InitPanelLimit reads back.
      User.LastDate = _panelLimit.dateTimePickerEndDate.Value.Ticks;
      User.TypeLimit = _panelLimit.TypeSwitchLimit;
      switch (_panelLimit.TypeSwitchLimit)
      {
        case (int)TypeLimit.Absolut:
          // Absolut writes one value into all three limits, and Unlimited zeroes all three.
          // Default leaves AbsolutLimit as it was.
          User.DayLimit = User.MonthLimit = User.AbsolutLimit = Convert.ToInt64(UserLimitAbsolut.cbUserAbsolutLimitText);
          break;
        case (int)TypeLimit.Unlimited:
          User.DayLimit = User.MonthLimit = User.AbsolutLimit = 0;
          break;
        default:
          User.DayLimit = Convert.ToInt64(UserLimitDefault.cbUserDayLimitText);
          User.MonthLimit = Convert.ToInt64(UserLimitDefault.cbUserMonthLimitText);
          break;
      }
    }

    /// <summary>
    /// Always returns false so callers can write "return ShowError(...)". The page is switched
    /// first so the control is visible when it takes focus.
    /// </summary>
    private bool ShowError(int page, Control control, string text)
    {
      listBoxGroup.SelectedIndex = page;
      control.Focus();
      using (new CenterWinDialog(this))
      {
        MessageBox.Show(text, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      return false;
    }

    private bool ValidateData()
    {
      if (_panelGeneral.textBoxFullName.Text.Trim().Length == 0)
        return ShowError(0, _panelGeneral.textBoxFullName, _loc2.GetString("NameEmpty"));
      if (_panelGeneral.textBoxShortName.Text.Trim().Length == 0)
        return ShowError(0, _panelGeneral.textBoxShortName, _loc2.GetString("ShortNameEmpty"));
      string rfid = _panelGeneral.tbRFID.Text.Trim();
      // Метка нужна при авторизации по RFID (0) и по RFID + паролю (2)
      if (_panelGeneral.cbUserAuthType.SelectedIndex == 0 || _panelGeneral.cbUserAuthType.SelectedIndex == 2)
      {
        // 8, 10 or 14 hex characters, i.e. 4, 5 or 7 bytes. A UID from FormRfid, which accepts 1
        // to 10 bytes, must still have one of these lengths to pass.
        if (rfid.Length != 8 && rfid.Length != 10 && rfid.Length != 14)
          return ShowError(0, _panelGeneral.tbRFID, _loc2.GetString("NumberRFIDIncorrectLength"));
        if (!ValidateUtils.OnlyHexInString(rfid))
          return ShowError(0, _panelGeneral.tbRFID, _loc2.GetString("NumberRFIDIncorrectChars"));
        rfid = rfid.ToUpperInvariant();
        using (var db = new FendevikDB())
        {
          // In this schema IsDeleted != 0 is a live record. Only live owners whose auth type uses
          // RFID count, and the edited user is excluded. The key is compared in uppercase, the
          // form GetData stores.
          var user = db.Users.FirstOrDefault(u => u.IsDeleted != 0 && u.RfidKey == rfid && u.Id != User.Id && (u.TypeAuth == 0 || u.TypeAuth == 2));
          if (user != null)
            return ShowError(0, _panelGeneral.tbRFID, _loc2.GetString("NumberRFIDInUseUser_") + user.FullName);
          var car = db.Cars.FirstOrDefault(c => c.IsDeleted != 0 && c.RfidKey == rfid && (c.TypeAuth == 0 || c.TypeAuth == 2));
          if (car != null)
            return ShowError(0, _panelGeneral.tbRFID, _loc2.GetString("NumberRFIDInUseCar_") + car.Number);
        }
      }
      string res = CheckExternCode.ValidateExternCode(_panelGeneral.tbExternCode.Text, externCode =>
      {
        using (var db = new FendevikDB())
        {
          // Counts other live users that already have this extern code.
          return db.Users.Count(o => o.IsDeleted != 0 && o.ExternCode == externCode && o.Id != User.Id);
        }
      });
      if (!string.IsNullOrEmpty(res))
        return ShowError(0, _panelGeneral.tbExternCode, res);

      // Limits must be 1 to 65000. Default also accepts exactly "0" for day and month, Absolut
      // does not, and Unlimited is not checked.
      int min = 1, max = 65000;
      string limitError = string.Format(_loc2.GetString("LimitNotInRange"), min, max);
      switch (_panelLimit.TypeSwitchLimit)
      {
        case (int)TypeLimit.Default:
          if (!ValidateUtils.ValidateInt(UserLimitDefault.cbUserDayLimitText, min, max) && UserLimitDefault.cbUserDayLimitText != "0")
            return ShowError(1, _panelLimitDefault.cbUserDayLimit, limitError);
          if (!ValidateUtils.ValidateInt(UserLimitDefault.cbUserMonthLimitText, min, max) && UserLimitDefault.cbUserMonthLimitText != "0")
            return ShowError(1, _panelLimitDefault.cbUserMonthLimit, limitError);
          break;
        case (int)TypeLimit.Absolut:
          if (!ValidateUtils.ValidateInt(UserLimitAbsolut.cbUserAbsolutLimitText, min, max))
            return ShowError(1, _panelLimitAbsolut.cbUserAbsolutLimit, limitError);
          break;
      }
      return true;
    }

    private void InitializeComponent()
    {
      listBoxGroup = new ListBox { Name = "listBoxGroup", Dock = DockStyle.Left, Width = 150, IntegralHeight = false };
      listBoxGroup.Items.AddRange(new object[] { "Общие", "Лимиты", "Контроллеры" });
      listBoxGroup.SelectedIndexChanged += new EventHandler(listBoxGroup_SelectedIndexChanged);
      OptionsPanelPath = new Label { Name = "OptionsPanelPath", Dock = DockStyle.Top, Height = 24, Font = new Font(Font, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
      OptionPanelContainer = new Panel { Name = "OptionPanelContainer", Dock = DockStyle.Fill, AutoScroll = true };
      var panelRight = new Panel { Dock = DockStyle.Fill };
      panelRight.Controls.Add(OptionPanelContainer);
      panelRight.Controls.Add(OptionsPanelPath);
      var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40, Width = 604 };
      OKBtn = new Button { Name = "OKBtn", Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(440, 8) };
      var cancelBtn = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(521, 8) };
      panelButtons.Controls.Add(OKBtn);
      panelButtons.Controls.Add(cancelBtn);
      Controls.Add(panelRight);
      Controls.Add(listBoxGroup);
      Controls.Add(panelButtons);
      AcceptButton = OKBtn;
      CancelButton = cancelBtn;
      ClientSize = new Size(604, 470);
      MinimumSize = new Size(620, 500);
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowInTaskbar = false;
      Text = "Пользователь";
      Load += new EventHandler(FormUserConfig_Load);
      FormClosing += new FormClosingEventHandler(FormUserConfig_FormClosing);
    }
  }
}
