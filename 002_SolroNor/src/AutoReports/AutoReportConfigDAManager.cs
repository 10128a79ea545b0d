/*
 * Wraps reads and writes of the ConfigAutoReports table so callers deal only with
 * FendevikDbConfigAutoReport rows. Rows are grouped by a fixed TypeReports value from 1 to 6. For
 * each value there is a plain getter that returns every row of that type, and a
 * GetConfigAutoReport... method that can narrow the rows to one IdOrgConfig, sorts them by
 * NameConfig and puts a localized placeholder row first. Two single-row lookups turn a name and
 * type into an Id, or an Id into a name. Rows are written through AddNewConfig, UpdateConfigParams
 * and DeletedConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using SolroNor.Data;
using Fendevik.Reports.DataModel;
using SolroNor.Source.Data;
using BLToolkit.Data.Linq;
using NLog;

namespace SolroNor.AutoReports;

/// <summary>
/// Reads and writes auto-report settings rows. Every method opens its own FendevikDB connection and
/// disposes it before returning, so no connection is shared between calls.
/// </summary>
public class AutoReportConfigDAManager
{
    private ConfigConfiguration config = new ConfigConfiguration();

    /// <summary>
    /// Localized strings such as "AddConfigReport" come from the "SolroNor.Dialogs" resources in this
    /// assembly, chosen by the current UI culture.
    /// </summary>
    public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(AutoReportConfigDAManager).Assembly);

    /// <summary>
    /// One static logger shared by every instance; only the GetConfigAutoReport... methods write to
    /// it, when their query fails.
    /// </summary>
    private static Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Convert.ToInt32 raises an OverflowException if the returned identity does not fit in an int,
    /// and NewConfig.Id is then left unchanged even though the insert has already run.
    /// </summary>
    public void AddNewConfig(ConfigConfiguration NewConfig)
    {
        using FendevikDB fendevikDB = new FendevikDB();
        // The identity InsertWithIdentity returns is written back into NewConfig.Id, so after the call the
        // caller's object carries its new key.
        int val = Convert.ToInt32(fendevikDB.InsertWithIdentity(NewConfig));
        NewConfig.Id = val;
    }

    /// <summary>
    /// Inside this method the name config refers to the parameter, not the instance field of the
    /// same name, so the row passed in is the one sent to Update.
    /// </summary>
    public void UpdateConfigParams(FendevikDbConfigAutoReport config)
    {
        using FendevikDB fendevikDB = new FendevikDB();
        fendevikDB.Update(config);
    }

    /// <summary>
    /// Returns every row with TypeReports 1, unsorted and unfiltered by organisation and without a
    /// placeholder row; GetConfigAutoReportUser is the sorted variant of the same set.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetAllConfigUser()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 1L).ToList();
    }

    /// <summary>
    /// The same unfiltered pattern for TypeReports 2. The getters below use 3, 4, 5 and 6 in turn,
    /// each matching the GetConfigAutoReport... method that filters on the same value.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigCars()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 2L).ToList();
    }

    public List<FendevikDbConfigAutoReport> GetConfigOrg()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 3L).ToList();
    }

    public List<FendevikDbConfigAutoReport> GetConfigSumOrg()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 4L).ToList();
    }

    public List<FendevikDbConfigAutoReport> GetConfigTransaction()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 5L).ToList();
    }

    public List<FendevikDbConfigAutoReport> GetConfigFuelSupply()
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 6L).ToList();
    }

    /// <summary>
    /// Despite the name, this matches on Id alone and does not check TypeReports. First() throws
    /// when no row has that Id, so an unknown Id does not return null.
    /// </summary>
    public FendevikDbConfigAutoReport GetConfigUser(long Id)
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.Id == Id).First();
    }

    /// <summary>
    /// Any exception from opening the connection or from Delete is caught and not rethrown, so the
    /// method returns normally whether or not a row was removed.
    /// </summary>
    public void DeletedConfig(FendevikDbConfigAutoReport configAutoReport)
    {
        try
        {
            using FendevikDB fendevikDB = new FendevikDB();
            fendevikDB.Delete(configAutoReport);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Builds the placeholder list without touching the database. It holds one row with Id 0 and
    /// the localized "AddConfigReport" name, the same row that the GetConfigAutoReport... methods
    /// put at the front of their results.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetDefaultItem()
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
        {
            Id = 0L,
            NameConfig = _loc.GetString("AddConfigReport")
        };
        list.Insert(0, item);
        return list;
    }

    /// <summary>
    /// Returns the TypeReports 1 rows sorted by NameConfig, led by the placeholder row. An IdOrg of
    /// 0 means no organisation filter; any other value keeps only rows whose IdOrgConfig equals it.
    /// If anything in the try block throws, the error is logged and null is returned instead of a
    /// list, so callers must check for null.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportUser(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                // Both branches sort by NameConfig. For example, rows named B, A and C come back
                // as A, B, C before the placeholder is added.
                list = ((IdOrg == 0) ? (from c in fendevikDB.ConfigAutoReports
                    where c.TypeReports == 1L
                    orderby c.NameConfig
                    select c).ToList() : fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 1L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).ToList());
            }
            // The placeholder is built after the connection is disposed, because it is a new
            // object and never a database row; its Id of 0 sets it apart from stored rows.
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            // Inserting at index 0 keeps the placeholder ahead of the sorted rows, so a successful
            // result holds at least one item even when no rows match. Continuing the example, the
            // result is placeholder, A, B, C.
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            // The log text is a fixed prefix with the exception message appended directly after
            // it; the stack trace is not logged.
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Follows the same pattern as GetConfigAutoReportUser for TypeReports 2: IdOrg 0 returns rows
    /// from all organisations, any other value returns one organisation's rows, sorted by
    /// NameConfig, with the placeholder first. It returns null after logging if anything fails.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportCars(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                // Only IdOrg 0 skips the organisation filter. A negative value is still compared
                // against IdOrgConfig and usually matches nothing, which leaves only the
                // placeholder.
                if (IdOrg != 0)
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 2L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 2L && c.IdOrgConfig == IdOrg
                        orderby c.NameConfig
                        select c).ToList();
                }
                else
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 2L).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 2L
                        orderby c.NameConfig
                        select c).ToList();
                }
            }
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Same filter, sort and placeholder steps, for TypeReports 3.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportOrgs(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                if (IdOrg != 0)
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 3L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 3L && c.IdOrgConfig == IdOrg
                        orderby c.NameConfig
                        select c).ToList();
                }
                else
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 3L).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 3L
                        orderby c.NameConfig
                        select c).ToList();
                }
            }
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Same filter, sort and placeholder steps, for TypeReports 4.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportSumOrgs(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                if (IdOrg != 0)
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 4L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 4L && c.IdOrgConfig == IdOrg
                        orderby c.NameConfig
                        select c).ToList();
                }
                else
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 4L).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 4L
                        orderby c.NameConfig
                        select c).ToList();
                }
            }
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Same filter, sort and placeholder steps, for TypeReports 5.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportTransactions(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                if (IdOrg != 0)
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 5L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 5L && c.IdOrgConfig == IdOrg
                        orderby c.NameConfig
                        select c).ToList();
                }
                else
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 5L).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 5L
                        orderby c.NameConfig
                        select c).ToList();
                }
            }
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Same filter, sort and placeholder steps, for TypeReports 6, the last group.
    /// </summary>
    public List<FendevikDbConfigAutoReport> GetConfigAutoReportFuelSupply(long IdOrg)
    {
        List<FendevikDbConfigAutoReport> list = new List<FendevikDbConfigAutoReport>();
        try
        {
            using (FendevikDB fendevikDB = new FendevikDB())
            {
                if (IdOrg != 0)
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 6L && c.IdOrgConfig == IdOrg).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 6L && c.IdOrgConfig == IdOrg
                        orderby c.NameConfig
                        select c).ToList();
                }
                else
                {
                    fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => c.TypeReports == 6L).OrderBy((FendevikDbConfigAutoReport c) => c.NameConfig).Count();
                    list = (from c in fendevikDB.ConfigAutoReports
                        where c.TypeReports == 6L
                        orderby c.NameConfig
                        select c).ToList();
                }
            }
            FendevikDbConfigAutoReport item = new FendevikDbConfigAutoReport
            {
                Id = 0L,
                NameConfig = _loc.GetString("AddConfigReport")
            };
            list.Insert(0, item);
            return list;
        }
        catch (Exception ex)
        {
            _logger.Error("Неверная таблица auto_report_config" + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Looks up the Id of the row whose NameConfig equals Name and whose TypeReports equals Type1,
    /// so the same name may appear under different types. First() throws when nothing matches. When
    /// several rows share a name and type, no order is set, so which Id comes back is not fixed.
    /// </summary>
    public long SelectConfig(string Name, long Type1)
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => Name == c.NameConfig && c.TypeReports == Type1).First().Id;
    }

    /// <summary>
    /// Returns the NameConfig of the row with this Id, the reverse of SelectConfig. First() throws
    /// when the Id is unknown, including the placeholder Id 0 unless a stored row has that key.
    /// </summary>
    public string SelectConfigText(long id)
    {
        using FendevikDB fendevikDB = new FendevikDB();
        return fendevikDB.ConfigAutoReports.Where((FendevikDbConfigAutoReport c) => id == c.Id).Select((FendevikDbConfigAutoReport c) => c.NameConfig).First();
    }
}
