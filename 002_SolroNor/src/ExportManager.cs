/*
 * Starts XML exports grouped by user, car, organization, account transaction or organization sum,
 * each through a new exporter built from the current database settings. Every public method gets
 * an XmlExportManager or XmlExportManager1 from one of two factory methods. It then calls the
 * matching export method with the XMLExport config target and two zero arguments. No exporter is
 * kept between calls, so each export uses the connection, database kind and organization selected
 * at that moment.
 */
using System.Windows.Forms;
using SolroNor.Data;
using SolroNor.Source;
using Fendevik.Reports;
using SolroNor.XMLExport;
using SolroNor.Source.Config.Jornal;

namespace SolroNor
{
    public class ExportManager
    {
        /// <summary>
        /// Created on the first read of Instance and reused for every later read.
        /// </summary>
        private static ExportManager _instance = null;

        public static ExportManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ExportManager();
                return _instance;
            }
        }

        private static NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        protected XmlExportManager GetXmlExportManager()
        {
            // The organization Id is passed only when DataManager reports organizations in use;
            // with UseOrg false, 0L is passed even if CurrentOrg is set.
            return new XmlExportManager(DataBaseManager.ConnectionString,
                AppGlobalConfig.UsePSQL() ? DataAccessManager.DBTypes.Postgresql : DataAccessManager.DBTypes.SQLite,
                DataManager.Instance.UseOrg ? DataManager.Instance.CurrentOrg.Id : 0L);
        }
        
          protected XmlExportManager1 GetXmlExportManager1()
        {
            // Takes the same arguments as GetXmlExportManager, so the two exporters differ only in
            // the class that performs the export.
            return new XmlExportManager1(DataBaseManager.ConnectionString,
                AppGlobalConfig.UsePSQL() ? DataAccessManager.DBTypes.Postgresql : DataAccessManager.DBTypes.SQLite,
                DataManager.Instance.UseOrg ? DataManager.Instance.CurrentOrg.Id : 0L);
        }
        

        /// <summary>
        /// Экспорт по драйверу в Xml.
        /// </summary>
        public void ExportByUserToXML()
        {
            // Every export here targets ReportCfgForm.ConfigTarget.XMLExport (the settings form, then the file).
            GetXmlExportManager().ExportByUser(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }
        
           public void ExportByUserToXML1()
        {
            GetXmlExportManager1().ExportByUser(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }

        /// <summary>
        /// Экспорт по машинам в Xml.
        /// </summary>
        public void ExportByCarToXML()
        {
            GetXmlExportManager().ExportByCar(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }
        
          public void ExportByCarToXML1()
        {
            GetXmlExportManager1().ExportByCar(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }

        /// <summary>
        /// Экспорт по предприятиям в Xml.
        /// </summary>
        public void ExportByOrganizationToXML()
        {
            // The FendevikDB context stays open for the whole ExportByOrg call and is disposed
            // when the using block ends, even if the export throws.
            using (var ctx = new FendevikDB())
            {
                var xmlExport = GetXmlExportManager();
                var xmlExportAddon = new XMLExportAddon(ctx);
                xmlExport.ExportByOrg(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);                
            }
        }

        /// <summary>
        /// Экспорт по операциям в Xml.
        /// </summary>
        public void ExportByAccountTransactionToXml()
        {
            GetXmlExportManager().ExportByAccountTransaction(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }

        internal void ExportByOrgSumXml()
        {
            GetXmlExportManager().ExportByOrgSumXml(ReportCfgForm.ConfigTarget.XMLExport, 0, 0);
        }
    }
}
