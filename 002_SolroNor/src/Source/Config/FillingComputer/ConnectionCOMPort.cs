/*
 * Polls filling controllers over a serial port on a background task, in two groups that use
 * different protocols: the v1 list goes through FendevikProtocolFactory and impulse counters, the
 * v3 list through ConnectionReserve_v2 and ControlWithPK status reads. Controllers are added
 * through the IConnection methods before Run is called. Run first makes one pass over both lists
 * to load the current state, then loops until FillingsComputer._isExitForm is set, opening and
 * closing a link for each controller on each pass. On every controller object the loop clears and
 * forwards any RealDozeSet, RealDozeStart and RealDozeStop request it finds set, and writes back
 * status text, volume, pump and enable flags.
 */
using SolroNor;
using SolroNor.Data;
using SolroNor.Source.Utils2;
using SolroNor.Source.Utils2.Protocol;
using SolroNor.Source.Utils2.Structs;
using SolroNor.Utils;
using SolroNor.Utils.Protocol;
using FendevikProtocol_v2 = SolroNor.Source.Utils2.Protocol.FendevikProtocol_v2;
using System;
using System.Collections.Generic;


namespace SolroNor.Source.Config.FillingComputer
{
    /// <summary>
    /// Both lists share the one COM port named in Link.ComPortName, and each exchange opens and
    /// closes it, so controllers are served one after another, never at the same time.
    /// </summary>
    public class ConnectionCOMPort : IConnection
    {
        /// <summary>
        /// Controllers served through FendevikProtocolFactory and the impulse counter; filled by
        /// AddController_v1.
        /// </summary>
        public List<ControllerFillingComputer_v1> ListControllers { get; set; }
        /// <summary>
        /// Controllers served through ConnectionReserve_v2 and ControlWithPK; filled by
        /// AddController_v3.
        /// </summary>
        public List<ControllerFillingComputer_v1> ListControllers_v3 { get; set; }
        public FendevikDbLinkType Link { get; set; }
        /// <summary>
        /// True when the last add was a v1 controller and false when it was a v3 one, so with both
        /// kinds added it reflects only the latest call; Run here serves both lists whatever its
        /// value.
        /// </summary>
        public bool version_v1 { get; set; }
        void IConnection.AddController_v1(ControllerFillingComputer_v1 controller)
        {
            this.ListControllers.Add(controller);
            this.version_v1 = true;
        }

        void IConnection.AddController_v3(ControllerFillingComputer_v1 controller)
        {
            this.ListControllers_v3.Add(controller);
            this.version_v1 = false;
        }

        /// <summary>
        /// Both lists are created empty here, so the Add methods and Run never meet a null list.
        /// </summary>
        public ConnectionCOMPort(FendevikDbLinkType link)
        {

            this.ListControllers = new List<ControllerFillingComputer_v1>();
            this.ListControllers_v3 = new List<ControllerFillingComputer_v1>();
            this.Link = link;
        }

        /// <summary>
        /// Returns at once; all work runs on a thread-pool task, which ends when
        /// FillingsComputer._isExitForm becomes true or an exception escapes the outermost try.
        /// </summary>
        public void Run()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                // Reassigned for each controller; after reConnect it holds the object that call
                // returned, not the one the factory built.
                FendevikProtocol protocol = null;
                try
                {
                    // Startup pass: one exchange per controller loads the pump state before
                    // polling begins; any exception escaping it is swallowed by the empty catch,
                    // so polling still starts.
                    try
                    {
                        // The v1 startup loop stops early if the exit flag is raised; the v3
                        // startup loop below has no such check.
                        for (int i = 0; i < this.ListControllers.Count && !FillingsComputer._isExitForm; i++)
                        {
                            DataLinkProtocol datalink = null;

                            // A serial link is built only when LinkType is 0; for other values
                            // datalink stays null and is passed to the factory as it is, which is
                            // why the finally uses ?.Close.
                            if (this.Link.LinkType == 0)
                                datalink = new DatalinkProtocolSerial(this.Link.ComPortName);
                            protocol = FendevikProtocolFactory.GetProtocol(datalink, this.ListControllers[i].Controller);
                            try
                            {
                                // Open must come first, because the version query below runs over
                                // the opened link.
                                protocol.Open((byte)this.ListControllers[i].Controller.Address);

                                ControllerSoftwareVersion version = protocol.GetVersionSoftware();

                                // reConnect returns the protocol object to use for the reported
                                // software version; the controller and the address are then
                                // applied to that returned object before any fill command.
                                protocol = protocol.reConnect(version);
                                protocol._controller = ListControllers[i].Controller;
                                protocol.ChangeAddress((byte)this.ListControllers[i].Controller.Address);

                                bool pump, complete;
                                // Reads the impulse counter and the pump and completion flags in
                                // one exchange; the counter is in hundredths of DozeFilling, so
                                // 1250 gives 12.5.
                                int counter = protocol.ReadImpulseCounter(out pump, out complete);
                                // While pumping, Stop is enabled, Start and dose entry are locked
                                // and the volume is shown; when idle, IsStart is set, both button
                                // flags are cleared, dose entry is re-enabled and DozeFilling is
                                // set to -1.
                                if (pump)
                                {
                                    ListControllers[i].IsStart = false;
                                    ListControllers[i].EnabledFillingStart = false;
                                    ListControllers[i].EnabledFillingStop = true;

                                    ListControllers[i].DozeFilling = counter / 100.0f;
                                    ListControllers[i].EnabledDozeSet = false;
                                }
                                else
                                {
                                    ListControllers[i].IsStart = true;
                                    ListControllers[i].EnabledFillingStart = false;
                                    ListControllers[i].EnabledFillingStop = false;
                                    ListControllers[i].DozeFilling = -1.0f;
                                    ListControllers[i].EnabledDozeSet = true;
                                }
                                ListControllers[i].FillPump = pump;
                                // FillValid is set only after a successful exchange; the catch
                                // blocks below change StatusText alone.
                                ListControllers[i].FillValid = true;
                                ListControllers[i].FillComplete = complete;

                                // The port is closed in the finally block on every path.
                            }
                            catch (DataLinkProtocolException ex)
                            {
                                // The two failure kinds differ only in the status text: a
                                // DataLinkProtocolException gives the error text, any other
                                // exception the no-link text.
                                FormMain._logger.Error(ex, ex.Message);
                                ListControllers[i].StatusText = "Ошибка";
                            }
                            catch (Exception ex)
                            {
                                FormMain._logger.Error(ex, ex.Message);
                                ListControllers[i].StatusText = "Нет связи";
                            }
                            finally
                            {
                                // Closes the port after every controller, on success or failure,
                                // so the next controller can open it.
                                datalink?.Close();
                            }
                        }

                        // v3 startup pass: one status read per controller.
                        for (int i = 0; i < this.ListControllers_v3.Count; i++)
                        {
                            // A new protocol object and cancellation source are made for each
                            // controller; GetProtocol runs outside the try, so an exception from
                            // it ends the startup pass through the empty catch below.
                            var protoco2Controller = ConnectionReserve_v2.GetProtocol(this.ListControllers_v3[i].Controller, new System.Threading.CancellationTokenSource());


                            try
                            {
                                protoco2Controller.Open((byte)this.ListControllers_v3[i].Controller.Address);
                                // Logon comes after Open and before any ControlWithPK command, in
                                // the same order the polling loop uses.
                                protoco2Controller.Logon(0, true);
                                var rc = new RemoteControl();

                                // ReadStatus fills rc with the filling status, pump flag, volume
                                // and error code read below.
                                protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.ReadStatus, 0, 0, out rc);

                                var pump = rc.IsPump;

                                // Gives -1 while dose entry is enabled, otherwise the volume in
                                // hundredths, so 2550 gives 25.5; the pump branch below sets
                                // DozeFilling again, and that later value is the one kept.
                                ListControllers_v3[i].DozeFilling = ListControllers_v3[i].EnabledDozeSet ? -1 : rc.GetVolumeFilling / 100.0;
                                ListControllers_v3[i].FillPump = pump;
                                ListControllers_v3[i].FillValid = true;
                                // Status codes not listed leave StatusText as it was; for 6 and 7
                                // the FillPumpStart value, and for 7 DozeSet = -1, remain after
                                // the pump branch below overwrites the other flags according to
                                // rc.IsPump.
                                switch (rc.StatusFilling)
                                {
                                    case 4:
                                        ListControllers_v3[i].StatusText = "Ожидание ввода дозы";
                                        break;
                                    case 5:
                                        ListControllers_v3[i].StatusText = "Ожидание снятия крана";

                                        break;
                                    case 6:
                                        ListControllers_v3[i].StatusText = "Отпуск топлива";
                                        ListControllers_v3[i].FillPumpStart = true;
                                        ListControllers_v3[i].EnabledFillingStop = true;
                                        ListControllers_v3[i].EnabledDozeSet = false;
                                        ListControllers_v3[i].EnabledFillingStart = false;
                                        ListControllers_v3[i].IsStart = false;
                                        break;
                                    case 7:
                                        ListControllers_v3[i].StatusText = "Завершение";
                                        ListControllers_v3[i].FillPumpStart = false;
                                        ListControllers_v3[i].EnabledFillingStop = false;
                                        ListControllers_v3[i].EnabledFillingStart = false;
                                        ListControllers_v3[i].EnabledDozeSet = true;
                                        ListControllers_v3[i].DozeFilling = -1.0f;
                                        ListControllers_v3[i].DozeSet = -1;
                                        break;
                                    case 8:
                                        // For status 8 the controller's error code is put inside
                                        // the status text.
                                        ListControllers_v3[i].StatusText = $"Ошибка: {rc.CodeError}";
                                        break;
                                    case 255:
                                        ListControllers_v3[i].StatusText = "Контроллер занят";
                                        break;

                                }

                                // Button and dose-entry flags follow rc.IsPump, so they replace
                                // whatever the status switch set.
                                if (pump == true)
                                {
                                    ListControllers_v3[i].IsStart = false;
                                    ListControllers_v3[i].EnabledFillingStart = false;
                                    ListControllers_v3[i].EnabledFillingStop = true;
                                    ListControllers_v3[i].DozeFilling = rc.GetVolumeFilling / 100.0;
                                    ListControllers_v3[i].EnabledDozeSet = false;
                                }
                                else
                                {
                                    ListControllers_v3[i].IsStart = true;
                                    ListControllers_v3[i].EnabledFillingStart = false;
                                    ListControllers_v3[i].EnabledFillingStop = false;
                                    ListControllers_v3[i].DozeFilling = -1.0f;
                                    ListControllers_v3[i].EnabledDozeSet = true;
                                }

                                ListControllers_v3[i].FillPump = pump;
                                ListControllers_v3[i].FillValid = true;
                            }
                            catch (DataLinkProtocol2Exception ex)
                            {
                                // Same split as the v1 loop: a DataLinkProtocol2Exception gives
                                // the error text and any other exception the no-link text.
                                FormMain._logger.Error(ex, ex.Message);
                                ListControllers_v3[i].StatusText = "Ошибка";
                            }
                            catch (Exception ex)
                            {
                                FormMain._logger.Error(ex, ex.Message);
                                ListControllers_v3[i].StatusText = "Нет связи";
                            }
                            finally
                            {
                                // Closes the connection after each controller, whether the
                                // exchange worked or not.
                                protoco2Controller.Close();
                            }
                        }



                    }
                    catch
                    {

                    }
                    // Polling loop: each pass serves every v1 controller, then every v3
                    // controller, and repeats until the exit flag is set; failures in one pass do
                    // not stop the next.
                    while (!FillingsComputer._isExitForm)
                    {
                        try
                        {
                            // The exit flag is checked before each v1 controller, so a pass can
                            // stop partway through this list.
                            for (int i = 0; i < this.ListControllers.Count && !FillingsComputer._isExitForm; i++)
                            {
                                DataLinkProtocol datalink = null;
                                try
                                {
                                    // Unlike the startup pass, a serial link is always built here,
                                    // whatever LinkType holds.
                                    datalink = new DatalinkProtocolSerial(this.Link.ComPortName);
                                    protocol = FendevikProtocolFactory.GetProtocol(datalink, this.ListControllers[i].Controller);
                                    protocol.Open((byte)this.ListControllers[i].Controller.Address);

                                    ControllerSoftwareVersion version = protocol.GetVersionSoftware();

                                    protocol = protocol.reConnect(version);
                                    protocol._controller = ListControllers[i].Controller;

                                    protocol.ChangeAddress((byte)this.ListControllers[i].Controller.Address);

                                    // Pending requests run in the order set dose, start, stop, and
                                    // each flag is cleared before its command is sent, so a
                                    // command that throws is not repeated next pass; DozeSet is
                                    // multiplied by 100, so 12.5 is sent as 1250, the inverse of
                                    // the counter scaling below.
                                    if (this.ListControllers[i].RealDozeSet)
                                    {
                                        this.ListControllers[i].RealDozeSet = false;
                                        protocol.FillSetDoze(ListControllers[i].DozeSet * 100, (int)Program.ProgramRunСonfig.Doze, 0, 10, 1);
                                    }
                                    if (this.ListControllers[i].RealDozeStart)
                                    {
                                        this.ListControllers[i].RealDozeStart = false;
                                        // After a start, Stop is enabled and IsStart cleared at
                                        // once, before the counter read reports the pump.
                                        protocol.FillSetStart(true);
                                        ListControllers[i].EnabledFillingStop = true;
                                        ListControllers[i].IsStart = false;
                                    }

                                    if (this.ListControllers[i].RealDozeStop)
                                    {
                                        // Stop clears FillPumpStart locally and sends the stop
                                        // command without checking whether the pump is running.
                                        this.ListControllers[i].RealDozeStop = false;

                                        ListControllers[i].FillPumpStart = false;
                                        protocol.FillSetStart(false);
                                        Console.WriteLine(ListControllers[i].Controller.Description + " Стоп");
                                    }

                                    bool pump, complete;
                                    // Read after any commands sent in this exchange; unlike the
                                    // startup pass, DozeFilling is counter / 100 here even when
                                    // idle.
                                    int counter = protocol.ReadImpulseCounter(out pump, out complete);
                                    ListControllers[i].DozeFilling = counter / 100.0f;
                                    ListControllers[i].FillPump = pump;
                                    ListControllers[i].FillValid = true;
                                    ListControllers[i].FillComplete = complete;


                                    if (pump)
                                    {
                                        ListControllers[i].IsStart = false;
                                    }
                                    else
                                    {
                                        // Start is enabled again once the pump has stopped, unless
                                        // the UI raised a new start request during this exchange.
                                        if (!this.ListControllers[i].RealDozeStart)
                                            ListControllers[i].IsStart = true;
                                    }
                                    // Only the error text is cleared after a successful exchange;
                                    // the no-link text set by the second catch is not cleared
                                    // here.
                                    if (ListControllers[i].StatusText == "Ошибка")
                                        ListControllers[i].StatusText = "";




                                }
                                catch (DataLinkProtocolException ex)
                                {
                                    FormMain._logger.Error(ex, ex.Message);
                                    ListControllers[i].StatusText = "Ошибка";
                                }
                                catch (Exception ex)
                                {
                                    FormMain._logger.Error(ex, ex.Message);
                                    ListControllers[i].StatusText = "Нет связи";
                                }
                                finally
                                {
                                    // Closes the port after each controller so the next one can
                                    // open it.
                                    datalink.Close();
                                }
                            }

                            #region v3
                            // This loop has no exit-flag check, so the whole v3 list is served
                            // before the while condition is tested again.
                            for (int i = 0; i < this.ListControllers_v3.Count; i++)
                            {
                                FendevikProtocol_v2 protoco2Controller = null;

                                try
                                {
                                    // GetProtocol is inside the try here, so its failure is logged
                                    // and marked like any other exchange failure.
                                    protoco2Controller = ConnectionReserve_v2.GetProtocol(this.ListControllers_v3[i].Controller, new System.Threading.CancellationTokenSource());
                                    protoco2Controller.Open((byte)this.ListControllers_v3[i].Controller.Address);
                                    protoco2Controller.Logon(0, true);

                                    // A dose request starts filling in one command: StartFilling
                                    // carries DozeSet cast to ushort as its third argument,
                                    // without the ×100 scaling of the v1 path, and any pending
                                    // start request is dropped at the same time.
                                    if (this.ListControllers_v3[i].RealDozeSet)
                                    {
                                        this.ListControllers_v3[i].IsStart = false;
                                        this.ListControllers_v3[i].RealDozeStart = false;
                                        this.ListControllers_v3[i].RealDozeSet = false;
                                        this.ListControllers_v3[i].EnabledDozeSet = false;
                                        RemoteControl writeRemoteControl = new RemoteControl();
                                        protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StartFilling, 0, (ushort)this.ListControllers_v3[i].DozeSet, out writeRemoteControl);
                                        // For dispenser types other than 1, start and stop set
                                        // IsStart directly; type 1 takes IsStart from the pump
                                        // flag after the status read.
                                        if (ListControllers_v3[i].TypeFuelDispencer != 1)
                                        {
                                        ListControllers_v3[i].IsStart = false;

                                        }
                                    }

                                    // The stop flag is cleared before StopFilling is sent, so a
                                    // failed stop is not repeated next pass.
                                    if (this.ListControllers_v3[i].RealDozeStop)
                                    {
                                        this.ListControllers_v3[i].RealDozeStop = false;
                                        this.ListControllers_v3[i].FillPumpStart = false;
                                        RemoteControl writeRemoteControl = new RemoteControl();
                                        protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StopFilling, 0, 0, out writeRemoteControl);

                                        if (ListControllers_v3[i].TypeFuelDispencer != 1)
                                        {
                                            ListControllers_v3[i].IsStart = true;

                                        }
                                    }
                                    var rc = new RemoteControl();
                                    // Status is read after any command, so the switch sees the
                                    // state that follows it.
                                    protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.ReadStatus, 0, 0, out rc);

                                    // Status 1 is the only code here that re-enables dose entry;
                                    // status 5 also locks Start and enables Stop for dispenser
                                    // types other than 1; codes not listed keep the previous text.
                                    switch (rc.StatusFilling)
                                    {
                                        case 1:
                                            this.ListControllers_v3[i].StatusText = "";

                                            this.ListControllers_v3[i].EnabledDozeSet = true;
                                            break;
                                        case 4:
                                            this.ListControllers_v3[i].StatusText = "Ожидание ввода дозы";

                                            break;
                                        case 5:
                                            this.ListControllers_v3[i].StatusText = "Ожидание снятия крана";
                                            if (ListControllers_v3[i].TypeFuelDispencer != 1) {
                                            ListControllers_v3[i].IsStart = false;
                                            ListControllers_v3[i].EnabledFillingStop = true;
                                            }
                                            break;
                                        case 6:
                                            this.ListControllers_v3[i].StatusText = "Отпуск топлива";
                                            this.ListControllers_v3[i].FillPumpStart = true;
                                            this.ListControllers_v3[i].EnabledFillingStop = true;
                                            this.ListControllers_v3[i].EnabledFillingStart = false;
                                            this.ListControllers_v3[i].IsStart = false;
                                            ;
                                            break;
                                        case 7:
                                            this.ListControllers_v3[i].StatusText = "Завершение";
                                            ;
                                            this.ListControllers_v3[i].FillPumpStart = false; ;
                                            this.ListControllers_v3[i].EnabledFillingStop = false;
                                            this.ListControllers_v3[i].EnabledFillingStart = false;
                                            // Status 7 sets DozeFilling to -1, but the assignment
                                            // after the switch replaces it with the read volume.
                                            this.ListControllers_v3[i].DozeFilling = -1;
                                            this.ListControllers_v3[i].DozeSet = -1;
                                            break;
                                        case 8:
                                            this.ListControllers_v3[i].StatusText = $"Ошибка: {rc.CodeError}";
                                            break;
                                        case 255:
                                            this.ListControllers_v3[i].StatusText = "Контроллер занят";
                                            break;
                                       
                                    }

                                    var pump = rc.IsPump;

                                    // Volume in hundredths: 2550 becomes 25.5; set for every
                                    // status, idle included.
                                    this.ListControllers_v3[i].DozeFilling = rc.GetVolumeFilling / 100.0;
                                    this.ListControllers_v3[i].FillPump = pump;
                                    this.ListControllers_v3[i].FillValid = true;
                                    // For type 1, IsStart follows the pump: false while pumping,
                                    // true otherwise.
                                    if (ListControllers_v3[i].TypeFuelDispencer == 1)
                                    {
                                        if (pump == true)
                                        ListControllers_v3[i].IsStart = false;
                                        else ListControllers_v3[i].IsStart = true;
                                    }

                                    // A failure text from an earlier pass is cleared when this
                                    // exchange succeeds and the status code was not one that sets
                                    // its own text.
                                    if (ListControllers_v3[i].StatusText == "Ошибка" || ListControllers_v3[i].StatusText == "Нет связи")
                                        this.ListControllers_v3[i].StatusText = "";


                                }
                                catch (DataLinkProtocol2Exception ex)
                                {
                                    FormMain._logger.Error(ex, ex.Message);
                                    ListControllers_v3[i].StatusText = "Ошибка";
                                    // Dose entry is locked while the controller cannot be reached;
                                    // a later status 1 read unlocks it.
                                    this.ListControllers_v3[i].EnabledDozeSet = false;
                                }
                                catch (Exception ex)
                                {
                                    FormMain._logger.Error(ex, ex.Message);
                                    ListControllers_v3[i].StatusText = "Нет связи";
                                    this.ListControllers_v3[i].EnabledDozeSet = false;
                                }
                                finally
                                {
                                    // Closed after every controller; a new connection is made on
                                    // the next pass.
                                    protoco2Controller.Close();
                                }
                            }

                            #endregion

                        }
                        catch (Exception ex)
                        {
                            // Any exception escaping the per-controller handlers is logged, and
                            // the while loop goes on to the next pass.
                            FormMain._logger.Error(ex, ex.Message);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
