/*
 * Writes fuel fillings to XML files, one record per filling, grouped either by car or by user. The
 * Auto methods take their selection from a stored configuration id, and the Export methods take it
 * from a ReportCfg. Each method opens its own DataAccessManager and loads fillings whose date_time
 * lies in the inclusive range and whose controller and car or user are selected. It maps them
 * first to an intermediate record, then to the serialized *1 record, and attaches a density taken
 * from a level-meter reading with the same controller, user and timestamp. The result is written
 * to the given path, and the Auto methods return mgr.TimeFillings of the last exported filling id,
 * or 0 when nothing was exported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Fendevik.Reports;
using Fendevik.Reports.FendevikDB;
using Fendevik.Reports.DataModel;
using FendevikDbReportsConfigAuto = SolroNor.Source.Data.FendevikDbConfigAutoReport;

namespace SolroNor.XMLExport
{
    /// <summary>
    /// Overrides the four export entry points of XmlExportManager with the *1 record layouts; it
    /// declares no fields of its own, and every call builds its own data manager and output tree.
    /// </summary>
    public class XmlExportManager1 : XmlExportManager
    {

        /// <summary>
        /// Hands the connection string, DB type and optional organization id to the base
        /// constructor; the methods read these back through the inherited configInfo.
        /// </summary>
        public XmlExportManager1(string constr, DataAccessManager.DBTypes type, long? org_id) :base (constr, type, org_id)
        {
        }

        /// <summary>
        /// Scheduled by-car export: the selection comes from idConfig, StartDate and EndDate are
        /// both inclusive, and file is created or overwritten.
        /// </summary>
        public override Int64 AutoExportByCar(Int64 idConfig, Int64 StartDate, Int64 EndDate, string file)
        {

            var root = new XMLStructure.RootNodeByCar1();
            // Built from configInfo rather than from arguments, so every export queries the
            // connection this instance was constructed with.
            var mgr = new DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            var rctx = mgr.GetReportContext();
            // Car and controller ids for this configuration are flattened to lists of longs so the
            // filter below can test membership with Contains.
            List<Int64> CarLongIds = mgr.GetIdsAslong(ListCars(mgr, idConfig));
            List<Int64> ControllerIds = mgr.GetIdsAslong(ListControllers(mgr, idConfig));
            var crgs = rctx.ControllersGroups;
            List<FuelsType> fuels_list = mgr.GetFuelsList();

            // A filling is kept only when its date_time is within the range and both its
            // controller and its car belong to the selected sets.
            List<FillingPrice> fps = mgr.GetFillingPrices(f => (f.date_time >= StartDate) && (f.date_time <= EndDate) && ControllerIds.Contains(f.id_controller) && CarLongIds.Contains((long)f.id_car)).ToList();
            // Readings are filtered by DateMeasure range only; controller and user are matched per
            // filling in the loop below.
            List<LevelMeter> list_level_measure = mgr.GetLevelMeters(f => (f.DateMeasure >= StartDate) && (f.DateMeasure <= EndDate)).ToList();
            // Litres are rounded to two places with midpoints away from zero, so 2.125 becomes
            // 2.13. measure_units is the numeric MeasurementUnits of the fuel type whose Id equals
            // id_fuel, and a null id_car becomes auto_id 0. The time string keeps whole seconds
            // only.
            var overfills = fps.Select(f => new XMLStructure.FillingByCarClass()
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                auto_id = f.id_car == null ? 0 : (long)(f.id_car),
                user_id = f.id_user,
                auto_name = f.car_number,
                contract = f.car_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.car_rfid_key
            }).ToList();
           
            root.Fillings = new List<XMLStructure.FillingByCar1>();
            foreach (var f in overfills)
            {
                // Copies the intermediate record into the type the root serializes; no user id is
                // copied here, so the density lookup reads it from f.
                var o = new XMLStructure.FillingByCar1()
                 {
                     auto_id = f.auto_id,
                     auto_name = f.auto_name,
                     contract = f.contract,
                     controller_id = f.controller_id,
                     filling_id = f.filling_id,
                     litre = f.litre,
                     measure_units = f.measure_units,
                     org_inn = f.org_inn,
                     org_kpp = f.org_kpp,
                     org_name = f.org_name,
                     rfid_key = f.rfid_key,
                     type = f.type,
                     time = f.time
                 };             
                // bf records whether a matching reading was found, so the fallback below runs only
                // when none was.
                bool bf = false;
                // The formatted time is parsed back with Convert.ToDateTime under current culture
                // rules, and its Ticks becomes the key that must equal DateMeasure exactly;
                // because the string carries whole seconds, the key never has a sub-second part.
                Int64 t = Convert.ToDateTime(o.time).Ticks;
                for (int i = 0; i < list_level_measure.Count; i++)
                {
                    var lm = list_level_measure[i];
                    // The first reading in list order with the same controller, user and timestamp
                    // wins; any later reading with the same key is ignored.
                    if (lm.IdController == o.controller_id && lm.IdUser == f.user_id && lm.DateMeasure == t)
                    {
                        o.density = lm.Density.ToString();
                        bf = true;
                        break;
                    }
                }
                // A filling with no matching reading is still exported, with density as the string
                // "0".
                if (!bf)
                    o.density = "0";
                root.Fillings.Add(o);
            }
            // The XML layout is whatever serialization attributes RootNodeByCar1 and FillingByCar1
            // declare.
            var serializer = new XmlSerializer(typeof(XMLStructure.RootNodeByCar1));
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
            // xmlns:xsi and xmlns:xsd declarations to the root element.
            ns.Add("", "");
            // StreamWriter(path) creates the file or overwrites an existing one; closing it right
            // after Serialize flushes the buffered output.
            TextWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, root, ns);
            writer.Close();

            // The filling id passed on is the last one in the order GetFillingPrices returned, and
            // TimeFillings' result becomes the caller's return value.
            if (root.Fillings.Count > 0)
                return mgr.TimeFillings(root.Fillings[root.Fillings.Count - 1].filling_id);

            return 0;
        }

        /// <summary>
        /// Scheduled by-user export. The out parameter fps receives the filtered fillings, which
        /// are exactly the set written to the file. It returns the same way as AutoExportByCar,
        /// with 0 when nothing matched.
        /// </summary>
        public override Int64 AutoExportByUser(Int64 idConfig, Int64 StartDate, Int64 EndDate, string file, out List<FillingPrice> fps, List<FillingPrice> Previousfps, long PreviousStartDate, long PreviousEndDate)
        {

            var root = new XMLStructure.RootNodeByUser1();
            var mgr = new DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            var rctx = mgr.GetReportContext();

            // The stored configuration is loaded first because its Is_All flag decides which
            // overloads supply the controller and user ids.
            FendevikDbReportsConfigAuto currentconf = mgr.GetConfig(idConfig);
            List<Int64> ControllerIds = new List<long>();
            List<Int64> UserIds = new List<long>();

            // With Is_All equal to 0 the ids listed against idConfig are used; any other value
            // uses the overloads that take the loaded configuration object.
            if (currentconf.Is_All == 0)
            {
                ControllerIds = mgr.GetIdsAslong(ListControllers(mgr, idConfig));
                UserIds = mgr.GetIdsAslong(ListUsers(mgr, idConfig));
            }
            else
            { //Если выбрано все объекты, то получить идентификаторы объектов из новой конфигурации
              // Для заправок
                ControllerIds = mgr.GetIdsAslong(ListControllers(mgr, currentconf));
                // Both id lists are fully built before the filling query below reads them through
                // Contains.
                UserIds = mgr.GetIdsAslong(ListUsers(mgr, currentconf));
            }

            // Same inclusive date filter as the car export, with membership tested on controller
            // and user ids; fps is assigned here, before any mapping, so the caller gets the raw
            // FillingPrice rows.
            fps = mgr.GetFillingPrices(f => (f.date_time >= StartDate) && (f.date_time <= EndDate) && ControllerIds.Contains(f.id_controller) && UserIds.Contains((Int64)f.id_user)).ToList();
            List<FuelsType> fuels_list = mgr.GetFuelsList();
            // Ordered by DateMeasure; OrderBy is stable, so readings with equal timestamps keep
            // their source order, and the first of them is the one matched.
            List<LevelMeter> list_level_measure = mgr.GetLevelMeters(f => (f.DateMeasure >= StartDate) && (f.DateMeasure <= EndDate)).OrderBy(c=>c.DateMeasure).ToList();
                    
            // Besides litres, price is rounded to two places away from zero (10.005 becomes
            // 10.01), and a null price becomes 0. sum is not rounded, and a null sum becomes 0.
            // Both are converted to double only after the decimal work.
            var overfills = fps.Select(f => new XMLStructure.FillingByUser()
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int) fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                user_id = f.id_user,
                user_name = f.user_full_name,
                contract = f.user_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.user_rfid_key,
                type_auth = f.User_TypeAuthStr,
                user_type = f.UserTypeStr,
                price = (double)(f.price == null ? decimal.Zero : Math.Round((decimal)f.price, 2, MidpointRounding.AwayFromZero)),
                sum = (double)(f.summ == null ? decimal.Zero : (decimal)f.summ),
                note = f.user_note
            }).ToList();

            //Формируется список в нужном формате
            root.Fillings = new List<XMLStructure.FillingByUser1>();
            // Each intermediate record becomes one FillingByUser1, added in the same order as fps.
            foreach (var f in overfills)
            {
                var o = new XMLStructure.FillingByUser1()
                {
                    controller_id = f.controller_id,
                    filling_id = f.filling_id,
                    time = f.time,
                    type = f.type,
                    litre = f.litre,
                    measure_units = f.measure_units,
                    user_id = f.user_id,
                    user_name = f.user_name,
                    user_type = f.user_type,
                    contract = f.contract,
                    org_inn = f.org_inn,
                    org_kpp = f.org_kpp,
                    org_name = f.org_name,
                    rfid_key = f.rfid_key,
                    type_auth = f.type_auth,
                    note = f.note,
                    price = f.price,
                    sum = f.sum
                };
                // Найти показание плотности
                bool bf = false;                             
                // Key built as in the car export, from the parsed time string's Ticks.
                Int64 t = Convert.ToDateTime(o.time).Ticks;
                for (int i = 0; i < list_level_measure.Count; i++)
                {
                    var lm = list_level_measure[i];
                    // Here the user id is read from o, since the initializer above copies it.
                    if (lm.IdController == o.controller_id && lm.IdUser == o.user_id && lm.DateMeasure == t)
                    {
                        o.density = lm.Density.ToString();
                        bf = true;
                        break;
                    }
                }
                if (!bf)
                    o.density = "0";
                root.Fillings.Add(o);     
            }
            // The layout comes from RootNodeByUser1 and FillingByUser1, written without namespace
            // declarations as in the car export.
            var serializer = new XmlSerializer(typeof(XMLStructure.RootNodeByUser1));
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            TextWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, root, ns);
            writer.Close();
            // Same rule as the car export: TimeFillings of the last filling id, otherwise 0.
            if (root.Fillings.Count > 0)
                return mgr.TimeFillings(root.Fillings[root.Fillings.Count - 1].filling_id);

            return 0;
        }

        /// <summary>
        /// On-demand by-car export: the range and the controller and car ids come from cfg instead
        /// of a stored configuration. Nothing here catches exceptions, so query or write failures
        /// reach the caller instead of returning false.
        /// </summary>
        public override bool ExportByCar(ReportCfg cfg, string file)
        {
            var root = new XMLStructure.RootNodeByCar1();
            var mgr = new DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            var rctx = mgr.GetReportContext();

            var crgs = rctx.ControllersGroups;
            List<FuelsType> fuels_list = mgr.GetFuelsList();

            // Same filter as the scheduled car export, with bounds cfg.StartDateAsLong and
            // cfg.EndDateAsLong.
            List<FillingPrice> fps = mgr.GetFillingPrices(f => (f.date_time >= cfg.StartDateAsLong) && (f.date_time <= cfg.EndDateAsLong) && cfg.ControllerIds.Contains(f.id_controller) && cfg.CarLongIds.Contains((long)f.id_car)).ToList();
            List<LevelMeter> list_level_measure = mgr.GetLevelMeters(f => (f.DateMeasure >= cfg.StartDateAsLong) && (f.DateMeasure <= cfg.EndDateAsLong)).ToList();
            // Mapping rules are the same as in AutoExportByCar: rounded litres, numeric measure
            // units, and auto_id 0 for a null car.
            var overfills = fps.Select(f => new XMLStructure.FillingByCarClass()
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                auto_id = f.id_car == null ? 0 : (long)(f.id_car),
                user_id = f.id_user,
                auto_name = f.car_number,
                contract = f.car_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.car_rfid_key
            }).ToList();

            root.Fillings = new List<XMLStructure.FillingByCar1>();
            foreach (var f in overfills)
            {
                // As in the scheduled export, no user id is copied, so the lookup below uses
                // f.user_id.
                var o = new XMLStructure.FillingByCar1()
                {
                    auto_id = f.auto_id,
                    auto_name = f.auto_name,
                    contract = f.contract,
                    controller_id = f.controller_id,
                    filling_id = f.filling_id,
                    litre = f.litre,
                    measure_units = f.measure_units,
                    org_inn = f.org_inn,
                    org_kpp = f.org_kpp,
                    org_name = f.org_name,
                    rfid_key = f.rfid_key,
                    type = f.type,
                    time = f.time
                };
                bool bf = false;
                // The key is the parsed time's Ticks and must equal DateMeasure exactly.
                Int64 t = Convert.ToDateTime(o.time).Ticks;
                for (int i=0; i < list_level_measure.Count; i++)
                {
                    var lm = list_level_measure[i];
                    if (lm.IdController == o.controller_id && lm.IdUser == f.user_id && lm.DateMeasure == t)
                    {
                        o.density = lm.Density.ToString();
                        bf = true;
                        break;
                    }
                }
                if (!bf)
                    o.density = "0";

                root.Fillings.Add(o);
            }
            // Writes the same element layout as AutoExportByCar, so both paths produce identically
            // shaped files.
            var serializer = new XmlSerializer(typeof(XMLStructure.RootNodeByCar1));
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            TextWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, root, ns);
            writer.Close();
           
            // Returns true whenever the code gets here, even when no filling matched and the file
            // holds an empty root.
            return true;
        }
                
        /// <summary>
        /// On-demand by-user export: the selection comes from cfg.ControllerIds and cfg.UsersIds.
        /// Like ExportByCar, it has no out list and no filling-time result.
        /// </summary>
        public override bool ExportByUser(ReportCfg cfg, string file)
        {

            var root = new XMLStructure.RootNodeByUser1();
            var mgr = new DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            var rctx = mgr.GetReportContext();

            // A filling is kept only when its controller is in cfg.ControllerIds and its user is
            // in cfg.UsersIds, within the inclusive range.
            List<FillingPrice> fps = mgr.GetFillingPrices(f => (f.date_time >= cfg.StartDateAsLong) && (f.date_time <= cfg.EndDateAsLong) && cfg.ControllerIds.Contains(f.id_controller) && cfg.UsersIds.Contains((Int64)f.id_user)).ToList();
            List<FuelsType> fuels_list = mgr.GetFuelsList();

            var overfills = fps.Select(f => new XMLStructure.FillingByUser()
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                user_id = f.id_user,
                user_name = f.user_full_name,
                contract = f.user_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.user_rfid_key,
                type_auth = f.User_TypeAuthStr,
                user_type = f.UserTypeStr,
                price = (double)(f.price == null ? decimal.Zero : Math.Round((decimal) f.price, 2, MidpointRounding.AwayFromZero)),
                sum = (double)(f.summ == null ? decimal.Zero : (decimal)f.summ),
                note = f.user_note
            }).ToList();

            // Loaded after the mapping step, which does not use these readings; ordering by
            // DateMeasure matches the scheduled user export, so ties resolve the same way.
            List<LevelMeter> list_level_measure = mgr.GetLevelMeters(f => (f.DateMeasure >= cfg.StartDateAsLong) && (f.DateMeasure <= cfg.EndDateAsLong)).OrderBy(c => c.DateMeasure).ToList();

            root.Fillings = new List<XMLStructure.FillingByUser1>();
            foreach (var f in overfills)
            {
                // User id, price, sum and note are copied so the serialized record carries them.
                var o = new XMLStructure.FillingByUser1()
                {
                    controller_id = f.controller_id,
                    filling_id = f.filling_id,
                    time = f.time,
                    type = f.type,
                    litre = f.litre,
                    measure_units = f.measure_units,
                    user_id = f.user_id,
                    user_name = f.user_name,
                    user_type = f.user_type,
                    contract = f.contract,
                    org_inn = f.org_inn,
                    org_kpp = f.org_kpp,
                    org_name = f.org_name,
                    rfid_key = f.rfid_key,
                    type_auth = f.type_auth,
                    note = f.note,
                    price = f.price,
                    sum = f.sum
                };
                bool bf = false;             
                Int64 t = Convert.ToDateTime(o.time).Ticks;
                for (int i = 0; i < list_level_measure.Count; i++)
                {
                    var lm = list_level_measure[i];
                    // Controller, user and exact timestamp must all match; the first reading found
                    // in DateMeasure order supplies the density.
                    if (lm.IdController == o.controller_id && lm.IdUser == o.user_id && lm.DateMeasure == t)
                    {
                        o.density = lm.Density.ToString();
                        bf = true;
                        break;
                    }
                }
                if (!bf)
                    o.density = "0";

                root.Fillings.Add(o);
            }
            // The file shape is the same as AutoExportByUser's output.
            var serializer = new XmlSerializer(typeof(XMLStructure.RootNodeByUser1));
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            TextWriter writer = new StreamWriter(file);
            serializer.Serialize(writer, root, ns);
            writer.Close();
            // As with ExportByCar, the result is true once the writer is closed, however many
            // fillings were written.
            return true;
        }

    }
}
