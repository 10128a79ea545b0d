/*
 * Edits one car record in a modal dialog: the list on the left picks one of three pages (general
 * data, limits, controller links), all hosted in one container, and only the chosen page is
 * visible. Car and OrganizationList must be set before the form loads. Load builds the pages and
 * Shown fills them from Car and the database. On OK, FormClosing validates, switching to the
 * failing page and focusing its field, and cancels the close on the first error; otherwise the
 * page values are copied back into Car. Controller links are written separately by
 * SaveDataPanelControllers, using a database context the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SolroNor.Source.Config;
using SolroNor.Data;
using SolroNor.Utils;
using System.Resources;
using SolroNor.Source.Utils;
using SolroNor.Source.Config.PanelCarLimit;
using SolroNor.Properties;
using BLToolkit.Data.Linq;
using System.Globalization;

namespace SolroNor.Config
{
  /// <summary>
  /// Summary description for FormCarConfig.
  /// </summary>
  public partial class FormCarConfig : Form
  {
    /// <summary>
    /// Localized dialog texts such as captions and the Assigned/NotAssigned password labels.
    /// </summary>
    public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(FormCarConfig).Assembly);
    /// <summary>
    /// Localized error messages shown by the validation methods.
    /// </summary>
    public static ResourceManager _loc2 = new ResourceManager("SolroNor.Errors", typeof(FormCarConfig).Assembly);
    // Variables
    private List<DbController> _listControllers = new List<DbController>();
    /// <summary>
    /// Reset on each save but not filled in this class.
    /// </summary>
    private List<FendevikDbControllerCars> _listControllersCar = new List<FendevikDbControllerCars>();
    public FendevikDbCars Car;
    public List<FendevikDbOrganizations> OrganizationList { get; set; }

    /// <summary>
    /// Pages in the same order as the listBoxGroup items: general at 0, limits at 1 (added by
    /// GetLimitPanel), controllers at 2. The validators rely on this order when they select index 0
    /// or 1.
    /// </summary>
    private List<UserControl> _panels = new List<UserControl>();

    /// <summary>
    /// Index of the page currently shown, so DoListBoxChangeIndex can hide it before showing the
    /// next one.
    /// </summary>
    private int _currentPanelIndex;


    private CarGeneralPanel _panelGeneral;
 
    /// <summary>
    /// Created with the form and shared with whichever CarLimitPanel is built, so InitPanelLimit
    /// can fill both editors whatever the limit type.
    /// </summary>
    private CarLimitDefault _panelLimitDefault = new CarLimitDefault();
    private CarAbsolutLimit _panelLimitAbsolut = new CarAbsolutLimit();
    private CarLimitPanel _panelLimit;

    private UserListController _panelControllers;
    /// <summary>
    /// Car number as it was when the dialog opened; the RFID duplicate check uses it so the car is
    /// not rejected for holding its own key.
    /// </summary>
    private string OldCarNumber = String.Empty;

   
    public FormCarConfig()
    {
      InitializeComponent();
    }
    #region Events

    private void listBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
      DoListBoxChangeIndex();
    }

    private void DoListBoxChangeIndex()
    {
      // Load sets SelectedIndex before LoadPanels runs, which raises this handler while the list
      // is still empty; the guard makes that first call do nothing.
      if (_panels.Count == 0) return;
      OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();
      _panels[_currentPanelIndex].Visible = false;
      // If the list has more items than pages, the old page stays hidden and none is shown;
      // _currentPanelIndex keeps its old value.
      if (listBoxGroup.SelectedIndex >= _panels.Count) return;
      _currentPanelIndex = listBoxGroup.SelectedIndex;
      _panels[_currentPanelIndex].Visible = true;
    }

    private void FormCarConfig_Load(object sender, EventArgs e)
    {
      listBoxGroup.SelectedIndex = 0;
      OptionsPanelPath.Text = listBoxGroup.Items[listBoxGroup.SelectedIndex].ToString();
      // Panels are built here but stay empty until Shown calls InitPanelData.
      LoadPanels();
    }

    private void LoadPanels()
    {
      _panelGeneral = new CarGeneralPanel();
      OptionPanelContainer.Controls.Add(_panelGeneral);
      _panelGeneral.Dock = DockStyle.Fill;
      _panelGeneral.Visible = false;
      _panels.Add(_panelGeneral);

      // Must run between the general and controller pages so the limit page lands at index 1.
      GetLimitPanel();

      _panelControllers = new UserListController();
      OptionPanelContainer.Controls.Add(_panelControllers);
      _panelControllers.Dock = DockStyle.Fill;
      _panelControllers.Visible = false;
      _panels.Add(_panelControllers);

      
      _currentPanelIndex = 0;

      listBoxGroup.SelectedIndex = 0;
      // Called directly because setting SelectedIndex to the value it already has (0 from Load)
      // does not raise SelectedIndexChanged again.
      DoListBoxChangeIndex();
    }
    
    public void GetLimitPanel()
    {
      // Reads Car, so Car must be assigned before the form loads. Any value other than the three
      // known types falls back to the Default editor and type.
      switch (Car.TypeLimit)
      {
        case ((int)TypeLimit.Default):
          _panelLimit = new CarLimitPanel(_panelLimitDefault, SolroNor.Data.TypeLimit.Default, Car);
          break;
        case ((int)TypeLimit.Absolut):
          _panelLimit = new CarLimitPanel(_panelLimitAbsolut, SolroNor.Data.TypeLimit.Absolut, Car);
          break;
        case ((int)TypeLimit.Unlimited):
          _panelLimit = new CarLimitPanel(_panelLimitDefault, SolroNor.Data.TypeLimit.Unlimited, Car);
          break;
        default:
          _panelLimit = new CarLimitPanel(_panelLimitDefault, SolroNor.Data.TypeLimit.Default, Car);
          break;
      }
      OptionPanelContainer.Controls.Add(_panelLimit);
      _panelLimit.Dock = DockStyle.Fill;
      _panelLimit.Visible = false;
      _panels.Add(_panelLimit);
      // Needs _panelLimit to exist, so it runs after the panel is built; InitPanelData fills the
      // limits a second time on Shown.
      InitPanelLimit();
    }
    
    private void FormCarConfig_Shown(object sender, EventArgs e)
    {
      InitPanelData();
    }

    private void InitPanelData()
    {
      InitPanelGeneral();
      InitPanelLimit();
      InitPanelController();
    }

    private static int GetHexVal(char hex)
    {
      int val = (int)hex;
      // Maps one hex digit to its value by character code: digits (below 58) minus 48, 'A'-'F' (58
      // to 96) minus 55, 'a'-'f' minus 87. For example 'B' (66) gives 11 and 'b' (98) gives 11.
      return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
    }


    private void InitPanelController()
    {
      using (FendevikDB _db = new FendevikDB())
      {
        _listControllers = DataManager.Instance.GetControllersList(Car);

        // The controller links already stored for this car, used only to pre-check the list items.
        var ucars = (from uc in _db.ControllerCars where uc.IdCar == Car.Id select uc).ToList();

        // i tracks the list item index, which equals the index in _listControllers;
        // SaveDataPanelControllers depends on that match.
        int i = 0;
        foreach (var c in _listControllers)
        {
          string itemstr = string.Format("{0} - {1}", c.Id, c.Description);
          _panelControllers.checkedListBox.Items.Add(itemstr);
          if (ucars.Exists(q => c.Id == q.IdController))
          {
            _panelControllers.checkedListBox.SetItemCheckState(i, CheckState.Checked);
          }
          i++;
        }
      }
    }

    private void InitPanelGeneral()
    {
      _panelGeneral.textBoxNumber.Text = Car.Number;
      OldCarNumber = Car.Number;
      _panelGeneral.OrganizationList = OrganizationList;
      _panelGeneral.cbOrg.SelectedValue = Car.IdOrg;
      _panelGeneral.textBoxModel.Text = Car.Model;
      // The auth type is stored as the combo box index and read back the same way in
      // GetDataPanelGeneral.
      _panelGeneral.cbCarAuthType.SelectedIndex = (int)Car.TypeAuth;

      _panelGeneral.CardUid = new RFID_Uid();
      _panelGeneral.CardUid.Bsize = (byte)Car.RfidKeySize;
      // Decodes the hex key two characters per byte, high digit first: key "0A1B" with size 2
      // gives bytes 0x0A and 0x1B. The key must hold at least 2 × RfidKeySize characters.
      for (int i = 0; i < Car.RfidKeySize; i++)
        _panelGeneral.CardUid.UidByte[i] = (byte)((GetHexVal(Car.RfidKey[(i << 1)]) << 4) +
                                                  GetHexVal(Car.RfidKey[((i << 1) + 1)]));

      _panelGeneral.tbRFID.Text = Car.RfidKey;
      _panelGeneral.tbContract.Text = Car.Contract;

      // Only a nonzero/zero indicator is shown, never the value; GetDataPanelGeneral always resets
      // Password to 0.
      if (Car.Password != 0)
        _panelGeneral.tbPassword.Text = _loc.GetString("Assigned");
      else
        _panelGeneral.tbPassword.Text = _loc.GetString("NotAssigned");

      _panelGeneral.tbExternCode.Text = Car.ExternCode.ToString();
    }

    private void InitPanelLimit()
    {
      _panelLimitAbsolut.cbUserAbsolutLimit.Text = Car.AbsolutLimit.ToString();
      _panelLimitDefault.cbCarDayLimit.Text = Car.DayLimit.ToString();
      _panelLimitDefault.cbCarMonthLimit.Text = Car.MonthLimit.ToString();
      // LastDate stores DateTime ticks (0 for a new car: ten years, as the Excel import gives); GetDataPanelLimit writes it back the same way.
      _panelLimit.dateTimePickerEndDate.Value = Car.LastDate == 0 ? DateTime.Now.Date.AddYears(10) : new DateTime(Car.LastDate);
    }

    private void GetData()
    {
      GetDataPanelGeneral();
      GetDataPanelLimit();

    }

    public void SaveDataPanelControllers(FendevikDB db, FendevikDbCars c)
    {
      // Replaces every stored link for this car: all rows are deleted first, then one row per
      // checked item is inserted with NeedWrite set to 1. Unchecking all items leaves the car with
      // no links.
      db.ControllerCars.Delete(data => data.IdCar == c.Id);
      _listControllersCar = new List<FendevikDbControllerCars>();
      // Item i of the checked list is the controller at _listControllers[i], in the order
      // InitPanelController added them.
      for (int i = 0; i < _listControllers.Count; i++)
        if (_panelControllers.checkedListBox.GetItemCheckState(i) == CheckState.Checked)
        {
          FendevikDbControllerCars cc = new FendevikDbControllerCars();
          cc.IdCar = Car.Id;
          cc.IdController = _listControllers[i].Id;
          cc.NeedWrite = 1;
          db.Insert(cc);
      }
    }

    private void GetDataPanelGeneral()
    {
      Car.Number = _panelGeneral.textBoxNumber.Text;
      Car.Model = _panelGeneral.textBoxModel.Text;
      Car.TypeAuth = (int)_panelGeneral.cbCarAuthType.SelectedIndex;

      // Overwritten in both RFID branches below.
      Car.RfidKeySize = _panelGeneral.CardUid.Bsize;

      Car.IdOrg = (long)_panelGeneral.cbOrg.SelectedValue;      
      
      Car.Contract = _panelGeneral.tbContract.Text;
      // Saving always clears the password.
      Car.Password = 0;
      // RFID KEY
      int RfidKeyLength = _panelGeneral.tbRFID.Text.Trim().Length;
      // With RfidType 0 the key size is half the trimmed text length, and the key is rebuilt from
      // the text's characters in order.
      if (Settings.Default.RfidType == 0)
      {
        Car.RfidKeySize = RfidKeyLength/2;
        StringBuilder stringBuilder = new StringBuilder(RfidKeyLength);
        for (int i = 0; i < RfidKeyLength; i++)
          stringBuilder.AppendFormat("{0:X2}", _panelGeneral.tbRFID.Text[i]);
        Car.RfidKey = stringBuilder.ToString();
      }
      else
      {
        // Magnetic card path: the text is parsed as hex and stored as eight upper-case digits, so
        // "a1b2" becomes "0000A1B2". Validation rejects card-auth text that is not hex or exceeds
        // 32 bits before this point.
        uint magnetCard = Convert.ToUInt32(_panelGeneral.tbRFID.Text, 16);
        Car.RfidKey = magnetCard.ToString("X8");
        Car.RfidKeySize = 4;
      }

      // EXTERN CODE
      Car.ExternCode = long.Parse(_panelGeneral.tbExternCode.Text);

      
    }

    private void GetDataPanelLimit()
    {
      // Stored as DateTime ticks, the form InitPanelLimit reads back.
      Car.LastDate = _panelLimit.dateTimePickerEndDate.Value.Ticks;
      // Absolut copies its one value into the day, month and absolute fields, and Unlimited zeroes
      // all three. Default and unknown indexes take day and month from the default editor and the
      // absolute value from the absolute editor.
      switch (_panelLimit.comboBoxSelectLimit.SelectedIndex)
      {
        case (int)TypeLimit.Default:
          Car.DayLimit = Convert.ToInt32(CarLimitDefault.cbCarDayLimitText);
          Car.MonthLimit = Convert.ToInt32(CarLimitDefault.cbCarMonthLimitText);
          Car.AbsolutLimit = Convert.ToInt32(CarAbsolutLimit.cbCarAbsolutLimitText);
          Car.TypeLimit = (int)TypeLimit.Default;
          break;

        case (int)TypeLimit.Absolut:
          Car.DayLimit = Convert.ToInt32(CarAbsolutLimit.cbCarAbsolutLimitText);
          Car.MonthLimit = Convert.ToInt32(CarAbsolutLimit.cbCarAbsolutLimitText);
          Car.AbsolutLimit = Convert.ToInt32(CarAbsolutLimit.cbCarAbsolutLimitText);
          Car.TypeLimit = (int)TypeLimit.Absolut;
          break;

        case (int)TypeLimit.Unlimited:
          Car.DayLimit = 0;
          Car.MonthLimit = 0;
          Car.AbsolutLimit = 0;
          Car.TypeLimit = (int)TypeLimit.Unlimited;
          break;
        default:
          Car.DayLimit = Convert.ToInt32(CarLimitDefault.cbCarDayLimitText);
          Car.MonthLimit = Convert.ToInt32(CarLimitDefault.cbCarMonthLimitText);
          Car.AbsolutLimit = Convert.ToInt32(CarAbsolutLimit.cbCarAbsolutLimitText);
          Car.TypeLimit = (int)TypeLimit.Default;
          break;

      }
    }
    #endregion
    #region Validate

    private void FormCarConfig_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Validation and copy-back run only for OK, so Cancel or closing the window leaves Car
      // untouched.
      if (DialogResult == DialogResult.OK)
      {
        // Cancelling the close keeps the dialog open so the user can correct the field the
        // validator focused.
        if (!ValidateData()) { e.Cancel = true; return; }
        // Car changes only after every check has passed, so a failed validation never leaves Car
        // half-updated.
        GetData();
      }
    }

    private bool ValidateData()
    {
      // General checks run first, so only the first failing page is reported.
      if (!ValidateDataGeneral()) return false;
      if (!ValidateDataLimit()) return false;
      return true;
    }
    private bool ValidateDataGeneral()
    {
      if (_panelGeneral.textBoxNumber.Text.Length == 0)
      {
        listBoxGroup.SelectedIndex = 0;
        _panelGeneral.textBoxNumber.Focus();
        using (new CenterWinDialog(this))
        {
          MessageBox.Show(_loc2.GetString("NumberEmpty"),
            _loc.GetString("CAPTION_Error"),
            MessageBoxButtons.OK,
            MessageBoxIcon.Hand);
        }
        return false;
      }
      if (_panelGeneral.textBoxModel.Text.Length == 0)
      {
        listBoxGroup.SelectedIndex = 0;
        _panelGeneral.textBoxModel.Focus();
        using (new CenterWinDialog(this))
        {
          MessageBox.Show(_loc2.GetString("NumberEmpty"),
            _loc.GetString("CAPTION_Error"),
            MessageBoxButtons.OK,
            MessageBoxIcon.Hand);
        }
        return false;
      }
      // Auth type indexes 0 and 2 need a card key: it must be 8, 10 or 14 characters long and all
      // hex. When RfidType is nonzero it must also parse as a 32-bit hex number.
      if (_panelGeneral.cbCarAuthType.SelectedIndex == 0 || _panelGeneral.cbCarAuthType.SelectedIndex == 2)
      {
        switch (_panelGeneral.tbRFID.Text.Length)
        {
          case 8:
          case 10:
          case 14:
            break;
          default:
            listBoxGroup.SelectedIndex = 0;
            _panelGeneral.tbRFID.Focus();
            using (new CenterWinDialog(this))
            {
              MessageBox.Show(_loc2.GetString("NumberRFIDIncorrectLength"),
                _loc.GetString("CAPTION_Error"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            return false;
        }

        if (!ValidateUtils.OnlyHexInString(_panelGeneral.tbRFID.Text))
        {
          listBoxGroup.SelectedIndex = 0;
          _panelGeneral.tbRFID.Focus();
          using (new CenterWinDialog(this))
          {
            MessageBox.Show(_loc2.GetString("NumberRFIDIncorrectChars"),
              _loc.GetString("CAPTION_Error"),
              MessageBoxButtons.OK,
              MessageBoxIcon.Hand);
          }
          return false;
        }

        uint magnetCardValue;
        if (Settings.Default.RfidType != 0 &&
            !uint.TryParse(_panelGeneral.tbRFID.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out magnetCardValue))
        {
          listBoxGroup.SelectedIndex = 0;
          _panelGeneral.tbRFID.Focus();
          using (new CenterWinDialog(this))
          {
            MessageBox.Show(_loc2.GetString("NumberRFIDIncorrectLength"),
              _loc.GetString("CAPTION_Error"),
              MessageBoxButtons.OK,
              MessageBoxIcon.Hand);
          }
          return false;
        }

        using (var db = new FendevikDB())
        {
          // Another car with IsDeleted nonzero, the same key text and a card auth type blocks the
          // save unless its number matches OldCarNumber.
          foreach (var q in db.Cars.Where(car => (car.IsDeleted != 0) && (car.RfidKey == _panelGeneral.tbRFID.Text) && ((car.TypeAuth == 0) || (car.TypeAuth == 2))))
          {
            if (q.Number != OldCarNumber)
            {
              _panelGeneral.tbRFID.Focus();
              using (new CenterWinDialog(this))
              {
                MessageBox.Show(_loc2.GetString("NumberRFIDInUseCar_") + q.Number,
                  _loc.GetString("CAPTION_Error"),
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Hand);
              }
              return false;
            }
          }

          // Any user with IsDeleted nonzero, the same key text and a card auth type blocks the
          // save.
          foreach (var q in db.Users.Where(user => (user.IsDeleted != 0) && (user.RfidKey == _panelGeneral.tbRFID.Text) && ((user.TypeAuth == 0) || (user.TypeAuth == 2))))
          {
            _panelGeneral.tbRFID.Focus();
            using (new CenterWinDialog(this))
            {
              MessageBox.Show(_loc2.GetString("NumberRFIDInUseUser_") + q.FullName,
                _loc.GetString("CAPTION_Error"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand);
            }
            return false;
          }

        }
      }

      // The callback counts other cars with this extern code (the edited car is excluded by Id). A
      // non-empty result is the error message to show.
      string res = CheckExternCode.ValidateExternCode(_panelGeneral.tbExternCode.Text,
                                                      externCode =>
                                                      {
                                                        using (var db = new FendevikDB())
                                                        {
                                                          return db.Cars.Count(o => o.IsDeleted != 0
                                                                                    && o.ExternCode == externCode
                                                                                    && o.Id != Car.Id);
                                                        }
                                                      });

      if (!string.IsNullOrEmpty(res))
      {
        _panelGeneral.tbExternCode.Focus();
        using (new CenterWinDialog(this))
          MessageBox.Show(res,
                          _loc.GetString("CAPTION_Error"),
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Hand);
        return false;
      }

      return true;

    }
    private bool ValidateDataLimit()
    {

      int Max = 65000;
      int Min = 1;

      int idxSwitchLimit = 0;

      // Both branches give _panelLimit.TypeSwitchLimit: if it differs from Car.TypeLimit it is
      // used directly, and otherwise the two are equal. So Car 0 with panel 1 checks type 1.
      if (Car.TypeLimit != _panelLimit.TypeSwitchLimit)
        idxSwitchLimit = _panelLimit.TypeSwitchLimit;
      else
        idxSwitchLimit = Car.TypeLimit;
      // Limits must be whole numbers from 1 to 65000. Unlimited needs no check, and an unknown
      // type fails with no message, which keeps the dialog open.
      switch (idxSwitchLimit)
      {
        case (int)TypeLimit.Default:

          if (!ValidateUtils.ValidateInt(CarLimitDefault.cbCarDayLimitText, Min, Max))
          {
            listBoxGroup.SelectedIndex = 1;
            _panelLimitDefault.cbCarDayLimit.Focus();
            using (new CenterWinDialog(this))
            {
              MessageBox.Show(string.Format(_loc2.GetString("LimitNotInRange"), Min, Max),
                              _loc.GetString("CAPTION_Error"),
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
            }
            return false;
          }

          if (!ValidateUtils.ValidateInt(CarLimitDefault.cbCarMonthLimitText, Min, Max))
          {
            listBoxGroup.SelectedIndex = 1;
            _panelLimitDefault.cbCarMonthLimit.Focus();
            using (new CenterWinDialog(this))
            {
              MessageBox.Show(string.Format(_loc2.GetString("LimitNotInRange"), Min, Max),
                              _loc.GetString("CAPTION_Error"),
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
            }
            return false;

          }

          break;

        case (int)TypeLimit.Absolut:

          if (!ValidateUtils.ValidateInt(CarAbsolutLimit.cbCarAbsolutLimitText, Min, Max))
          {
            listBoxGroup.SelectedIndex = 1;
            _panelLimitAbsolut.cbUserAbsolutLimit.Focus();
            using (new CenterWinDialog(this))
            {
              MessageBox.Show(string.Format(_loc2.GetString("LimitNotInRange"), Min, Max),
                              _loc.GetString("CAPTION_Error"),
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
            }
            return false;
          }

          break;

        case (int)TypeLimit.Unlimited:
          // Switches to the limit page but lets validation pass.
          listBoxGroup.SelectedIndex = 1;
          break;

        default:
          return false;
      }
      return true;

    }
    #endregion
  }
}
