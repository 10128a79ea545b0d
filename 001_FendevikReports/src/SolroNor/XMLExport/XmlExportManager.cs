/*
 * Builds XML report files from fuel fillings (by car, user or organization), per-organization day
 * or month totals, fuel deliveries into tank sections and organization account transactions, for
 * both interactive export and scheduled export. Interactive wrappers set configInfo.ReportName and
 * pass a (ReportCfg, file) writer to Export, which shows ReportCfgForm and a save dialog and then
 * runs the writer with the form's ReportCfg. The AutoExport overrides take a stored configuration
 * id instead, read its id lists through the List* helpers (mostly comma-separated strings) and
 * turn them into longs with GetIdsAslong. Each writer queries through a DataAccessManager built
 * from configInfo or a new FendevikDBReports context, maps rows to XMLStructure types and
 * serializes one root object into the target file. The four long-returning auto exports return a
 * position value, a filling time from TimeFillings or the last pouring id, or 0 when nothing
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fendevik.Reports.FendevikDB;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Fendevik.Reports.DataModel;
using Fendevik.Reports.XMLExport;
using System.Data.Entity;
using Fendevik.Reports;
using NLog;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using FendevikDbReportsConfigAuto = SolroNor.Source.Data.FendevikDbConfigAutoReport;
using SolroNor.Data;


namespace SolroNor.XMLExport
{
	/// <summary>
	/// Implements the export contract of AbstractXMLExportAuto and holds no state of its own
	/// besides the inherited configInfo: the constructor fills its connection data and each
	/// interactive wrapper overwrites ReportName before calling Export.
	/// </summary>
	public class XmlExportManager: AbstractXMLExportAuto
    {
        /// <summary>
        /// Shared by every instance; Export writes the start of an interactive export at Info level
        /// and any failure, with its exception, at Error level.
        /// </summary>
        public static Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Reads localized labels from the Fendevik.Reports.Labels resources of this class's
        /// assembly; the dialog filter, the toasts and every report name come from here.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("Fendevik.Reports.Labels", Assembly.GetAssembly(typeof(XmlExportManager)));


        /// <summary>
        /// Only copies the connection string, database type and optional organization id into
        /// configInfo; each export later builds its own DataAccessManager from these three values,
        /// so nothing is opened here.
        /// </summary>
        public XmlExportManager(string constr, Fendevik.Reports.DataAccessManager.DBTypes type, long? org_id)
        {
            configInfo = new ConfigInfo();
            configInfo.ConnectionString = constr;
            configInfo.DBType = type;
            configInfo.OrgId = org_id;
        }

        /**
         * 
         * Export
         * 
         * @param Func<ReportCfg, string, bool> f
         * 
         * @param string _reportName
         * 
         */
        public void Export(Func<ReportCfg, string, bool> f, string _reportName, ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            // Two levels of error handling: the inner catch covers only the writer call, while
            // this outer one covers creating and showing the forms, so a failure anywhere ends in
            // the same toast and log entry instead of an exception reaching the caller.
            try {
                using (ReportCfgForm paramFm = new ReportCfgForm())
                {
                    // These are set before either ShowDialog call below because both branches show
                    // this same form instance.
                    paramFm.Target = configTarget;
                    paramFm.CurrentReport = configInfo;
                    paramFm._idConfig = idConfig;
                    paramFm._typeConfig = typeConfig;

                    // XMLExport path: the writer runs only when the user confirms the parameter
                    // form and then picks a file; cancelling either dialog returns without writing
                    // or logging anything.
                    if (configTarget == ReportCfgForm.ConfigTarget.XMLExport)
                    {
                        if (paramFm.ShowDialog() == DialogResult.OK)
                        {
                            using (SaveFileDialog sffm = new SaveFileDialog())
                            {
                                // Two filter entries, XML files and all files, written as
                                // label|pattern pairs joined by '|'; DefaultExt supplies the
                                // extension when the typed file name has none.
                                sffm.Filter = _loc.GetString("File") + " Xml (*.xml)|*.xml|" + _loc.GetString("AllFiles") + "(*.*)|*.*";
                                sffm.DefaultExt = ".xml";
                                if (sffm.ShowDialog() == DialogResult.OK)
                                {
                                    try
                                    {
                                        Log.Info("Экспорт XML - " + configInfo.ReportName);
                                        // The wait cursor is set just before the synchronous
                                        // writer call and reset in finally, so it returns to the
                                        // default whether the export succeeds or throws.
                                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                                        // GetReportConfig turns the confirmed form into the
                                        // ReportCfg the writer filters on; the writer's bool
                                        // result is not checked, so success is signalled only by
                                        // the absence of an exception.
                                        f(paramFm.GetReportConfig(), sffm.FileName);
                                        FormToast.ShowToast( _loc.GetString("ExportDone"));
                                    }
                                    catch (Exception e)
                                    {
                                        // A writer exception ends here as a toast plus a log entry
                                        // with the report name; it does not reach the outer catch.
                                        Fendevik.Reports.FormToast.ShowToast(_loc.GetString("ExportError"));
                                        Log.Error(e, "Ошибка при экспорте - " + configInfo.ReportName);
                                    }
                                    finally
                                    {
                                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                    }
                                }
                            }
                        }
                    }

                    // AutoReport path: the same form is opened with saving enabled and no file is
                    // written here; the dialog result is not checked. Both ifs are tested in turn,
                    // but one target value can match at most one of them.
                    if (configTarget == ReportCfgForm.ConfigTarget.AutoReport)
                    {
                        paramFm.EnabledSave();
                        paramFm.ShowDialog();
                    }
                }
            }
            catch (Exception e)
            {
                FormToast.ShowToast(_loc.GetString("ExportError"));
                Log.Error(e, "Ошибка при экспорте - " + configInfo.ReportName);
            }
        }

        /**
         * 
         * Export By Org Sum
         * 
         */
        public void ExportByOrgSumXml(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            // ReportName is set before Export because Export's log lines read it from configInfo.
            configInfo.ReportName = _loc.GetString("TotalIssuanceByOrgsPeriod");
            // The method group ExportByOrgSum resolves to the private (ReportCfg, string)
            // overload, the only one that fits Func<ReportCfg, string, bool>.
            Export(ExportByOrgSum, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By Fuel Supply
         * 
         */
        public void ExportByFuelSupplyXml(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            // Uses the same label and the same writer as ExportByFuelSupply(ConfigTarget, ...)
            // below.
            configInfo.ReportName = _loc.GetString("FuelSupply");
            Export(ExportByFuelSupply, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By Org
         * 
         */
        public void ExportByOrg(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            configInfo.ReportName = _loc.GetString("FuelIssuanceByOrgs");
            // For any database type other than MSSQL the call ends here: no form is shown and
            // nothing is exported, though ReportName has already been changed.
            if (configInfo.DBType == DataAccessManager.DBTypes.MSSQL)
            {
                // ExportByOrg here names the private (ReportCfg, string) writer, picked by the
                // delegate's signature rather than this method.
                Export(ExportByOrg, configInfo.ReportName, configTarget, idConfig, typeConfig);
            }
        }

        /**
         * 
         * Export By AccountTransaction
         * 
         */
        public void ExportByAccountTransaction(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            configInfo.ReportName = _loc.GetString("MoneySupplies");
            // The method group picks the public ExportByAccountTransaction(ReportCfg, string), the
            // overload that fits the delegate.
            Export(ExportByAccountTransaction, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By Fuel Supply
         * 
         */
        public void ExportByFuelSupply(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            configInfo.ReportName = _loc.GetString("FuelSupply");
            Export(ExportByFuelSupply, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By User
         * 
         */
        public void ExportByUser(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            configInfo.ReportName = _loc.GetString("FuelIssuanceByUsers");
            // ExportByUser resolves to the (ReportCfg, string) override, not back to this method.
            Export(ExportByUser, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By Car
         * 
         */
        public void ExportByCar(ReportCfgForm.ConfigTarget configTarget, long idConfig, int typeConfig)
        {
            configInfo.ReportName = _loc.GetString("TotalIssuanceByCars");
            // ExportByCar resolves to the override below, not recursively to this method, because
            // only that overload matches Func<ReportCfg, string, bool>.
            Export(ExportByCar, configInfo.ReportName, configTarget, idConfig, typeConfig);
        }

        /**
         * 
         * Export By Car
         * 
         */
        public override bool ExportByCar(ReportCfg cfg, string file)
        {
            // Writes every filling in the form's period whose controller and car were both
            // selected; each row also looks up its fuel's measurement units in fuels_list by
            // id_fuel.
            XMLStructure.RootNodeByCar root = new XMLStructure.RootNodeByCar();
            Fendevik.Reports.DataModel.ReportContext reportContext = null;
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            reportContext = dbManager.GetReportContext();
            _ = reportContext.ControllersGroups;
            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            // The period is the closed interval [StartDateAsLong, EndDateAsLong] compared against
            // date_time; a filling is kept only when its controller id and its car id are both in
            // the form's lists.
            List<FillingPrice> fps = dbManager.GetFillingPrices(f => f.date_time >= cfg.StartDateAsLong && f.date_time <= cfg.EndDateAsLong && cfg.ControllerIds.Contains(f.id_controller) && cfg.CarLongIds.Contains( (long) f.id_car) ).ToList();

            // time is written day first with a 24-hour clock; litre is rounded to two places away
            // from zero, so an exact half such as 2.125 becomes 2.13 instead of the to-even 2.12;
            // a null car id is written as auto_id 0.
            root.Fillings = fps.Select(f => new XMLStructure.FillingByCar
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p=> p.Id == f.id_fuel).MeasurementUnits,
                auto_id = f.id_car==null ?0: (long)f.id_car,
                auto_name = f.car_number,
                contract = f.car_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.car_rfid_key
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByCar));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Registering the empty prefix with an empty namespace stops XmlSerializer from
            // writing its default xsi and xsd declarations, so the root element is written without
            // namespace attributes.
            ns.Add("", "");

            // new StreamWriter(path) creates the file or overwrites an existing one and writes
            // UTF-8; Close flushes the buffered text, so the file is complete only after it.
            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            // Reaching this line means the file was written; failures arrive as exceptions, which
            // Export catches.
            return (true);
        }

        /**
         * 
         * AutoExport By Car
         * 
         */
        public override long AutoExportByCar(long idConfig, long StartDate, long EndDate, string filepath)
        {
            // Scheduled counterpart of ExportByCar: the period comes in as long bounds and the car
            // and controller ids come from the stored configuration idConfig; the XML fields are
            // the same as in ExportByCar.
            XMLStructure.RootNodeByCar root = new XMLStructure.RootNodeByCar();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            
            Fendevik.Reports.DataModel.ReportContext reportContext = null;
            reportContext = dbManager.GetReportContext();

            // Both id lists are built before the query because the filter lambda captures them; an
            // empty stored string splits to no ids, and then no filling can match.
            List<long> CarLongIds = dbManager.GetIdsAslong(ListCars(dbManager, idConfig));
            List<long> ControllerIds = dbManager.GetIdsAslong(ListControllers(dbManager, idConfig));

            _ = reportContext.ControllersGroups;
            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            List<FillingPrice> fps = dbManager.GetFillingPrices(f => f.date_time >= StartDate && f.date_time <= EndDate && ControllerIds.Contains(f.id_controller) && CarLongIds.Contains((long)f.id_car)).ToList();

            root.Fillings = fps.Select(f => new XMLStructure.FillingByCar
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                auto_id = f.id_car == null ? 0 : (long)f.id_car,
                auto_name = f.car_number,
                contract = f.car_contract,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                rfid_key = f.car_rfid_key
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByCar));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            // The file is written even when no filling matched; the root then has an empty
            // Fillings list.
            TextWriter writer = new StreamWriter(filepath);
            ser.Serialize(writer, root, ns);
            writer.Close();

            // Returns what TimeFillings gives for the last filling in the list, in the order
            // GetFillingPrices returned them; with no fillings it returns 0 without calling
            // TimeFillings.
            if (root.Fillings.Count > 0)
            { 
                return (dbManager.TimeFillings(root.Fillings[root.Fillings.Count - 1].filling_id));
            }
            else
            { 
                return 0; 
            }

        }

        /**
         * 
         * Export By User
         * 
         */
        public override bool ExportByUser(ReportCfg cfg, string file)
        {
            // Like ExportByCar but selects by user: a filling is kept when both its controller and
            // its user were selected, and user name, contract, authentication type, user type,
            // note, price and sum are added.
            XMLStructure.RootNodeByUser root = new XMLStructure.RootNodeByUser();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            List<FillingPrice> fps = dbManager.GetFillingPrices(f => f.date_time >= cfg.StartDateAsLong && f.date_time <= cfg.EndDateAsLong && cfg.ControllerIds.Contains(f.id_controller) && cfg.UsersIds.Contains((long) f.id_user)).ToList();
            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            // price is rounded to two places away from zero while sum is written unrounded; a null
            // price or sum becomes 0, so 0 in the file can also mean no value.
            root.Fillings = fps.Select(f => new XMLStructure.FillingByUser
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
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
                note = f.user_note,
                price = (double)Math.Round(f.price ?? 0, 2, MidpointRounding.AwayFromZero),
                sum = (double)(f.summ ?? 0)
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByUser));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            return (true);
        }

        /**
         * 
         *  AutoExport By User
         *  
         */
        public override long AutoExportByUser(long idConfig, long StartDate, long EndDate, string file, out List<FillingPrice> fps, List<FillingPrice> Previousfps, long PreviousStartDate, long PreviousEndDate)
        {
            // Scheduled user export; the list written to the file is also handed back through the
            // out parameter fps.
            XMLStructure.RootNodeByUser root = new XMLStructure.RootNodeByUser();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            Fendevik.Reports.DataModel.ReportContext reportContext = dbManager.GetReportContext();
            FendevikDbReportsConfigAuto cfg = dbManager.GetConfig(idConfig);
            // These empty lists are always replaced in one of the two branches below.
            List<long> ControllerIds = new List<long>();
            List<long> UserIds = new List<long>();
            // Is_All equal to 0 uses the controller and user lists stored for idConfig; any other
            // value uses the cfg overloads, which return every controller and user whose IsDeleted
            // is 1, whatever the stored lists hold.
            if (cfg.Is_All == 0)
            {
                ControllerIds = dbManager.GetIdsAslong(ListControllers(dbManager, idConfig));
                UserIds = dbManager.GetIdsAslong(ListUsers(dbManager, idConfig));
            }
            else
            {
                ControllerIds = dbManager.GetIdsAslong(ListControllers(dbManager, cfg));
                UserIds = dbManager.GetIdsAslong(ListUsers(dbManager, cfg));
            }
            // Both bounds are inclusive; because fps is the out parameter, the caller receives
            // exactly these fillings.
            fps = dbManager.GetFillingPrices(f => f.date_time >= StartDate && f.date_time <= EndDate && ControllerIds.Contains(f.id_controller) && UserIds.Contains((long) f.id_user)).ToList();
            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            root.Fillings = fps.Select(f => new XMLStructure.FillingByUser
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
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
                note = f.user_note,
                price = (double)Math.Round(f.price ?? 0, 2, MidpointRounding.AwayFromZero),
                sum = (double)(f.summ ?? 0)
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByUser));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            // Same return rule as AutoExportByCar: the TimeFillings value of the last filling, or
            // 0 when none matched.
            if (root.Fillings.Count > 0)
            { 
                return (dbManager.TimeFillings(root.Fillings[root.Fillings.Count - 1].filling_id));
            }
            else
            { 
                return 0; 
            }
        }

        /**
         * 
         * AutoExport By Org
         * 
         */
        public override long AutoExportByOrg(long idConfig, long StartDate, long EndDate, string file)
        {
            // Scheduled organization export: fillings in the period whose controller and
            // organization are both among the ids stored for idConfig.
            XMLStructure.RootNodeByOrg root = new XMLStructure.RootNodeByOrg();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            
            Fendevik.Reports.DataModel.ReportContext reportContext = null;
            reportContext = dbManager.GetReportContext();
            _ = reportContext.ControllersGroups;

            List<long> ControllerIds = dbManager.GetIdsAslong(ListControllers(dbManager, idConfig));
            List<long> OrgLongIds = dbManager.GetIdsAslong(ListOrgs(dbManager, idConfig));

            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            // id_org is cast to long for the Contains test against OrgLongIds; the period bounds
            // are inclusive.
            List<FillingPrice> fps = dbManager.GetFillingPrices(f => f.date_time >= StartDate && f.date_time <= EndDate && ControllerIds.Contains(f.id_controller) && OrgLongIds.Contains((long)f.id_org)).ToList();

            // Null price and sum become 0; contract takes the user's contract, else the car's,
            // else an empty string, so the element always has a value.
            root.Fillings = fps.Select(f => new XMLStructure.FillingByOrg
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                price = f.price == null ? 0 : Convert.ToDouble( f.price),
                sum = f.summ == null ? 0 : Convert.ToDouble(f.summ),
                contract = (f.user_contract != null) ? f.user_contract : ((f.car_contract != null) ? f.car_contract : "")
                
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByOrg));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            // Same return rule as the other filling exports: TimeFillings of the last filling, or
            // 0 for an empty result.
            if (root.Fillings.Count > 0)
            { 
                return (dbManager.TimeFillings(root.Fillings[root.Fillings.Count - 1].filling_id));
            }
            else
            {
                return 0; 
            }
        }

        /**
         * 
         * AutoExport By Org Sum
         * 
         */
        public override bool AutoExportByOrgSum(long idConfig, DateTime StartDate, DateTime EndDate, string file)
        {
            // Writes rows of the Fillings_days or Fillings_months tables joined to their
            // organization, with both DateTime bounds inclusive; the granularity comes from the
            // stored filter of idConfig, not from the caller.
            XMLStructure.RootNodeByOrgSum root = new XMLStructure.RootNodeByOrgSum();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            // Filter 1 selects daily rows and 2 monthly rows; only these two values build a query,
            // and Orgesfilling must be non-null when ToList runs below.
            int filter = dbManager.GetIdFilterSum(idConfig);
            List<long> OrgLongIds = dbManager.GetIdsAslong(ListSumOrgs(dbManager, idConfig));
            string _sumPeriod = "";
            // A separate FendevikDBReports context serves these tables; it is disposed at the end
            // of the block, after ToList has already fetched the rows.
            using (var reportContext = new FendevikDBReports())
            {
                IQueryable<XMLStructure.Orgfilling> Orgesfilling = null;
                if (filter == 1)
                {
                    _sumPeriod = ReportSumPeriods.Day;
                    var days = reportContext.Fillings_days;
                    var orgs = reportContext.Organizations;
                    // Inner join, so a total whose id_org has no Organizations row is left out;
                    // OrgLongIds.Contains is translated into an IN list over the selected
                    // organization ids.
                    Orgesfilling = (from sp in days
                                    join org in orgs on sp.id_org equals org.Id
                                    where (sp.fulldate >= StartDate && sp.fulldate <= EndDate) && OrgLongIds.Contains(org.Id)
                                    select new XMLStructure.Orgfilling
                                    {
                                        id_org = sp.id_org,
                                        datetime = sp.fulldate,
                                        org_name = org.ShortName,
                                        org_inn = org.Inn,
                                        org_kpp = org.Kpp,
                                        sum = sp.summ,
                                        litre = sp.litresum,
                                        measure_units = 0,
                                        price = sp.price,
                                        type = sp.fuel_name,
                                    });
                }

                if (filter == 2)
                {
                    _sumPeriod = ReportSumPeriods.Month;
                    var months = reportContext.Fillings_months;
                    var orgs = reportContext.Organizations;
                    Orgesfilling = (from sp in months
                                    join org in orgs on sp.id_org equals org.Id
                                    where (sp.fulldate >= StartDate && sp.fulldate <= EndDate) && OrgLongIds.Contains(org.Id)
                                    select new XMLStructure.Orgfilling
                                    {
                                        id_org = sp.id_org,
                                        datetime = sp.fulldate,
                                        org_name = org.ShortName,
                                        org_inn = org.Inn,
                                        org_kpp = org.Kpp,
                                        sum = sp.summ,
                                        litre = sp.litresum,
                                        price = sp.price,
                                        type = sp.fuel_name,
                                    });
                }

                // period is assigned after ToList, on objects already in memory, and the Select
                // returns the same objects; _sumPeriod holds the Day or Month constant chosen
                // above.
                root.Orgfillings = Orgesfilling.ToList().Select(c =>
                {
                    c.period = _sumPeriod;
                    return c;
                }).ToList();
            }

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByOrgSum));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();
            return (true);
        }

        /**
         * 
         * AutoExport By AccountTransaction
         * 
         */
        public override bool AutoExportByAccountTransaction(long idConfig, DateTime StartDate, DateTime EndDate, string file)
        {
            // Операции по счетам организаций настройки за период, с теми же правилами, что у
            // ExportByAccountTransaction.
            XMLStructure.RootNodeByTransaction root = new XMLStructure.RootNodeByTransaction();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            List<long> OrgLongIds = dbManager.GetIdsAslong(ListOrgTransactions(dbManager, idConfig));
            // The DateTime bounds are passed as Ticks because AccountTransactions compares them
            // with DateAdd and rebuilds DateAdd with new DateTime(ticks).
            root.Transactions = AccountTransactions(OrgLongIds, StartDate.Ticks, EndDate.Ticks);

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByTransaction));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();
            return (true);
        }

        /**
         * 
         * AutoExport By Fuel Supply
         * 
         */
        public override long AutoExportByFuelSupply(long idConfig, long IdEndPouring, string filepath)
        {
            // Поступления топлива (pourings2) в секции резервуаров настройки, с id после последнего
            // выгруженного. Возвращает id последнего выгруженного поступления, 0 - если выгружать
            // нечего (файл пишется и тогда, с пустым корнем).
            XMLStructure.RootNodeByFuelSupplyXML root = new XMLStructure.RootNodeByFuelSupplyXML();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);

            // Tank ids come from the list stored for idConfig; pourings are matched through their
            // section's IdTank, so a pouring is exported only when its section belongs to one of
            // these tanks.
            List<long> TankLongIds = dbManager.GetIdsAslong(ListTanks(dbManager, idConfig));
            using (var context = new FendevikDBReports())
            {
                // Only ids above IdEndPouring are taken, sorted by id, so the last element has the
                // highest id; for example IdEndPouring 120 with new pourings 121 and 125 writes
                // both and returns 125. The fuel type is a left join, so a section without a
                // matching fuel type still exports, with fueltype_name null.
                root.Pourings = (from p in context.Pourings2
                                 join s in context.TankSections on p.IdSection equals s.Id
                                 join f in context.FuelsType on s.IdFuelType equals f.Id into fs
                                 from f in fs.DefaultIfEmpty()
                                 where p.Id > IdEndPouring && TankLongIds.Contains(s.IdTank)
                                 orderby p.Id
                                 select new { p, s, fuel = f.ShortName }).ToList()
                    .Select(c => ToPouringXml(c.p, c.s, c.fuel)).ToList();
            }

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByFuelSupplyXML));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(filepath);
            ser.Serialize(writer, root, ns);
            writer.Close();

            if (root.Pourings.Count > 0)
            {
                return (root.Pourings[root.Pourings.Count - 1].id);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Одно поступление для выгрузки: поступление, секция резервуара и название топлива секции
        /// </summary>
        private static XMLStructure.PouringXML ToPouringXml(DbPourings2 p, DbTankSections s, string fuel)
        {
            // Copies pouring and section columns one to one; only invoice_volume becomes text,
            // formatted with the invariant culture so it always uses a '.' decimal separator, for
            // example 1234.5 and not 1234,5.
            return new XMLStructure.PouringXML
            {
                id = p.Id,
                id_section = p.IdSection,
                id_fueltype = s.IdFuelType,
                fueltype_name = fuel,
                id_levelmeter = s.IdLevelMeter,
                section_height = s.Height2,
                section_level_height_low = s.LevelHeightLow,
                section_level_height_up = s.LevelHeightUp,
                section_volume_low = s.VolumeLow,
                section_volume_up = s.VolumeUp,
                section_volume = s.Volume,
                section_description = s.Description,
                section_number = s.IndexOfSection,
                operation_type = p.OperationType,
                datetime = p.DateTimeOperation,
                operation_source = p.OperationSource,
                operation_location = p.OperationLocation,
                invoice_number = p.InvoiceNumber,
                invoice_datetime = p.InvoiceDateTime,
                invoice_volume = p.InvoiceVolume.ToString(System.Globalization.CultureInfo.InvariantCulture),
                invoice_density = p.InvoiceDensity,
                invoice_temperetare = p.InvoiceTemperature,
                invoice_mass = p.InvoiceMass,
                start_datetime = p.StartDateTime,
                start_level = p.StartLevel,
                start_volume = p.StartVolume,
                start_density = p.StartDensity,
                start_temperature = p.StartTemperature,
                end_datetime = p.EndDateTime,
                end_level = p.EndLevel,
                end_volume = p.EndVolume,
                end_density = p.EndDensity,
                end_temperature = p.EndTemperature,
                fact_litre = p.FactLitre,
                fact_kg = p.FactKg,
                fact_density = p.FactDensity,
                price = p.Price,
                invoice_volume_delta = p.InvoiceVolumeDelta,
                invoice_volume_real = p.InvoiceVolumeReal,
                metre_stick_start = p.MetreStickStart,
                metre_stick_end = p.MetreStickEnd,
                metre_stick_delta_volume = p.MetreStickDeltaVolume
            };
        }

        /**
         * 
         * List Tanks
         * 
         */
        public string[] ListTanks(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            // The stored value is a comma-separated id string; RemoveEmptyEntries drops empty
            // pieces, so "3,,7," gives ["3", "7"] and an empty string gives an empty array, which
            // matches no tank. Pieces are not trimmed.
            char[] sep = { ',' };
            return (dbManager.GetConfigAuto_tanks(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List Controllers
         * 
         */
        public string[] ListControllers(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            // Same splitting as ListTanks, over the controller list stored for idConfig.
            char[] sep = { ',' };
            return (dbManager.GetConfigAuto_controller(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List Users
         * 
         */
        public string[] ListUsers(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            char[] sep = { ',' };
            // Same splitting, over the stored user list; used by AutoExportByUser only when Is_All
            // is 0.
            return (dbManager.GetConfigAuto_users(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List Users
         * 
         */
        public string[] ListUsers(Fendevik.Reports.DataAccessManager dbManager, FendevikDbReportsConfigAuto au)
        {
            // Opens its own FendevikDBReports context and ignores both arguments. It returns the
            // ids of users whose IsDeleted equals 1, as strings, so they pass through GetIdsAslong
            // like the stored lists do.
            using (FendevikDBReports context = new FendevikDBReports())
            {
                // The users are fetched first so their ids can be turned into strings in memory;
                // the array has exactly lv.Count entries, in the order the query returned.
                var users = context.Users;
                List<DbUsers> lv = users.Where(c => c.IsDeleted == 1).ToList();
                string[] s = new string[lv.Count];
                for (int i = 0; i < lv.Count; i++)
                {
                    s[i] = lv[i].Id.ToString();
                }
                return (s);
            }
        }

        /**
         * 
         * List Cars
         * 
         */
        public string[] ListCars(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            // Same splitting, over the stored car list used by AutoExportByCar.
            char[] sep = { ',' };
            return (dbManager.GetConfigAuto_cars(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List Orgs
         * 
         */
        string[] ListOrgs(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            char[] sep = { ',' };
            // Same splitting, over the stored organization list used by AutoExportByOrg.
            return (dbManager.GetConfigAuto_org(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List sumOrgs
         * 
         */
        string[] ListSumOrgs(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            char[] sep = { ',' };
            // Same splitting, over the organization list that AutoExportByOrgSum filters its day
            // and month totals with.
            return (dbManager.GetConfigAuto_sumorg(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         * 
         * List OrgTransactions
         * 
         */
        string[] ListOrgTransactions(Fendevik.Reports.DataAccessManager dbManager, long idConfig)
        {
            char[] sep = { ',' };
            // Same splitting, over the organization list whose account transactions
            // AutoExportByAccountTransaction exports.
            return (dbManager.GetConfigAuto_orgtransaction(idConfig).Split(sep, StringSplitOptions.RemoveEmptyEntries));
        }

        /**
         *
         * Export By Org
         *
         */
        bool ExportByOrg(ReportCfg cfg, string file)
        {
            // Interactive organization export, reached only for MSSQL through
            // ExportByOrg(ConfigTarget, ...); it keeps fillings in the form's period whose
            // controller and organization were both selected.
            XMLStructure.RootNodeByOrg root = new XMLStructure.RootNodeByOrg();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            
            Fendevik.Reports.DataModel.ReportContext reportContext = null;
            reportContext = dbManager.GetReportContext();
            _ = reportContext.ControllersGroups;

            List<FuelsType> fuels_list = dbManager.GetFuelsList();

            List<FillingPrice> fps = dbManager.GetFillingPrices(f => f.date_time >= cfg.StartDateAsLong && f.date_time <= cfg.EndDateAsLong && cfg.ControllerIds.Contains(f.id_controller) && cfg.OrgLongIds.Contains((long)f.id_org)).ToList();

            // price and sum pass through Convert.ToDecimal and then double, with null becoming 0;
            // contract falls back from the user's contract to the car's, then to an empty string.
            root.Fillings = fps.Select(f => new XMLStructure.FillingByOrg
            {
                controller_id = f.id_controller,
                filling_id = f.id,
                time = Fendevik.Reports.ReportFunctionManager.LongToDateTime(f.date_time).ToString("dd.MM.yyyy HH:mm:ss"),
                type = f.fuel_name,
                litre = (double)Math.Round(f.litre, 2, MidpointRounding.AwayFromZero),
                measure_units = (int)fuels_list.Find(p => p.Id == f.id_fuel).MeasurementUnits,
                org_name = f.org_short_name,
                org_inn = f.org_inn,
                org_kpp = f.org_kpp,
                price = f.price==null?0: (double)Convert.ToDecimal(f.price),
                sum = f.summ == null ? 0 : (double)Convert.ToDecimal(f.summ),
                contract = (f.user_contract != null) ? f.user_contract : ((f.car_contract != null) ? f.car_contract : "")
            }).ToList();

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByOrg));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            return (true);
        }

        /**
         *
         * Export By Org Sum
         *
         */
        bool ExportByOrgSum(ReportCfg cfg, string file)
        {
            // Interactive counterpart of AutoExportByOrgSum: the granularity comes from
            // cfg.SumPeriod and each date bound can be switched off in the form.
            XMLStructure.RootNodeByOrgSum root = new XMLStructure.RootNodeByOrgSum();
            Fendevik.Reports.DataAccessManager dbManager = new Fendevik.Reports.DataAccessManager(configInfo.ConnectionString, configInfo.DBType, configInfo.OrgId);
            using (var reportContext = new FendevikDBReports())
            {
                IQueryable<XMLStructure.Orgfilling> Orgesfilling = null;
                // Only the Day and Month periods build a query; Orgesfilling must be set by one of
                // them before ToList below.
                if (cfg.SumPeriod == ReportSumPeriods.Day)
                {
                    var days = reportContext.Fillings_days;
                    var orgs = reportContext.Organizations;
                    // With UseStart false the lower bound is dropped and with UseEnd false the
                    // upper bound, so both false exports every row of the selected organizations;
                    // the bounds that apply are inclusive.
                    Orgesfilling = (from sp in days
                                    join org in orgs on sp.id_org equals org.Id
                                    where ((sp.fulldate >= cfg.StartDate || (cfg.UseStart == false)) && (sp.fulldate <= cfg.EndDate || (cfg.UseEnd == false))) && cfg.OrgLongIds.Contains(org.Id)
                                    select new XMLStructure.Orgfilling
                                    {
                                        id_org = sp.id_org,
                                        datetime = sp.fulldate,
                                        org_name = org.ShortName,
                                        org_inn = org.Inn,
                                        org_kpp = org.Kpp,
                                        sum = sp.summ,
                                        litre = sp.litresum,
                                        measure_units = 0,
                                        price = sp.price,
                                        type = sp.fuel_name,
                                    });
                }

                if (cfg.SumPeriod == ReportSumPeriods.Month)
                {
                    var months = reportContext.Fillings_months;
                    var orgs = reportContext.Organizations;
                    Orgesfilling = (from sp in months
                                    join org in orgs on sp.id_org equals org.Id
                                    where ((sp.fulldate >= cfg.StartDate || (cfg.UseStart == false)) && (sp.fulldate <= cfg.EndDate || (cfg.UseEnd == false))) && cfg.OrgLongIds.Contains(org.Id)
                                    select new XMLStructure.Orgfilling
                                    {
                                        id_org = sp.id_org,
                                        datetime = sp.fulldate,
                                        org_name = org.ShortName,
                                        org_inn = org.Inn,
                                        org_kpp = org.Kpp,
                                        sum = sp.summ,
                                        litre = sp.litresum,
                                        price = sp.price,
                                        type = sp.fuel_name,
                                    });
                }

                // Each materialized row gets cfg.SumPeriod as its period, set in memory after the
                // query has run.
                root.Orgfillings = Orgesfilling.ToList().Select(c =>
                {
                    c.period = cfg.SumPeriod;
                    return c;
                }).ToList();
            }

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByOrgSum));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            return (true);
        }

        /**
         * 
         * Export By FuelSupply
         * 
         * @param ReportCfg cfg
         * 
         * @param string file
         * 
         * @return bool
         * 
         */
        bool ExportByFuelSupply(ReportCfg cfg, string file)
        {
            // Поступления топлива (pourings2) в секции резервуаров отчета (TankLongIds) за период
            // отчета, как в AutoExportByFuelSupply.
            XMLStructure.RootNodeByFuelSupplyXML root = new XMLStructure.RootNodeByFuelSupplyXML();
            // Rows are chosen by DateTimeOperation between the form's long bounds, each bound
            // dropped when its Use flag is false, and sorted by id; the section's IdTank must be
            // in cfg.TankLongIds.
            using (var context = new FendevikDBReports())
            {
                root.Pourings = (from p in context.Pourings2
                                 join s in context.TankSections on p.IdSection equals s.Id
                                 join f in context.FuelsType on s.IdFuelType equals f.Id into fs
                                 from f in fs.DefaultIfEmpty()
                                 where ((p.DateTimeOperation >= cfg.StartDateAsLong || (cfg.UseStart == false)) && (p.DateTimeOperation <= cfg.EndDateAsLong || (cfg.UseEnd == false))) && cfg.TankLongIds.Contains(s.IdTank)
                                 orderby p.Id
                                 select new { p, s, fuel = f.ShortName }).ToList()
                    .Select(c => ToPouringXml(c.p, c.s, c.fuel)).ToList();
            }

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByFuelSupplyXML));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            return (true);
        }

        /**
         *
         * Export By AccountTransaction
         *
         */
        public bool ExportByAccountTransaction(ReportCfg cfg, string file)
        {
            // Операции по счетам выбранных в форме организаций за период (обе границы включены).
            XMLStructure.RootNodeByTransaction root = new XMLStructure.RootNodeByTransaction();
            // The form's long bounds go straight to AccountTransactions, which compares them with
            // DateAdd as tick counts.
            root.Transactions = AccountTransactions(cfg.OrgLongIds, cfg.StartDateAsLong, cfg.EndDateAsLong);

            XmlSerializer ser = new XmlSerializer(typeof(XMLStructure.RootNodeByTransaction));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");

            TextWriter writer = new StreamWriter(file);
            ser.Serialize(writer, root, ns);
            writer.Close();

            return (true);
        }

        /// <summary>
        /// Действующие операции по счетам (deleted = 1, как в vw_transactions) организаций из списка,
        /// DateAdd в [StartDate, EndDate], по времени; израсходовано по операции и остаток после нее -
        /// из представлений vw_transactions_spent и vw_transaction_balance.
        /// </summary>
        List<XMLStructure.AccountTransaction> AccountTransactions(List<long> OrgLongIds, long StartDate, long EndDate)
        {
            // A short-lived context is opened for this query and disposed on return, after the
            // rows are already in a list.
            using (FendevikDBReports context = new FendevikDBReports())
            {
                // All three joins are inner joins, so a transaction appears only when both views
                // have a row for its id; ordering by DateAdd then Id keeps same-time transactions
                // in a fixed order. The ToList before the second Select moves the projection into
                // memory, since LINQ to Entities cannot translate the new DateTime(ticks) call.
                return (from t in context.AccountTransactions
                        join org in context.Organizations on t.IdOrg equals org.Id
                        join s in context.TransactionWithSpents on t.Id equals s.id_transaction
                        join b in context.TransactionWithBalances on t.Id equals b.id_transaction
                        where t.IsDeleted == 1 && t.DateAdd >= StartDate && t.DateAdd <= EndDate && OrgLongIds.Contains(t.IdOrg)
                        orderby t.DateAdd, t.Id
                        select new { t, org, s.spent, b.balance }).ToList()
                    .Select(c => new XMLStructure.AccountTransaction
                    {
                        id = c.t.Id,
                        datetime = new DateTime(c.t.DateAdd),
                        id_org = c.t.IdOrg,
                        org_name = c.org.ShortName,
                        org_inn = c.org.Inn,
                        org_kpp = c.org.Kpp,
                        sum = (double)c.t.Sum,
                        spend = c.spent,
                        balance = c.balance,
                        comment = c.t.Comment
                    }).ToList();
            }
        }

        /// <summary>
        /// Like the ListUsers overload above, it ignores both arguments and returns, as strings,
        /// the ids of every controller whose IsDeleted equals 1; AutoExportByUser uses it when
        /// Is_All is not 0.
        /// </summary>
        public string[] ListControllers(Fendevik.Reports.DataAccessManager dbManager, FendevikDbReportsConfigAuto au)
        {
            using (FendevikDBReports context = new FendevikDBReports())
            {
                var controllers = context.Controllers;
                // The controllers are fetched first so their ids can be turned into strings in
                // memory; the array length equals lc.Count.
                List<DbController> lc = controllers.Where(c => c.IsDeleted == 1).ToList();
                string[] s = new string[lc.Count];
                for (int i = 0; i < lc.Count; i++)
                {
                    s[i] = lc[i].Id.ToString();
                }
                return (s);
            }
        }

    }
}
