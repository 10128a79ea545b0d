/*
 * Pushes a controller's stored configuration from the database to the device over the protocol,
 * and reports progress in the form's controller status grid. DoWorkWriteSettings opens the link,
 * checks the three CPU IDs against the database record, and syncs the clock. It then writes each
 * configuration block in a fixed order, with each block gated by a firmware version threshold, and
 * checks cancellation between blocks. WriteConfigTRK_mech, WriteConfigTRK_smart and CheckID are
 * its helpers. The two _cAutoReadWrite_OnSetTextMessage overloads and AddControllerToDataGridView
 * share dataGridViewStateControllerAuto, whose first column holds the controller Description used
 * as the row key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data.Linq;
using SolroNor.Data;

namespace SolroNor
{
    public partial class FormMain : Form, Source.Utils2.Communicator.IProgress
    {
        /// <summary>
        /// Returns true only when every block applicable to the firmware version was written. Any
        /// exception, including First() finding no row or long.Parse rejecting idRecord, is caught
        /// and turned into false. Cancellation also returns false. In every case the finally block
        /// closes whatever protocol object _protocol holds last.
        /// </summary>
        private bool DoWorkWriteSettings(SolroNor.Source.Tasks.WriteConfigOfController writeset)
        {
            // Declared outside the try so that finally can close it even when the failure happens
            // before or during Open.
            Utils.Protocol.FendevikProtocol _protocol = null;
            try
            {
                using (FendevikDB fendevikDB = new FendevikDB())
                {
                    // The controller, its mechanical and smart dispenser rows must all exist. A
                    // missing row makes First() throw, which ends the method with false before
                    // anything is sent.
                    var conn2 = fendevikDB.Controllers.Where(c => c.Id == long.Parse(writeset.idRecord));
                    DbController _controller = conn2.First();

                    DbTRK_mechanical _TRK_mechanical = fendevikDB.TRK_mechanical.Where(c => c.IdController == _controller.Id).First();
                    FendevikDbSmartTRK _TRK_smart = fendevikDB.SmartTRK.Where(c => c.IdController == _controller.Id).First();
                    _protocol = Utils.FendevikComunicator.PrepareWriteConfig(long.Parse(writeset.idRecord), CallControllersTask)._protocol;
                    // Opening and logging on must come before any read or write below. The
                    // controller's Address is narrowed to a byte here.
                    _protocol.Open((byte)_controller.Address);
                    _protocol.Logon(0);

                    var _version = _protocol.GetVersionSoftware();
                    // The protocol object is replaced by the one returned for the detected
                    // software version. Every later call, and the final Close, use that returned
                    // instance.
                    _protocol = _protocol.reConnect(_version);
                    SolroNor.Source.Comunicator.ComunicatorFactory _commFactory = new SolroNor.Source.Comunicator.ComunicatorFactory(_controller, _protocol, _loc);

                    long idOfController1;
                    long idOfController2;
                    long idOfController3;
                    // The three IDs read from the device are compared with the database before
                    // anything is written, so the configuration can only reach the controller the
                    // record describes.
                    _protocol.ReadID(out idOfController1, out idOfController2, out idOfController3);
                    _logger.Info("ID контроллера - {0:X8} {1:X8} {2:X8}", idOfController1, idOfController2, idOfController3);

                    // On a mismatch the method logs out, shows a modal error centered on the form,
                    // sets the grid row to the write-error text and returns false. Nothing has
                    // been written at that point.
                    if (!CheckID(_controller, idOfController1, idOfController2, idOfController3))
                    {
                        _protocol.Logout();
                        string err_mes = string.Format("{0}\n{1}", _loc2.GetString("ConfigWriteError"), _loc2.GetString("ControllerIDDontMatchDB"));
                        _logger.Info(err_mes);
                        using (Utils.CenterWinDialog centerMSG = new Utils.CenterWinDialog(this))
                        {
                            MessageBox.Show(err_mes, _loc.GetString("CAPTION_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        _cAutoReadWrite_OnSetTextMessage(_controller, _loc2.GetString("WriteSettingsError"), 33);
                        return false;
                    }

                    // Clock sync: the device time is rewritten only when it differs by more than
                    // 10 seconds either way. For example, device 12:00:00 and PC 12:00:15 gives a
                    // difference of 15 s, so it is written. A difference of exactly 10 s is left
                    // alone. The logged seconds are truncated toward zero.
                    DateTime _controller_date = _protocol.ReadDateTime();
                    DateTime now = DateTime.Now;
                    TimeSpan diff = now - _controller_date;
                    _logger.Info("Время контроллера -  {0}. Разница - {1} секунд", _controller_date.ToString(), (int)diff.TotalSeconds);
                    // Cancellation is checked between blocks so that a stop request halts the
                    // write at a block boundary. Blocks already sent stay on the device.
                    if (structRead.token.IsCancellationRequested) { return false; }
                    if (Math.Abs(diff.TotalSeconds) > 10)
                    {
                        _logger.Info("Установка времени контроллера -  {0}", now.ToString());
                        _protocol.WriteDateTime(now);
                    }

                    // The mechanical dispenser block is written for every firmware version. Its
                    // helper throws on a read-back mismatch, which aborts all later blocks.
                    WriteConfigTRK_mech(_protocol, _TRK_mechanical);
                    _logger.Info("Конфигурация ТРК(m) успешно записана.");
                    if (structRead.token.IsCancellationRequested) { return false; }

                    // Each later block is gated by comparing VersionToUint32 against a threshold,
                    // so older firmware simply skips blocks it cannot accept.
                    if (_version.VersionToUint32() >= 0x01040200u)
                    {

                        WriteConfigTRK_smart(_protocol, _TRK_smart);
                        _logger.Info("Конфигурация ТРК(s) успешно записана.");
                    }
                    if (structRead.token.IsCancellationRequested) { return false; }

                    if (_version.VersionToUint32() >= 0x01050000u)
                    {
                        // A separate database context is used for the modem settings. The row with
                        // the lowest Id is taken, and a missing row throws.
                        using (FendevikDB db = new FendevikDB())
                        {
                            FendevikDbModem _modemBD = new FendevikDbModem();
                            _modemBD = db.ModemConfig.Where(modem => modem.IdController == _controller.Id).OrderBy(modem => modem.Id).First();
                            Utils.Protocol.ControllerModemGprsConfig ggg = new Utils.Protocol.ControllerModemGprsConfig();
                            ggg.APN = _modemBD.GprsApn;
                            ggg.User = _modemBD.GprsUser;
                            ggg.Password = _modemBD.GprsPassword;
                            ggg.SMS = _modemBD.SMSRestartPwd;
                            _protocol.WriteModemGprsConfig(ggg);

                            Utils.Protocol.ControllerModemServerConfig mmm = new Utils.Protocol.ControllerModemServerConfig();
                            mmm.ServerName = _modemBD.ServerName;
                            // ServerPort and ServerPing are cast to int before being sent.
                            mmm.ServerPort = (int)_modemBD.ServerPort;
                            mmm.ServerPing = (int)_modemBD.ServerPing;
                            _protocol.WriteModemServerConfig(mmm);

                            _logger.Info("Конфигурация модема успешно записана.");
                        }
                    }
                    if (structRead.token.IsCancellationRequested) { return false; }

                    // This block is skipped for controllers whose firmware type string is "BS-01".
                    // Otherwise all four slots, indexes 0 to 3, must have a level meter row, or
                    // First() throws.
                    if (_version.VersionToUint32() >= 0x01050C00u && Utils.ConvertUtils.GetTypeController(_controller.FirmwareVersion) != "BS-01")
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            var levelMeters_1 = fendevikDB.LevelMeters.Where(lm => lm.IdController == _controller.Id && lm.IndexOnController == i);

                            DbLevelMeters lvlMeters = new DbLevelMeters();
                            lvlMeters = levelMeters_1.First();

                            // At and above this threshold the extended call is used. The volume
                            // and parameters passed for every slot i come from the level meter
                            // with the lowest IndexOnController and its first section by Id.
                            // VolumeUp is 0 when that meter has no sections, and VolumeUp is
                            // truncated to int.
                            if (_version.VersionToUint32() >= 0x01060500u)
                            {
                                List<DbLevelMeters> LevelmetersList = fendevikDB.LevelMeters.Where(lm => lm.IdController == _controller.Id).OrderBy(lm => lm.IndexOnController).ToList();
                                DbLevelMeters firstLVL = LevelmetersList.First();
                                List<DbTankSections> _listSection = fendevikDB.TankSections.Where(section => firstLVL.Id == section.IdLevelMeter).OrderBy(section => section.Id).ToList();
                                FendevikDbLevelMeterParams lmp = fendevikDB.LevelMetersParams.Where(m => m.IdLevelMeter == firstLVL.Id).First();
                                if (_listSection.Count != 0)
                                {
                                    DbTankSections section = _listSection.First();
                                    _protocol.SetConfigLevelMeter_1(i, lvlMeters, (int)section.VolumeUp, lmp);
                                }
                                else
                                {
                                    _protocol.SetConfigLevelMeter_1(i, lvlMeters, (int)0, lmp);
                                }
                            }
                            else
                            {
                                _protocol.SetConfigLevelMeter(i, lvlMeters);
                            }
                        }

                        // The printer row must exist for this controller, or First() throws and
                        // the method returns false.
                        var _printer = fendevikDB.ControllerPrinter.Where(c_printer => c_printer.IdController == _controller.Id);
                        FendevikDbPrinter printer = new FendevikDbPrinter();
                        printer = _printer.First();
                        _protocol.WriteConfigPrinter(printer);
                        _logger.Info("Конфигурация принтера успешно записана.");
                    }
                    if (structRead.token.IsCancellationRequested) { return false; }

                    if (_version.VersionToUint32() >= 0x01051900u)
                    {
                        // A stored InStopMode of 0 sends false, and any other value sends true.
                        if (_controller.InStopMode == 0)
                        {
                            _protocol.WriteControllerStopMode(false);
                        }
                        else
                        {
                            _protocol.WriteControllerStopMode(true);
                        }
                        _logger.Info("Конфигурация СТОП режима успешно записана.");
                    }
                    if (structRead.token.IsCancellationRequested) { return false; }

                    if (_version.VersionToUint32() >= 0x01090000u)
                    {
                        var _ControllerCardReader = fendevikDB.CardReaderParam.Where(cr => cr.IdController == _controller.Id);
                        // When the controller has no card reader row, a default one holding only
                        // IdController is inserted and queried again. First() then succeeds, and
                        // later writes reuse that row.
                        if (_ControllerCardReader.Count() == 0)
                        {
                            SolroNor.Source.Data.ControllerCardReader newCR = new SolroNor.Source.Data.ControllerCardReader();
                            newCR.IdController = _controller.Id;
                            fendevikDB.Insert(newCR);
                            _ControllerCardReader = fendevikDB.CardReaderParam.Where(cr => cr.IdController == _controller.Id);
                        }
                        SolroNor.Source.Data.ControllerCardReader _CardReaderParam = _ControllerCardReader.First();
                        _protocol.WriteConfigCardReader(_CardReaderParam);
                        _logger.Info("Конфигурация считывателя карт успешно записана.");
                    }
                    if (structRead.token.IsCancellationRequested) { return false; }

                    if (_version.VersionToUint32() >= 0x01060900u)
                    {
                        List<DbLevelMeters> LevelmetersList = fendevikDB.LevelMeters.Where(lm => lm.IdController == _controller.Id).OrderBy(lm => lm.IndexOnController).ToList();
                        DbLevelMeters firstLVL = LevelmetersList.First();
                        bool MetersLS = false;
                        // The path depends only on the level meter with the lowest
                        // IndexOnController: a nonzero Type takes the level meter section, and
                        // Type 0 falls back to the first tank linked to the controller.
                        if (firstLVL.Type != 0)
                        {
                            MetersLS = true;
                        }
                        if (MetersLS == true)
                        {
                            List<DbTankSections> _listSection = fendevikDB.TankSections.Where(section => firstLVL.Id == section.IdLevelMeter).OrderBy(section => section.Id).ToList();
                            _logger.Info("На контроллере есть уровнемеры!");

                            if (_listSection.Count != 0)
                            {
                                DbTankSections _section = _listSection.First();
                                // All four SectionBalance entries carry the same values from the
                                // single chosen section. Volumes are scaled by 100 and truncated:
                                // 12.345 becomes 1234. The use flag, the real and invoice balances
                                // and the reserve fields are all sent as 0.
                                SectionBalance[] balance = new SectionBalance[4];

                                for (int i = 0; i < 4; i++)
                                {
                                    balance[i] = new SectionBalance();
                                    balance[i]._useBalance = 0;
                                    balance[i]._balanceReal = 0;
                                    balance[i]._balanceInvoice = 0;
                                    balance[i]._volumeLowInvoice = (int)(_section.VolumeLowInvoice * 100);
                                    balance[i]._volumeDelta = (int)(_section.VolumeDelta * 100);
                                    balance[i]._reserv3 = 0;
                                    balance[i]._reserv4 = 0;
                                }
                                _protocol.GroupSetConfigBalance(0, 4, balance);
                                // After sending, the stored VolumeDelta is reset to 0 and saved. A
                                // given delta is therefore delivered once, and the next write
                                // sends 0 unless the value has been changed in between.
                                _section.VolumeDelta = 0;
                                fendevikDB.Update(_section);
                                if (structRead.token.IsCancellationRequested) { return false; }

                                _logger.Info("Конфигурация остатка топлива по накладным успешно записана. {0}", _section.VolumeDelta);
                            }
                        }
                        else
                        {
                            _logger.Info("На контроллере нет уровнемеров!");

                            // Tanks are linked to controllers through Communication rows. The join
                            // keeps only tanks whose link row names this controller, and only the
                            // first such tank is used.
                            var tanks_list = fendevikDB.Tanks.Join(fendevikDB.Communication, 
                                t => t.Id,
                                com => com.IDTank,
                                (t, com) => new { t, com })
                                .Where(h__TransparentIdentifier0 => _controller.Id == h__TransparentIdentifier0.com.IDController)
                                .Select(h__TransparentIdentifier0 => h__TransparentIdentifier0.t)
                                .ToList();

                            if (tanks_list.Count == 0)
                            {
                                _logger.Info("На контроллере нет резервуаров!");
                            }
                            else
                            {
                                DbTanks tmp_tank = tanks_list.First();
                                List<DbTankSections> _listSection = fendevikDB.TankSections.Where(s => tmp_tank.Id == s.IdTank).ToList();

                                // Without a section nothing is sent for the balance block, and the
                                // method carries on with the next block.
                                if (_listSection.Count == 0)
                                {
                                    _logger.Info("На резервуаре нет секции!");
                                }
                                else
                                {
                                    DbTankSections _section = _listSection.First();
                                    SectionBalance[] balance = new SectionBalance[4];

                                    for (int i = 0; i < 4; i++)
                                    {
                                        balance[i] = new SectionBalance();
                                        balance[i]._useBalance = 0;
                                        balance[i]._balanceReal = 0;
                                        balance[i]._balanceInvoice = 0;
                                        balance[i]._volumeLowInvoice = (int)(_section.VolumeLowInvoice * 100);
                                        balance[i]._volumeDelta = (int)(_section.VolumeDelta * 100);
                                        balance[i]._reserv3 = 0;
                                        balance[i]._reserv4 = 0;

                                    }
                                    // This is the same four-entry send, reset and save as the
                                    // level meter path. The reset relies on fendevikDB.Update
                                    // saving the section whose delta was just sent.
                                    _protocol.GroupSetConfigBalance(0, 4, balance);
                                    _section.VolumeDelta = 0;
                                    fendevikDB.Update(_section);

                                    _logger.Info("Конфигурация остатка топлива по накладным успешно записана. {0}", _section.VolumeDelta);

                                    if (structRead.token.IsCancellationRequested) { return false; }
                                }
                            }
                        }
                    }

                    // Every level meter of the controller is written by its own IndexOnController,
                    // skipping "BS-01" types. A meter with Type 0 is sent with fresh default
                    // section and parameter objects. So is a typed meter that lacks a section or a
                    // parameters row.
                    if (_version.VersionToUint32() >= 0x01052000u && Utils.ConvertUtils.GetTypeController(_controller.FirmwareVersion) != "BS-01")
                    {
                        List<DbLevelMeters> LevelmetersList = fendevikDB.LevelMeters.Where(lm => lm.IdController == _controller.Id).OrderBy(lm => lm.IndexOnController).ToList();
                        // i counts meters in IndexOnController order purely for the 1-based log
                        // number. It need not equal IndexOnController.
                        int i = 0;
                        foreach (DbLevelMeters lm in LevelmetersList)
                        {
                            DbTankSections section = new DbTankSections();
                            FendevikDbLevelMeterParams lmp = new FendevikDbLevelMeterParams();
                            if (lm.Type != 0)
                            {
                                List<DbTankSections> _listSection = fendevikDB.TankSections.Where(ts => ts.IdLevelMeter == lm.Id).ToList();
                                if (_listSection.Count() != 0)
                                {
                                    section = _listSection.First();
                                }
                                var lmps = fendevikDB.LevelMetersParams.Where(lm2 => lm2.IdLevelMeter == lm.Id);
                                if (lmps.Count() != 0)
                                {
                                    lmp = lmps.First();
                                }
                            }
                            _protocol.SetConfigLevelMeter2((int)lm.IndexOnController, section, lmp, _controller.ControlLevel);
                            if (_version.VersionToUint32() >= 0x01052500u && lm.Type == 2)
                            {
                                string mode = string.Format(_loc.GetString("WriteCalibrationChart_LS") + "[{0}] ...", i + 1);
                            }
                            _logger.Info("Конфигурация уровнемера {0} успешно записана.", i + 1);
                            i++;
                            if (structRead.token.IsCancellationRequested) { return false; }
                        }
                    }

                    // The success text is posted to the grid row only after all blocks for this
                    // version are done.
                    _cAutoReadWrite_OnSetTextMessage(_controller, _loc2.GetString("WriteSettingsSuccessfully"), 33);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (_protocol != null)
                {
                    _protocol.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the smart dispenser configuration and then reads the configuration back from the
        /// device into a new object.
        /// </summary>
        private void WriteConfigTRK_smart(Utils.Protocol.FendevikProtocol _protocol, FendevikDbSmartTRK _TRK_smart)
        {
            _protocol.SetConfigTRK_smart(_TRK_smart);
            FendevikDbSmartTRK _tmp = new FendevikDbSmartTRK();
            _protocol.GetConfigTRK_smart(ref _tmp);
        }
        /// <summary>
        /// The mechanical dispenser price is taken from the default price of its fuel type, scaled
        /// by 100 and rounded to the nearest integer with halves to even. For example, 45.67
        /// becomes 4567, and a fuel type without a default price sends 0.
        /// </summary>
        private void WriteConfigTRK_mech(Utils.Protocol.FendevikProtocol _protocol, DbTRK_mechanical _TRK_mechanical)
        {

            int _mech_price = 0;
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                //ищем стандартную цену
                DbFuelsType fuelTypeMech = new DbFuelsType() { Id = _TRK_mechanical.SvoyClubFuelType };
                FendevikDbFuelPrices _mech_defPrice = fuelTypeMech.GetDefaultPrice();
                _mech_price = _mech_defPrice != null ? Convert.ToInt32(_mech_defPrice.Price * 100) : 0;
            }

            _protocol.SetConfigTRK_mechanical(_TRK_mechanical, _mech_price);
            // A mismatch (CheckConfigTRK_mechanical false) throws, and DoWorkWriteSettings turns
            // that into false, so no later block is written.
            if (!_protocol.CheckConfigTRK_mechanical(_TRK_mechanical))
                throw new Utils.Protocol.FendevikProtocolException(_loc2.GetString("DispMechConfWriteNotMatch"));

        }

        /// <summary>
        /// All three CPU IDs must equal the stored IdCpu1 to IdCpu3. The order matters, so the same
        /// values read in a different order do not match.
        /// </summary>
        private bool CheckID(DbController _controller, long idController1, long idController2, long idController3)
        {
            if (
                (_controller.IdCpu1 == idController1)
                && (_controller.IdCpu2 == idController2)
                && (_controller.IdCpu3 == idController3)
            ) return true;
            return false;
        }
        /// <summary>
        /// Posts the update to the UI thread with BeginInvoke, so it can be called from the worker.
        /// Only the first row whose first cell equals conn.Description is changed, with the message
        /// in column 1 and the percentage as text in column 2. Nothing happens while the form is
        /// hidden or when no row matches.
        /// </summary>
        public void _cAutoReadWrite_OnSetTextMessage(DbController conn, string messager, int prozent)
        {
            // This catch only covers queuing the call, for example when the form's handle does not
            // exist. Errors inside the lambda arise later on the UI thread and are outside it.
            try
            {
                this.BeginInvoke(new Action(() =>
                {

                    if (this.Visible)
                    {
                        for (int i = 0; i < dataGridViewStateControllerAuto.Rows.Count; i++)
                        {
                            if (dataGridViewStateControllerAuto.Rows[i].Cells[0].Value.ToString() == conn.Description)
                            {
                                dataGridViewStateControllerAuto.Rows[i].Cells[1].Value = messager;
                                dataGridViewStateControllerAuto.Rows[i].Cells[2].Value = prozent.ToString();
                                return;
                            }
                        }
                    }

                }));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Behaves like the overload above, but matches the row by the given name instead of a
        /// controller's Description.
        /// </summary>
        public void _cAutoReadWrite_OnSetTextMessage(string controller, string messager, int prozent)
        {
            try
            {
                this.BeginInvoke(new Action(() =>
                {

                    if (this.Visible)
                    {
                        for (int i = 0; i < dataGridViewStateControllerAuto.Rows.Count; i++)
                        {
                            if (dataGridViewStateControllerAuto.Rows[i].Cells[0].Value.ToString() == controller)
                            {
                                dataGridViewStateControllerAuto.Rows[i].Cells[1].Value = messager;
                                dataGridViewStateControllerAuto.Rows[i].Cells[2].Value = prozent.ToString();
                                return;
                            }
                        }
                    }

                }));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Adds a row holding the description, an empty message and "0" for each controller whose
        /// Description is not yet in the first column. Duplicates within the list are added once,
        /// because the second copy finds the row the first one added. It touches the grid directly,
        /// so it must run on the UI thread, and it does nothing while the form is hidden.
        /// </summary>
        private void AddControllerToDataGridView(List<DbController> controllers)
        {
            if (this.Visible)
            {
                // Any exception, such as a row whose first cell is null, silently stops the
                // remaining additions.
                try
                {
                    for (int i = 0; i < controllers.Count; i++)
                    {
                        // have stays true when no row matches, which means the controller still
                        // needs a row.
                        bool have = true;
                        for (int j = 0; j < dataGridViewStateControllerAuto.Rows.Count; j++)
                        {
                            if (dataGridViewStateControllerAuto.Rows[j].Cells[0].Value.ToString() == controllers[i].Description)
                            {
                                have = false;
                                break;
                            }
                        }
                        if (have)
                        {
                            dataGridViewStateControllerAuto.Rows.Add(new object[] { controllers[i].Description, "", "0" });
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }

}
