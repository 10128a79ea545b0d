/*
 * Copies one controller's settings between the database and an XML file. ExportSettingController
 * loads the controller row and its mechanical, smart, modem, printer, card reader and level meter
 * rows. It writes each value through SetParam as a flat element named by a prefix plus the field.
 * ImportSettingController loads the same rows for the target controller and walks the file's
 * elements in order, passing each name and text to GetParam, which parses the text into the
 * matching property. It saves every loaded row only after the whole file has been read without
 * error or type mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using SolroNor;
using SolroNor.Source.Data;
using SolroNor.Utils;
using BLToolkit.Data.Linq;

namespace SolroNor.Data
{
	public class SettingsControllerXML
	{
		/// <summary>
		/// Writes one element holding the value's ToString() text. Decimals use the current
		/// culture; GetParam reads them with a point or a comma (FormMain.formatInfo), so files
		/// load whichever separator they hold. A null value throws here; the catch in
		/// ExportSettingController reports it.
		/// </summary>
		internal static void SetParam(XmlTextWriter writer,string param,object obj)
		{
			writer.WriteStartElement(param);
			// Elements carry no attributes or namespace, so GetParam keys on the element name
			// alone. Booleans are written as True or False, and Convert.ToBoolean on import
			// accepts those strings.
			writer.WriteString(obj.ToString());
			writer.WriteEndElement();
		}


		/// <summary>
		/// Writes the controller's settings to file as one root element holding flat, uniquely
		/// named elements. Level meters are the exception: they repeat as one block per meter. Any
		/// exception, including a missing row for id_controller, is caught here and shown in a
		/// message box rather than rethrown.
		/// </summary>
		public static void ExportSettingController(string file, long id_controller)
		{
			try
			{
				using (var dataContext = new FendevikDB())
				{
					// Every row is fetched before the writer is created. First() throws when a
					// table has no row for this controller, and in that case no file is created or
					// touched.
					var ctlr = dataContext.Controllers.Where(c => c.Id == id_controller).First();
					var ctrl_m = dataContext.TRK_mechanical.Where(c => c.IdController == id_controller).First();
					var smart = dataContext.SmartTRK.Where(c => c.IdController == id_controller).First();
					var info = dataContext.ControllerInfo.Where(c => c.IdController == id_controller).First();
					var modem = dataContext.ModemConfig.Where(c => c.IdController == id_controller).First();
					var printer = dataContext.ControllerPrinter.Where(c => c.IdController == id_controller).First();
					var cardReader = dataContext.CardReaderParam.Where(c => c.IdController == id_controller).First();
					// Meters are sorted by IndexOnController. The import loads its target meters
					// with the same ordering and fills them by position, so the nth block in the
					// file lands on the nth meter.
					var levelsmeter = dataContext.LevelMeters.Where(c => c.IdController == id_controller).OrderBy(c => c.IndexOnController).ToList();
					List<FendevikDbLevelMeterParams> levelsParams = new List<FendevikDbLevelMeterParams>();
					// Builds levelsParams parallel to levelsmeter, so index i in both lists refers
					// to the same meter. This runs one query per meter, and First() throws if a
					// meter has no params row.
					for (int i = 0; i < levelsmeter.Count; i++)
					{
						var param = dataContext.LevelMetersParams.Where(c => c.IdLevelMeter == levelsmeter[i].Id).First();
						levelsParams.Add(param);
					}

					// The XmlTextWriter constructor creates file, or truncates it if it exists,
					// and writes UTF-8.
					XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);
					// Passing true writes standalone="yes" in the XML declaration.
					writer.WriteStartDocument(true);
					writer.Formatting = Formatting.Indented;

					// The import walks this root element like any other, but GetParam has no case
					// for it, so it is skipped.
					writer.WriteStartElement("controller_Fendevik");

					// Written first, so the import compares controller types before any other
					// element is applied. On a mismatch nothing is saved. The text is whatever
					// ConvertUtils.GetTypeController returns for this firmware version, and the
					// import compares it as an exact string.
					SetParam(writer, "controller_type", ConvertUtils.GetTypeController(ctlr.FirmwareVersion));
					SetParam(writer, "controller_levelup", ctlr.LevelUp);
					SetParam(writer, "controller_levellow", ctlr.LevelLow);
					SetParam(writer, "controller_leveluse", ctlr.LevelUse);
					SetParam(writer, "controller_temperaturaup", ctlr.TemperatureUp);
					SetParam(writer, "controller_temperaturalow", ctlr.TemperatureLow);
					SetParam(writer, "controller_temperaturause", ctlr.TemperatureUse);
					SetParam(writer, "controller_fillup", ctlr.FillUp);
					SetParam(writer, "controller_filllow", ctlr.FillLow);
					SetParam(writer, "controller_filluse", ctlr.FillUse);
					SetParam(writer, "controller_allvolumeup", ctlr.AllVolumeUp);
					SetParam(writer, "controller_allvolumelow", ctlr.AllVolumeLow);
					SetParam(writer, "controller_allvolumeuse", ctlr.AllVolumeUse);
					SetParam(writer, "controller_massup", ctlr.MassUp);
					SetParam(writer, "controller_masslow", ctlr.MassLow);
					SetParam(writer, "controller_massuse", ctlr.MassUse);
					SetParam(writer, "controller_densityup", ctlr.DensityUp);
					SetParam(writer, "controller_densitylow", ctlr.DensityLow);
					SetParam(writer, "controller_densityuse", ctlr.DensityUse);
					SetParam(writer, "controller_fuelvolumeup", ctlr.FuelVolumeUp);
					SetParam(writer, "controller_fuelvolumelow", ctlr.FuelVolumeLow);
					SetParam(writer, "controller_fuelvolumeuse", ctlr.FuelVolumeUse);
					SetParam(writer, "controller_levelwaterup", ctlr.LevelWaterUp);
					SetParam(writer, "controller_levelwaterlow", ctlr.LevelWaterLow);
					SetParam(writer, "controller_levelwateruse", ctlr.LevelWaterUse);
					SetParam(writer, "controller_controllevel", ctlr.ControlLevel);

					// Each element name here must match a case label in GetParam letter for
					// letter, trkmechanikal_flowsensorimpulselenght included. A name with no
					// matching case is read back and silently ignored.
					SetParam(writer, "trkmechanikal_fueltype", ctrl_m.FuelType);
					SetParam(writer, "trkmechanikal_dozemin", ctrl_m.DozeMin);
					SetParam(writer, "trkmechanikal_dozemax", ctrl_m.DozeMax);
					SetParam(writer, "trkmechanikal_volumebeforestop", ctrl_m.VolumeBeforeStop);
					SetParam(writer, "trkmechanikal_volumeafterstart", ctrl_m.VolumeAfterStart);
					SetParam(writer, "trkmechanikal_dozestopafterpumpoff", ctrl_m.DelayDozeStopAfterPumpOff);
					SetParam(writer, "trkmechanikal_stopiferrorflowsensor", ctrl_m.StopIfErrorFlowSensor);
					SetParam(writer, "trkmechanikal_timeshowlastdoze", ctrl_m.TimeShowLastDoze);
					SetParam(writer, "trkmechanikal_pumpcontroloutput", ctrl_m.PumpControlOutput);
					SetParam(writer, "trkmechanikal_pumptypecontrol", ctrl_m.PumpTypeControl);
					SetParam(writer, "trkmechanikal_pumpstartdelay", ctrl_m.PumpStartDelay);
					SetParam(writer, "trkmechanikal_valvegatetype", ctrl_m.ValveGateType);
					SetParam(writer, "trkmechanikal_valvegateoutput", ctrl_m.ValveGateOutput);
					SetParam(writer, "trkmechanikal_valvegatecontrol", ctrl_m.ValveGateControl);
					SetParam(writer, "trkmechanikal_valvedecreasetype", ctrl_m.ValveDecreaseType);
					SetParam(writer, "trkmechanikal_valvedecreaseoutput", ctrl_m.ValveDecreaseOutput);
					SetParam(writer, "trkmechanikal_valvedecreasecontrol", ctrl_m.ValveDecreaseControl);
					SetParam(writer, "trkmechanikal_flowsensortype", ctrl_m.FlowSensorType);
					SetParam(writer, "trkmechanikal_flowsensorcountertype", ctrl_m.FlowSensorCounterType);
					SetParam(writer, "trkmechanikal_flowsensorinput1", ctrl_m.FlowSensorInput1);
					SetParam(writer, "trkmechanikal_flowsensorinput2", ctrl_m.FlowSensorInput2);
					SetParam(writer, "trkmechanikal_flowsensorimpulselenght", ctrl_m.FlowSensorImpulseLength);
					SetParam(writer, "trkmechanikal_flowsensorimpulsefirsttime", ctrl_m.FlowSensorImpulseFirstTime);
					SetParam(writer, "trkmechanikal_flowsensorimpulsenexttime", ctrl_m.FlowSensorImpulseNextTime);
					SetParam(writer, "trkmechanikal_buttontype", ctrl_m.ButtonType);
					SetParam(writer, "trkmechanikal_buttoninput", ctrl_m.ButtonInput);
					SetParam(writer, "trkmechanikal_buttonduration", ctrl_m.ButtonDuration);
					SetParam(writer, "trkmechanikal_impulsecount", ctrl_m.ImpulseCount);
					SetParam(writer, "trkmechanikal_adjustingfactor", ctrl_m.AdjustingFactor);
					SetParam(writer, "trkmechanikal_hatchopentype", ctrl_m.HatchOpenType);
					SetParam(writer, "trkmechanikal_hatchopeninput", ctrl_m.HatchOpenInput);
					SetParam(writer, "trkmechanikal_interfacepanel", ctrl_m.InterfacePanel);

					SetParam(writer, "smarttrk_type", smart.Type);
					SetParam(writer, "smarttrk_subtype", smart.SubType);
					SetParam(writer, "smarttrk_address", smart.Address);
					SetParam(writer, "smarttrk_reserve", smart.Reserve);
					SetParam(writer, "smarttrk_speed", smart.Speed);
					SetParam(writer, "smarttrk_databits", smart.DataBits);
					SetParam(writer, "smarttrk_stopbits", smart.StopBits);
					SetParam(writer, "smarttrk_parity", smart.Parity);
					SetParam(writer, "smarttrk_version", smart.Version);
					SetParam(writer, "smarttrk_address2", smart.Address2);
					SetParam(writer, "smarttrk_address3", smart.Address3);
					SetParam(writer, "smarttrk_address4", smart.Address4);
					SetParam(writer, "smarttrk_address5", smart.Address5);
					SetParam(writer, "smarttrk_address6", smart.Address6);
					SetParam(writer, "smarttrk_address7", smart.Address7);
					SetParam(writer, "smarttrk_address8", smart.Address8);
					SetParam(writer, "smarttrk_fueltype2", smart.FuelType2);
					SetParam(writer, "smarttrk_fueltype3", smart.FuelType3);
					SetParam(writer, "smarttrk_fueltype4", smart.FuelType4);
					SetParam(writer, "smarttrk_fueltype5", smart.FuelType5);
					SetParam(writer, "smarttrk_fueltype6", smart.FuelType6);
					SetParam(writer, "smarttrk_fueltype7", smart.FuelType7);
					SetParam(writer, "smarttrk_fueltype8", smart.FuelType8);
					SetParam(writer, "smarttrk_modefilling", smart.ModeFilling);
					SetParam(writer, "smarttrk_runfromstartbutton", smart.RunFromStartButton);
					SetParam(writer, "smarttrk_moderfid", smart.ModeRfid);
					SetParam(writer, "smarttrk_modetopaz20", smart.ModeTopaz20);


					// String fields are written verbatim as element text. An empty string produces
					// an empty element, which the import reads back as an empty string.
					SetParam(writer, "modem_gprsapn", modem.GprsApn);
					SetParam(writer, "modem_gprsuser", modem.GprsUser);
					SetParam(writer, "modem_gprspassword", modem.GprsPassword);
					SetParam(writer, "modem_servername", modem.ServerName);
					SetParam(writer, "modem_serverport", modem.ServerPort);
					SetParam(writer, "modem_serverping", modem.ServerPing);
					SetParam(writer, "modem_serverparam1", modem.ServerParam1);
					SetParam(writer, "modem_serverparam2", modem.ServerParam2);
					SetParam(writer, "modem_serverparam3", modem.ServerParam3);
					SetParam(writer, "modem_smspwd", modem.SMSRestartPwd);

					SetParam(writer, "printer_type", printer.Type);
					SetParam(writer, "printer_header1", printer.Header1);
					SetParam(writer, "printer_header2", printer.Header2);
					SetParam(writer, "printer_footer", printer.Footer);
					SetParam(writer, "printer_param1", printer.Param1);
					SetParam(writer, "printer_param2", printer.Param2);
					SetParam(writer, "printer_param3", printer.Param3);
					SetParam(writer, "printer_param4", printer.Param4);

					SetParam(writer, "cardreader_apikey", cardReader.ApiKey);
					SetParam(writer, "cardreader_terminfo", cardReader.TerminalInfo);

					// Each meter is written as a block that begins with levelmeter_num. The import
					// advances its meter index only on that element, so the fields after it must
					// stay in the same block. Example: two meters give num, type, address, period,
					// then the params for meter 0, then the same sequence for meter 1.
					for (int i = 0; i < levelsmeter.Count; i++)
					{
						SetParam(writer, "levelmeter_num", levelsmeter[i].IndexOnController);
						SetParam(writer, "levelmeter_type", levelsmeter[i].Type);
						SetParam(writer, "levelmeter_address", levelsmeter[i].Address);
						SetParam(writer, "levelmeter_pollingperiod", levelsmeter[i].PollingPeriod);

						SetParam(writer, "levelmeterparam_delayafterfilling", levelsParams[i].DelayAfterFilling);
						SetParam(writer, "levelmeterparam_autowrite", levelsParams[i].AutoWrite);
						SetParam(writer, "levelmeterparam_volumedown", levelsParams[i].VolumeDown);
						SetParam(writer, "levelmeterparam_leveldown", levelsParams[i].LevelDown);
						SetParam(writer, "levelmeterparam_destinychange", levelsParams[i].DestinyChange);
						SetParam(writer, "levelmeterparam_temperaturechange", levelsParams[i].TemperatureChange);
						SetParam(writer, "levelmeterparam_waterlevelchange", levelsParams[i].WaterLevelChange);
						SetParam(writer, "levelmeterparam_param1", levelsParams[i].Param1);
						SetParam(writer, "levelmeterparam_param2", levelsParams[i].Param2);
						SetParam(writer, "levelmeterparam_param3", levelsParams[i].Param3);
						// The property Param4_ is stored under the element name
						// levelmeterparam_param4, which the import maps back to Param4_.
						SetParam(writer, "levelmeterparam_param4", levelsParams[i].Param4_);
						SetParam(writer, "levelmeterparam_param5", levelsParams[i].Param5);
						SetParam(writer, "levelmeterparam_param6", levelsParams[i].Param6);
					}

					// This closes the root element. Close then flushes and releases the file.
					writer.WriteEndElement();
					writer.Close();
				}
			}
			catch (Exception exp)
			{
				// Prefixes the exception text with the localized save-error string and shows it
				// with an error icon. Nothing is returned to the caller.
				System.Windows.Forms.MessageBox.Show(LocStrings.Get2("SaveConfigController")+" "+exp.Message, LocStrings.Get2("CAPTION_Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Applies one element by switching on its name and parsing value into the matching
		/// property of the passed objects. The parameters are never reassigned, only their
		/// properties. The only false result is a controller type mismatch. Unknown names,
		/// including the root, fall through to true. Parse failures throw to the caller.
		/// index_level selects which level meter and params entry receive levelmeter fields.
		/// </summary>
		internal static bool GetParam(string name, string value,ref DbController controller, ref DbTRK_mechanical trkmech,ref FendevikDbSmartTRK smartTRK, ref FendevikDbModem modem,ref FendevikDbPrinter printer,ref ControllerCardReader cardReader, ref List<DbLevelMeters> list_levelmeters,ref List<FendevikDbLevelMeterParams> list_lemelmetersparam,ref int index_level)
		{
			switch (name)
			{
				case "controller_type":
					// Compares the file's type text with the type derived from the target
					// controller's firmware. Returning false makes the import stop before any row
					// is saved.
					if (ConvertUtils.GetTypeController(controller.FirmwareVersion) != value)
					{
						System.Windows.Forms.MessageBox.Show("Тип контроллера отличается от того что в файле! Данные записаны не будут!");
						return false;
					}
					break;
				case "controller_levelup":
					// Replacing a comma with a point means "12,5" and "12.5" reach
					// Convert.ToDecimal with FormMain.formatInfo as the same text.
					controller.LevelUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_levellow":
					controller.LevelLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_leveluse":
					// Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
					// text, including an empty element, throws FormatException.
					controller.LevelUse = Convert.ToBoolean(value);
					break;
				case "controller_temperaturaup":
					controller.TemperatureUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_temperaturalow":
					controller.TemperatureLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_temperaturause":
					controller.TemperatureUse = Convert.ToBoolean(value);
					break;
				case "controller_fillup":
					controller.FillUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_filllow":
					controller.FillLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_filluse":
					controller.FillUse = Convert.ToBoolean(value);
					break;
				case "controller_allvolumeup":
					controller.AllVolumeUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_allvolumelow":
					controller.AllVolumeLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_allvolumeuse":
					controller.AllVolumeUse = Convert.ToBoolean(value);
					break;
				case "controller_massup":
					controller.MassUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_masslow":
					controller.MassLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_massuse":
					controller.MassUse = Convert.ToBoolean(value);
					break;
				case "controller_densityup":
					controller.DensityUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_densitylow":
					controller.DensityLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_densityuse":
					controller.DensityUse = Convert.ToBoolean(value);
					break;
				case "controller_fuelvolumeup":
					controller.FuelVolumeUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_fuelvolumelow":
					controller.FuelVolumeLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_fuelvolumeuse":
					controller.FuelVolumeUse = Convert.ToBoolean(value);
					break;
				case "controller_levelwaterup":
					controller.LevelWaterUp = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_levelwaterlow":
					controller.LevelWaterLow = Convert.ToDecimal(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "controller_levelwateruse":
					controller.LevelWaterUse = Convert.ToBoolean(value);
					break;
				case "controller_controllevel":
					// Read as Int32. A value outside the Int32 range throws OverflowException.
					controller.ControlLevel = Convert.ToInt32(value);
					break;

				case "trkmechanikal_fueltype":
					trkmech.FuelType = Convert.ToInt32(value);
					break;
				case "trkmechanikal_dozemin":
					trkmech.DozeMin = Convert.ToInt64(value);
					break;
				case "trkmechanikal_dozemax":
					trkmech.DozeMax= Convert.ToInt64(value);
					break;
				case "trkmechanikal_volumebeforestop":
					// This uses the same comma-to-point replacement as the decimal fields, but
					// parses to double.
					trkmech.VolumeBeforeStop = Convert.ToDouble(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "trkmechanikal_volumeafterstart":
					trkmech.VolumeAfterStart = Convert.ToDouble(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "trkmechanikal_dozestopafterpumpoff":
					trkmech.DelayDozeStopAfterPumpOff= Convert.ToInt64(value);
					break;
				case "trkmechanikal_stopiferrorflowsensor":
					trkmech.StopIfErrorFlowSensor = Convert.ToInt64(value);
					break;
				case "trkmechanikal_timeshowlastdoze":
					trkmech.TimeShowLastDoze= Convert.ToInt64(value);
					break;
				case "trkmechanikal_pumpcontroloutput":
					trkmech.PumpControlOutput = Convert.ToInt64(value);
					break;
				case "trkmechanikal_pumptypecontrol":
					trkmech.PumpTypeControl= Convert.ToInt64(value);
					break;
				case "trkmechanikal_pumpstartdelay":
					trkmech.PumpStartDelay= Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvegatetype":
					trkmech.ValveGateType= Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvegateoutput":
					trkmech.ValveGateOutput = Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvegatecontrol":
					trkmech.ValveGateControl = Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvedecreasetype":
					trkmech.ValveDecreaseType = Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvedecreaseoutput":
					trkmech.ValveDecreaseOutput = Convert.ToInt64(value);
					break;
				case "trkmechanikal_valvedecreasecontrol":
					trkmech.ValveDecreaseControl = Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensortype":
					trkmech.FlowSensorType= Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensorcountertype":
					trkmech.FlowSensorCounterType = Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensorinput1":
					trkmech.FlowSensorInput1 = Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensorinput2":
					trkmech.FlowSensorInput2 = Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensorimpulselenght":
					trkmech.FlowSensorImpulseLength = Convert.ToDouble(value.Replace(",", "."), FormMain.formatInfo);
					break;
				case "trkmechanikal_flowsensorimpulsefirsttime":
					trkmech.FlowSensorImpulseFirstTime = Convert.ToInt64(value);
					break;
				case "trkmechanikal_flowsensorimpulsenexttime":
					trkmech.FlowSensorImpulseNextTime = Convert.ToInt64(value);
					break;
				case "trkmechanikal_buttontype":
					trkmech.ButtonType= Convert.ToInt64(value);
					break;
				case "trkmechanikal_buttoninput":
					trkmech.ButtonInput = Convert.ToInt64(value);
					break;
				case "trkmechanikal_buttonduration":
					trkmech.ButtonDuration = Convert.ToInt64(value);
					break;
				case "trkmechanikal_impulsecount":
					trkmech.ImpulseCount = Convert.ToInt64(value);
					break;
				case "trkmechanikal_adjustingfactor":
					trkmech.AdjustingFactor = Convert.ToInt64(value);
					break;
				case "trkmechanikal_hatchopentype":
					trkmech.HatchOpenType = Convert.ToInt64(value);
					break;
				case "trkmechanikal_hatchopeninput":
					trkmech.HatchOpenInput = Convert.ToInt64(value);
					break;
				case "trkmechanikal_interfacepanel":
					// Convert.ToByte accepts only 0 to 255. For example, "256" throws
					// OverflowException and aborts the whole import.
					trkmech.InterfacePanel = Convert.ToByte(value);
					break;
				case "smarttrk_type":
					smartTRK.Type = Convert.ToInt64(value);
					break;
				case "smarttrk_subtype":
					smartTRK.SubType = Convert.ToInt64(value);
					break;
				case "smarttrk_address":
					smartTRK.Address= Convert.ToInt64(value);
					break;
				case "smarttrk_reserve":
					smartTRK.Reserve = Convert.ToInt64(value);
					break;
				case "smarttrk_speed":
					smartTRK.Speed = Convert.ToInt64(value);
					break;
				case "smarttrk_databits":
					smartTRK.DataBits = Convert.ToInt64(value);
					break;
				case "smarttrk_stopbits":
					smartTRK.StopBits = Convert.ToInt64(value);
					break;
				case "smarttrk_parity":
					smartTRK.Parity = Convert.ToInt64(value);
					break;
				case "smarttrk_version":
					smartTRK.Version = Convert.ToInt64(value);
					break;
				case "smarttrk_address2":
					smartTRK.Address2 = Convert.ToInt64(value);
					break;
				case "smarttrk_address3":
					smartTRK.Address3 = Convert.ToInt64(value);
					break;
				case "smarttrk_address4":
					smartTRK.Address4 = Convert.ToInt64(value);
					break;
				case "smarttrk_address5":
					smartTRK.Address5 = Convert.ToInt64(value);
					break;
				case "smarttrk_address6":
					smartTRK.Address6 = Convert.ToInt64(value);
					break;
				case "smarttrk_address7":
					smartTRK.Address7 = Convert.ToInt64(value);
					break;
				case "smarttrk_address8":
					smartTRK.Address8 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype2":
					smartTRK.FuelType2 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype3":
					smartTRK.FuelType3 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype4":
					smartTRK.FuelType4 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype5":
					smartTRK.FuelType5 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype6":
					smartTRK.FuelType6 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype7":
					smartTRK.FuelType7 = Convert.ToInt64(value);
					break;
				case "smarttrk_fueltype8":
					smartTRK.FuelType8 = Convert.ToInt64(value);
					break;
				case "smarttrk_modefilling":
					smartTRK.ModeFilling = Convert.ToInt64(value);
					break;
				case "smarttrk_runfromstartbutton":
					smartTRK.RunFromStartButton = Convert.ToInt64(value);
					break;
				case "smarttrk_moderfid":
					smartTRK.ModeRfid = Convert.ToInt64(value);
					break;
				case "smarttrk_modetopaz20":
					smartTRK.ModeTopaz20 = Convert.ToInt64(value);
					break;

				// String fields take the element text unchanged with no parsing, so they cannot
				// fail here.
				case "modem_gprsapn":
					modem.GprsApn = value;
					break;
				case "modem_gprsuser":
					modem.GprsUser = value;
					break;
				case "modem_gprspassword":
					modem.GprsPassword = value;
					break;
				case "modem_servername":
					modem.ServerName= value;
					break;
				case "modem_serverport":
					// Numeric fields use Convert.ToInt64 with the current culture. Empty text
					// throws FormatException, and so does any fractional or non-numeric text.
					modem.ServerPort = Convert.ToInt64(value);
					break;
				case "modem_serverping":
					modem.ServerPing = Convert.ToInt64(value);
					break;
				case "modem_serverparam1":
					modem.ServerParam1 = Convert.ToInt64(value);
					break;
				case "modem_serverparam2":
					modem.ServerParam2 = Convert.ToInt64(value);
					break;
				case "modem_serverparam3":
					modem.ServerParam3 = Convert.ToInt64(value);
					break;
				case "modem_smspwd":
					modem.SMSRestartPwd = value;
					break;

				case "printer_type":
					printer.Type = Convert.ToInt64(value);
					break;
				case "printer_header1":
					printer.Header1 = value;
					break;
				case "printer_header2":
					printer.Header2 = value;
					break;
				case "printer_footer":
					printer.Footer = value;
					break;
				case "printer_param1":
					printer.Param1 = Convert.ToInt64(value);
					break;
				case "printer_param2":
					printer.Param2 = Convert.ToInt64(value);
					break;
				case "printer_param3":
					printer.Param3 = Convert.ToInt64(value);
					break;
				case "printer_param4":
					printer.Param4= Convert.ToInt64(value);
					break;

				case "cardreader_apikey":
					cardReader.ApiKey= value;
					break;
				case "cardreader_terminfo":
					cardReader.TerminalInfo = value;
					break;

				// index_level starts at -1 in the import, so the first levelmeter_num moves it to
				// 0. Example: with two meters in the database and two blocks in the file, the
				// blocks fill entries 0 and 1.
				case "levelmeter_num":
					index_level++;
					// The file's number overwrites IndexOnController, but the block is still
					// assigned by position, not matched by number. A file with more blocks than
					// database meters throws ArgumentOutOfRangeException here.
					list_levelmeters[index_level].IndexOnController = Convert.ToInt64(value);
					break;
				case "levelmeter_type":
					// This field relies on a preceding levelmeter_num. Without one, index_level is
					// still -1 and the indexer throws.
					list_levelmeters[index_level].Type = Convert.ToInt64(value);
					break;
				case "levelmeter_address":
					list_levelmeters[index_level].Address = Convert.ToInt64(value);
					break;
				case "levelmeter_pollingperiod":
					list_levelmeters[index_level].PollingPeriod = Convert.ToInt64(value);
					break;

				case "levelmeterparam_delayafterfilling":
					// Param fields use the same index_level as the meter fields, so they go to the
					// params row loaded for that meter.
					list_lemelmetersparam[index_level].DelayAfterFilling= Convert.ToInt64(value);
					break;
				case "levelmeterparam_autowrite":
					list_lemelmetersparam[index_level].AutoWrite = Convert.ToInt64(value);
					break;
				case "levelmeterparam_volumedown":
					list_lemelmetersparam[index_level].VolumeDown = Convert.ToInt64(value);
					break;
				case "levelmeterparam_leveldown":
					list_lemelmetersparam[index_level].LevelDown = Convert.ToInt64(value);
					break;
				case "levelmeterparam_destinychange":
					list_lemelmetersparam[index_level].DestinyChange = Convert.ToInt64(value);
					break;
				case "levelmeterparam_temperaturechange":
					list_lemelmetersparam[index_level].TemperatureChange = Convert.ToInt64(value);
					break;
				case "levelmeterparam_waterlevelchange":
					list_lemelmetersparam[index_level].WaterLevelChange = Convert.ToInt64(value);
					break; 
				case "levelmeterparam_param1":
					list_lemelmetersparam[index_level].Param1 = Convert.ToInt64(value);
					break;
				case "levelmeterparam_param2":
					list_lemelmetersparam[index_level].Param2 = Convert.ToInt64(value);
					break;
				case "levelmeterparam_param3":
					list_lemelmetersparam[index_level].Param3 = Convert.ToInt64(value);
					break;
				case "levelmeterparam_param4":
                    list_lemelmetersparam[index_level].Param4_ = Convert.ToInt64(value);
					break;
				case "levelmeterparam_param5":
					// Param5 is parsed as Int32, not Int64 like the other level meter params, so
					// larger values throw OverflowException.
					list_lemelmetersparam[index_level].Param5 = Convert.ToInt32(value);
					break;
				case "levelmeterparam_param6":
					list_lemelmetersparam[index_level].Param6 = Convert.ToInt64(value);
					break;
			}
			// Reached for every handled name and for every name with no case.
			return true;
		}

		/// <summary>
		/// Loads the target controller's rows, applies each element of file through GetParam, then
		/// saves every loaded row. Any exception, from a missing row, an unreadable file or a bad
		/// value, is shown in a message box. A failure before the saves leaves the database
		/// unchanged.
		/// </summary>
		public static void ImportSettingController(string file, long id_controller)
		{
			try
			{
				using (var dataContext = new FendevikDB())
				{
					// The same rows as the export are loaded, except the controller info. Each
					// First() throws if this controller has no matching row.
					var ctlr = dataContext.Controllers.Where(c => c.Id == id_controller).First();
					var ctrl_m = dataContext.TRK_mechanical.Where(c => c.IdController == id_controller).First();
					var smart = dataContext.SmartTRK.Where(c => c.IdController == id_controller).First();
					var modem = dataContext.ModemConfig.Where(c => c.IdController == id_controller).First();
					var printer = dataContext.ControllerPrinter.Where(c => c.IdController == id_controller).First();
					var cardReader = dataContext.CardReaderParam.Where(c => c.IdController == id_controller).First();
					// The ordering must match the export's so file blocks line up with meters by
					// position. levelsParams is built parallel to it, index for index.
					var levelsmeter = dataContext.LevelMeters.Where(c => c.IdController == id_controller).OrderBy(c => c.IndexOnController).ToList();
					List<FendevikDbLevelMeterParams> levelsParams = new List<FendevikDbLevelMeterParams>();
					for (int i = 0; i < levelsmeter.Count; i++)
					{
						var param = dataContext.LevelMetersParams.Where(c => c.IdLevelMeter == levelsmeter[i].Id).First();
						levelsParams.Add(param);
					}

					// XDocument.Load reads the whole file into memory and throws on malformed XML.
					// This happens before any value is applied.
					XDocument document= XDocument.Load(file);

					// Starts below the first valid index, so the first levelmeter_num increments
					// it to 0.
					int index_level=-1;

					// DescendantNodes yields nodes in document order, including text nodes. The
					// element filter keeps only elements, so the root and every setting arrive in
					// the order they were written.
					foreach (var node in document.DescendantNodes())
					{
						if (node.NodeType == XmlNodeType.Element)
						{
							// XName.ToString returns the bare name when there is no namespace,
							// which is how the export writes elements. Value is the element's text
							// content.
							if(!GetParam(((XElement)node).Name.ToString().ToString(), ((XElement)node).Value.ToString(), ref ctlr, ref ctrl_m, ref smart, ref modem, ref printer, ref cardReader, ref levelsmeter, ref levelsParams, ref index_level))
								return;
						}
					}

					// Saving starts only after every element has parsed. An exception during these
					// calls stops the remaining updates, and updates already made stay in place.
					dataContext.Update(ctlr);
					dataContext.Update(ctrl_m);
					dataContext.Update(smart);
					dataContext.Update(modem);
					dataContext.Update(printer);
					dataContext.Update(cardReader);

					// Every loaded meter and params row is updated, including ones the file had no
					// block for. Those are written back with their unchanged values.
					for (int i = 0; i < levelsmeter.Count; i++)
					{
						dataContext.Update(levelsmeter[i]);
					}
					for (int i = 0; i < levelsParams.Count; i++)
					{
						dataContext.Update(levelsParams[i]);
					}

				}
			}
			catch(Exception exp)
			{
				// Shows only the exception message, with no caption or localized prefix, unlike
				// the export.
				System.Windows.Forms.MessageBox.Show(exp.Message);
			}
		}
	}
}
