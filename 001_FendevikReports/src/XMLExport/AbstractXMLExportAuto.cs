using System;
using System.Collections.Generic;
namespace Fendevik.Reports.XMLExport
{
    /// <summary>
    /// Every export method has a do-nothing default: long methods return 0 and bool methods return
    /// false. Subclasses override only the exports they support.
    /// </summary>
    public abstract class AbstractXMLExportAuto
    {
        /// <summary>
        /// Not set by this class; subclasses or callers must assign it.
        /// </summary>
        public ConfigInfo configInfo;


        /// <summary>
        /// Экспорт заправок в файл.
        /// </summary>
        /// <param name="idConfig">ID конфигурации для экспорта</param>
        /// <param name="StartDate">Дата начала заправок в файле</param>
        /// <param name="EndDate">Дата конца заправок в файле</param>
        /// <param name="file">Полный путь до файла для экспорта</param>
        /// <returns>Последняя экспортированная заправка</returns>
        public virtual long AutoExportByCar(long idConfig,
            long StartDate, long EndDate, string file)
        {
            // 0 means no filling was exported.
            return 0;
        }

        /// <summary>
        /// Экспорт заправок в файл.
        /// </summary>
        /// <param name="idConfig">ID конфигурации для экспорта</param>
        /// <param name="StartDate">Дата начала заправок в файле</param>
        /// <param name="EndDate">Дата конца заправок в файле</param>
        /// <param name="file">Полный путь до файла для экспорта</param>
        /// <param name="fps">Модели заправок</param>
        /// <param name="PreviousStartDate">Дата начала заправок предыдущего периода</param>
        /// <param name="PreviousEndDate">Дата конца заправок предыдущего периода</param>
        /// <returns>Последняя экспортированная заправка</returns>
        public virtual long AutoExportByUser(long idConfig,
            long StartDate, long EndDate, string file,
            out List<DataModel.FillingPrice> fps, List<DataModel.FillingPrice> Previousfps, long PreviousStartDate, long PreviousEndDate)
        {
            // The out parameter must be assigned. The default is an empty list, not null.
            fps = new List<DataModel.FillingPrice>();
            return 0;
        }

        /// <summary>
        /// Экспорт заправок в файл.
        /// </summary>
        /// <param name="idConfig">ID конфигурации для экспорта</param>
        /// <param name="StartDate">Дата начала заправок в файле</param>
        /// <param name="EndDate">Дата конца заправок в файле</param>
        /// <param name="file">Полный путь до файла для экспорта</param>
        /// <returns>Последняя экспортированная заправка</returns>
        public virtual long AutoExportByOrg(long idConfig,
            long StartDate, long EndDate, string file)
        {
            return 0;
        }

        /// <summary>
        /// Unlike the methods above, this one and the next take DateTime bounds, not ticks.
        /// </summary>
        public virtual bool AutoExportByOrgSum(long idConfig,
            DateTime StartDate, DateTime EndDate, string file)
        {
            return false;
        }

        public virtual bool AutoExportByAccountTransaction(long idConfig,
            DateTime StartDate, DateTime EndDate, string file)
        {
            return false;
        }


        /// <summary>
        /// Keyed by IdEndPouring instead of a date range.
        /// </summary>
        public virtual long AutoExportByFuelSupply(long idConfig,
            long IdEndPouring, string filepath)
        {
            return 0;
        }



        /// <summary>
        /// Экспорт заправок в файл.
        /// </summary>
        /// <param name="cfg">Параметры конфигурации</param>
        /// <param name="file">Полный путь до файла для экспорта</param>
        public virtual bool ExportByCar(ReportCfg cfg,
            string file)
        {
            // false means nothing was exported.
            return false;
        }


        public virtual bool ExportByUser(ReportCfg cfg,
            string file)
        {
            return false;
        }
    }
}
