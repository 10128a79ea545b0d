/*
 * Serves a single filling controller over TCP/IP on a background task, keeping one connection open
 * across loop passes instead of reconnecting on each pass. version_v1 picks the path: the v1 path
 * uses the first entry of ListControllers with FendevikProtocolFactory and impulse counters, the
 * other uses the first entry of ListControllers_v3 with ConnectionReserve_v2 and ControlWithPK.
 * Controllers after the first in either list are not polled. Each pass forwards the dose, start
 * and stop requests found on the controller and reads its state back into it; on failure it marks
 * the controller unreachable and tries to reconnect. This continues until
 * FillingsComputer._isExitForm is set.
 */
using SolroNor;
using SolroNor.Data;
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
    /// The host and port for the connection come from Link.ServerName and Link.ServerPort.
    /// </summary>
    public class ConnectionTcpIP : IConnection
    {

        public List<ControllerFillingComputer_v1> ListControllers { get; set; }
        public List<ControllerFillingComputer_v1> ListControllers_v3 { get; set; }
        public FendevikDbLinkType Link { get; set; }
        /// <summary>
        /// Picks the path Run takes; the last Add call wins, and with no Add call it stays false,
        /// which sends Run down the v3 path.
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
        /// Lists start empty; Run reads element 0 of one of them, so a controller must be added
        /// before Run is called.
        /// </summary>
        public ConnectionTcpIP(FendevikDbLinkType link)
        {
            this.Link = link;
            this.ListControllers = new List<ControllerFillingComputer_v1>();
            this.ListControllers_v3 = new List<ControllerFillingComputer_v1>();
        }

        /// <summary>
        /// Returns at once and runs the loop on a thread-pool task; if the chosen list is empty,
        /// indexing element 0 throws and the outermost empty catch ends the task without setting
        /// any status.
        /// </summary>
        public void Run()
        {

            System.Threading.Tasks.Task.Run(() =>
            {
                FendevikProtocol protocol = null;
                try
                {
                    if (this.version_v1)
                    {
                        // The link settings come from the first controller only: an error timeout
                        // count of 5 and its three CPU ids.
                        var datalink = new DatalinkProtocolTcpIp(new TcpIpHelper(DatalinkProtocolTcpIp.GetIpAddressParams(this.Link.ServerName, Convert.ToInt32(this.Link.ServerPort))));
                        datalink.CountErrorTimeout = 5;
                        datalink.IdCpu1 = Convert.ToUInt32(ListControllers[0].Controller.IdCpu1);
                        datalink.IdCpu2 = Convert.ToUInt32(ListControllers[0].Controller.IdCpu2);
                        datalink.IdCpu3 = Convert.ToUInt32(ListControllers[0].Controller.IdCpu3);
                        protocol = FendevikProtocolFactory.GetProtocol(datalink, this.ListControllers[0].Controller);
                        try
                        {
                            // Open comes first, then the version query, then reConnect returns the
                            // protocol object for that version; controller and address are applied
                            // to that returned object.
                            protocol.Open((byte)this.ListControllers[0].Controller.Address);

                            ControllerSoftwareVersion version = protocol.GetVersionSoftware();

                            protocol = protocol.reConnect(version);
                            protocol._controller = ListControllers[0].Controller;
                            protocol.ChangeAddress((byte)this.ListControllers[0].Controller.Address);

                            // Once connected, the same protocol object serves every pass and is
                            // rebuilt only in the catch below.
                            while (FillingsComputer._isExitForm == false)
                            {
                                try
                                {
                                    // Requests run in the order set dose, start, stop, each
                                    // cleared before sending; DozeSet is scaled by 100, so 12.5 is
                                    // sent as 1250.
                                    if (this.ListControllers[0].RealDozeSet)
                                    {
                                        this.ListControllers[0].RealDozeSet = false;
                                        protocol.FillSetDoze(ListControllers[0].DozeSet * 100, (int)Program.ProgramRunСonfig.Doze, 0, 10, 1);
                                    }

                                    if (this.ListControllers[0].RealDozeStart)
                                    {
                                        this.ListControllers[0].RealDozeStart = false;
                                        protocol.FillSetStart(true);
                                    }

                                    if (this.ListControllers[0].RealDozeStop)
                                    {
                                        this.ListControllers[0].RealDozeStop = false;
                                        this.ListControllers[0].FillPumpStart = false;
                                        protocol.FillSetStart(false);
                                    }

                                    bool pump, complete;
                                    int counter = protocol.ReadImpulseCounter(out pump, out complete);
                                    // Gives -1 while dose entry is enabled, otherwise the counter
                                    // in hundredths, so 1250 gives 12.5.
                                    this.ListControllers[0].DozeFilling = this.ListControllers[0].EnabledDozeSet ? -1.0f : counter / 100.0f;
                                    this.ListControllers[0].FillPump = pump;
                                    this.ListControllers[0].FillValid = true;
                                    this.ListControllers[0].FillComplete = complete;
                                    // IsStart follows the pump flag on every successful pass.
                                    if (pump == true)
                                    {
                                        ListControllers[0].IsStart = false;
                                    }
                                    else
                                    {
                                        ListControllers[0].IsStart = true;
                                    }
                                    // After a successful pass only the no-link text is cleared,
                                    // and that is the only text this path sets.
                                    if (ListControllers[0].StatusText == "Нет связи")
                                        ListControllers[0].StatusText = "";
                                }
                                catch
                                {
                                    // A failure in any pass marks the controller as unreachable
                                    // and retries Open, the version query and reConnect on the
                                    // current object; if that fails too, the next pass fails in
                                    // turn and triggers another attempt.
                                    ListControllers[0].StatusText = "Нет связи";
                                    try
                                    {
                                        protocol.Open((byte)this.ListControllers[0].Controller.Address);

                                        version = protocol.GetVersionSoftware();

                                        protocol = protocol.reConnect(version);
                                        protocol._controller = ListControllers[0].Controller;

                                        protocol.ChangeAddress((byte)this.ListControllers[0].Controller.Address);



                                    }
                                    catch
                                    {

                                    }
                                }
                            }



                        }
                        catch (Exception)
                        {
                            // Reached when the first Open or version query fails; the task then
                            // ends with no further retry.
                            ListControllers[0].StatusText = "Нет связи";
                        }
                        finally
                        {
                            // Closes the TCP link when the loop ends or the first connect fails.
                            datalink.Close();
                        }
                    }
                    else
                    {


                        // GetProtocol sits outside the try, so its failure goes straight to the
                        // outermost catch and ends the task without a status change.
                        var protoco2Controller = ConnectionReserve_v2.GetProtocol(this.ListControllers_v3[0].Controller, new System.Threading.CancellationTokenSource());

                        try
                        {
                            protoco2Controller.Open((byte)this.ListControllers_v3[0].Controller.Address);
                            // LogonEthernet with the controller's login and password comes after
                            // Open and before Logon; the reconnect in the catch repeats these
                            // three steps.
                            protoco2Controller.LogonEthernet(ListControllers_v3[0].Controller.LoginController, ListControllers_v3[0].Controller.PasswordController);
                            protoco2Controller.Logon(0, true);
                            while (FillingsComputer._isExitForm == false)
                            {
                                try
                                {
                                    // A dose request starts filling with one StartFilling command
                                    // carrying DozeSet cast to ushort, and drops any pending start
                                    // request.
                                    if (this.ListControllers_v3[0].RealDozeSet)
                                    {
                                        this.ListControllers_v3[0].IsStart = false;
                                        this.ListControllers_v3[0].RealDozeStart = false;
                                        this.ListControllers_v3[0].RealDozeSet = false;
                                        this.ListControllers_v3[0].EnabledDozeSet = false;
                                        RemoteControl writeRemoteControl = new RemoteControl();
                                        protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StartFilling, 0, (ushort)this.ListControllers_v3[0].DozeSet, out writeRemoteControl);


                                    }

                                    if (this.ListControllers_v3[0].RealDozeStop)
                                    {
                                        this.ListControllers_v3[0].RealDozeStop = false;
                                        this.ListControllers_v3[0].FillPumpStart = false;
                                        RemoteControl writeRemoteControl = new RemoteControl();
                                        protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.StopFilling, 0, 0, out writeRemoteControl);
                                    }


                                    var rc = new RemoteControl();
                                    protoco2Controller.ControlWithPK(FendevikProtocol_v2.CommandControlWithPK.ReadStatus, 0, 0, out rc);

                                    // Unlike the COM port path, codes not listed clear the text
                                    // through the default case, and status 6 copies VolumeSetDoze
                                    // from the controller back into DozeSet.
                                    switch (rc.StatusFilling)
                                    {
                                        case 1:
                                            this.ListControllers_v3[0].StatusText = "";

                                            this.ListControllers_v3[0].EnabledDozeSet = true;
                                            break;
                                        case 4:
                                            this.ListControllers_v3[0].StatusText = "Ожидание ввода дозы";

                                            break;
                                        case 5:
                                            this.ListControllers_v3[0].StatusText = "Ожидание снятия крана";

                                            break;
                                        case 6:
                                            this.ListControllers_v3[0].StatusText = "Отпуск топлива";
                                            this.ListControllers_v3[0].FillPumpStart = true;
                                            this.ListControllers_v3[0].DozeSet = rc.VolumeSetDoze;
                                            this.ListControllers_v3[0].EnabledFillingStop = true;
                                            this.ListControllers_v3[0].EnabledFillingStart = false;
                                            this.ListControllers_v3[0].EnabledDozeSet = false;

                                            this.ListControllers_v3[0].IsStart = false;
                                            ;
                                            break;
                                        case 7:
                                            this.ListControllers_v3[0].StatusText = "Завершение";
                                            ;
                                            this.ListControllers_v3[0].FillPumpStart = false; ;
                                            this.ListControllers_v3[0].EnabledFillingStop = false;
                                            this.ListControllers_v3[0].EnabledFillingStart = false;
                                            // The assignment after the switch sets DozeFilling
                                            // again, so this -1 stays only while dose entry is
                                            // enabled.
                                            this.ListControllers_v3[0].DozeFilling = -1;
                                            this.ListControllers_v3[0].DozeSet = -1;
                                            break;
                                        case 8:
                                            this.ListControllers_v3[0].StatusText = $"Ошибка: {rc.CodeError}";
                                            break;
                                        case 255:
                                            this.ListControllers_v3[0].StatusText = "Контроллер занят";
                                            break;
                                        default:
                                            this.ListControllers_v3[0].StatusText = "";
                                            break;
                                    }
                                    var pump = rc.IsPump;
                                    // Gives -1 while dose entry is enabled, otherwise the volume
                                    // in hundredths, so 2550 gives 25.5.
                                    this.ListControllers_v3[0].DozeFilling = ListControllers_v3[0].EnabledDozeSet ? -1 : rc.GetVolumeFilling / 100.0;
                                    this.ListControllers_v3[0].FillPump = pump;
                                    this.ListControllers_v3[0].FillValid = true;
                                    if (pump == true)
                                    {
                                        ListControllers_v3[0].IsStart = false;
                                    }
                                    else
                                    {
                                        ListControllers_v3[0].IsStart = true;
                                    }
                                    if (ListControllers_v3[0].StatusText == "Нет связи")
                                        this.ListControllers_v3[0].StatusText = "";
                                }
                                catch
                                {
                                    // On failure the protocol object is closed, and a new one is
                                    // built, opened and logged on; dose entry stays locked until a
                                    // status 1 read re-enables it.
                                    ListControllers_v3[0].StatusText = "Нет связи";
                                    this.ListControllers_v3[0].EnabledDozeSet = false;
                                    try
                                    {
                                        protoco2Controller.Close();
                                        protoco2Controller = ConnectionReserve_v2.GetProtocol(this.ListControllers_v3[0].Controller, new System.Threading.CancellationTokenSource());
                                        protoco2Controller.Open((byte)this.ListControllers_v3[0].Controller.Address);
                                        protoco2Controller.LogonEthernet(ListControllers_v3[0].Controller.LoginController, ListControllers_v3[0].Controller.PasswordController);
                                        protoco2Controller.Logon(0, true);
                                    }
                                    catch
                                    {

                                    }
                                }


                            }
                        }
                        catch (Exception)
                        {
                            // Reached when the first connect or logon fails; the task ends with
                            // dose entry locked.
                            ListControllers_v3[0].StatusText = "Нет связи";
                            this.ListControllers_v3[0].EnabledDozeSet = false;
                        }
                        finally
                        {
                            // Closes whichever protocol object is current when the loop ends or
                            // the first connect fails.
                            protoco2Controller.Close();
                        }
                    }




                }
                catch
                {

                }
            });



        }
    }



}
