/*
 * Maps the application's database tables to C# classes through BLToolkit and gives one connection
 * object that reaches all of them. FendevikDB derives from DbManager. Each property returns a LINQ
 * Table<T> for one entity class. The classes below it declare their table and column names with
 * TableName and MapField attributes. One of the static RegisterDataProvider methods must run
 * before a FendevikDB opens a connection through that provider. Row classes keep dates and flags
 * as long columns, and MapIgnore members such as Description and HasData exist only in memory.
 */
using System;
using System.ComponentModel;
using BLToolkit.Data;
using BLToolkit.Data.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using SolroNor.Source.Data;
using Fendevik.Reports.FendevikDB;

using SolroNor.Source;
using BLToolkit.Data.DataProvider;
using Microsoft.Win32;

namespace SolroNor.Data
{
    /// <summary>
    /// Данный класс работает с объектом работы с базой данных
    /// </summary>
    public class FendevikDB : DbManager
    {
        /// <summary>
        /// Takes BLToolkit's default configuration through the parameterless base constructor, so
        /// the provider that configuration names must already be registered by one of the static
        /// methods below.
        /// </summary>
        public FendevikDB() : base()
        {
        }

        /// <summary>
        /// Registers the SQLite provider with the BLToolkit DbManager so a connection configured
        /// for SQLite can be opened. It has to be called before the first FendevikDB is created
        /// against that provider.
        /// </summary>
        public static void RegisterDataProviderSQLite()
        {
            AddDataProvider(new SQLiteDataProvider());
        }

        /// <summary>
        /// Registers the Npgsql-based PostgreSQL provider with BLToolkit. Like the SQLite
        /// registration, it must run before any FendevikDB connects to PostgreSQL.
        /// </summary>
        public static void RegisterDataProviderPostgreSQL()
        {
            AddDataProvider(new PostgreSQLDataProvider());
        }

        #region Инициализация таблиц

        /// <summary>
        /// Every property in this region is a thin wrapper over GetTable&lt;T&gt;. Queries built on
        /// it run on this manager's connection, so they must be enumerated before the FendevikDB is
        /// disposed.
        /// </summary>
        public Table<FendevikDbReportLevelMeters> ReportLevelMeters
        {
            get { return GetTable<FendevikDbReportLevelMeters>(); }
        }

        public Table<FendevikDbCommunication> Communication
        {
            get { return GetTable<FendevikDbCommunication>(); }
        }

        public Table<FendevikDbJournalMessage> JournalMessages
        {
            get { return GetTable<FendevikDbJournalMessage>(); }
        }

        public Table<DbVersions> Version
        {
            get { return GetTable<DbVersions>(); }
        }

        public Table<DbFuelsType> FuelsType
        {
            get { return GetTable<DbFuelsType>(); }
        }

        public Table<FendevikDbJournalMessage_v2> Journal_v2
        {
            get { return GetTable<FendevikDbJournalMessage_v2>(); }
        }

        public Table<DbController> Controllers
        {
            get { return GetTable<DbController>(); }
        }

        public Table<FendevikDbControllerInfo> ControllerInfo
        {
            get { return GetTable<FendevikDbControllerInfo>(); }
        }

        public Table<DbTRK_mechanical> TRK_mechanical
        {
            get { return GetTable<DbTRK_mechanical>(); }
        }

        public Table<FendevikDbSmartTRK> SmartTRK
        {
            get { return GetTable<FendevikDbSmartTRK>(); }
        }

        public Table<DbUsers> Users
        {
            get { return GetTable<DbUsers>(); }
        }

        public Table<DbControllerUsers> ControllerUsers
        {
            get { return GetTable<DbControllerUsers>(); }
        }

        public Table<DbControllerOrgs> ControllerOrgs
        {
            get { return GetTable<DbControllerOrgs>(); }
        }

        public Table<DbFendevikDbUsersLimit> UsersLimit
        {
            get { return GetTable<DbFendevikDbUsersLimit>(); }
        }

        public Table<DbFendevikDbUsersLimit2> UsersLimit2
        {
            get { return GetTable<DbFendevikDbUsersLimit2>(); }
        }

        public Table<FendevikDbCarsLimit> CarsLimit
        {
            get { return GetTable<FendevikDbCarsLimit>(); }
        }

        public Table<FendevikDbCarsLimit2> CarsLimit2
        {
            get { return GetTable<FendevikDbCarsLimit2>(); }
        }

        public Table<FendevikDbGroups> ControllerGroups
        {
            get { return GetTable<FendevikDbGroups>(); }
        }

        public Table<FendevikDbCars> Cars
        {
            get { return GetTable<FendevikDbCars>(); }
        }

        public Table<FendevikDbControllerCars> ControllerCars
        {
            get { return GetTable<FendevikDbControllerCars>(); }
        }

        public Table<DbFillings> Fillings
        {
            get { return GetTable<DbFillings>(); }
        }

        public Table<DbLevelMeters> LevelMeters
        {
            get { return GetTable<DbLevelMeters>(); }
        }

        public Table<DbLevelMetersData> LevelMetersData
        {
            get { return GetTable<DbLevelMetersData>(); }
        }

        public Table<FendevikDbModem> ModemConfig
        {
            get { return GetTable<FendevikDbModem>(); }
        }

        public Table<FendevikDbJournalReadParams> JournalParams
        {
            get { return GetTable<FendevikDbJournalReadParams>(); }
        }


        public Table<FendevikDbOrganizations> Organizations
        {
            get { return GetTable<FendevikDbOrganizations>(); }
        }

        public Table<FendevikDbAccountTransactions> AccountTransactions
        {
            get { return GetTable<FendevikDbAccountTransactions>(); }
        }

        public Table<FendevikDbFuelPrices> FuelPrices
        {
            get { return GetTable<FendevikDbFuelPrices>(); }
        }

        public Table<FendevikDbPrinter> ControllerPrinter
        {
            get { return GetTable<FendevikDbPrinter>(); }
        }

        public Table<FendevikDbGsmLogger> GsmLogger
        {
            get { return GetTable<FendevikDbGsmLogger>(); }
        }

        public Table<DbOilDepots> OilDepots
        {
            get { return GetTable<DbOilDepots>(); }
        }

        public Table<DbTanks> Tanks
        {
            get { return GetTable<DbTanks>(); }
        }

        public Table<DbTankSections> TankSections
        {
            get { return GetTable<DbTankSections>(); }
        }

        public Table<DbPourings> Pourings
        {
            get { return GetTable<DbPourings>(); }
        }

        public Table<DbPourings2> Pourings2
        {
            get { return GetTable<DbPourings2>(); }
        }


        public Table<FendevikDbLevelMeterParams> LevelMetersParams
        {
            get { return GetTable<FendevikDbLevelMeterParams>(); }
        }

        public Table<FendevikDbChangeParams> ChangeParams
        {
            get { return GetTable<FendevikDbChangeParams>(); }
        }

        public Table<FendevikDbPlanFillings> PlanFillings
        {
            get { return GetTable<FendevikDbPlanFillings>(); }
        }

        public Table<FendevikDbPlanTankFillings> PlanTankFillings
        {
            get { return GetTable<FendevikDbPlanTankFillings>(); }
        }

        public Table<FendevikDbLevelMeterTable> LmTable
        {
            get { return GetTable<FendevikDbLevelMeterTable>(); }
        }

        public Table<FendevikDbGroupTanks> TankGroups
        {
            get { return GetTable<FendevikDbGroupTanks>(); }
        }

        public Table<ControllerDates> ControllerDates
        {
            get { return GetTable<ControllerDates>(); }
        }

        public Table<FendevikDbTrkSummator> Summators
        {
            get { return GetTable<FendevikDbTrkSummator>(); }
        }

        public Table<FendevikDbPlanGroupTanksFillings> PlanGroupTanksFillings
        {
            get { return GetTable<FendevikDbPlanGroupTanksFillings>(); }
        }

        public Table<ControllerCardReader> CardReaderParam
        {
            get { return GetTable<ControllerCardReader>(); }
        }

        public Table<FendevikDbControllerEvent> EventController
        {
            get { return GetTable<FendevikDbControllerEvent>(); }
        }

        public Table<FendevikDbLinkType> LinkConfigs
        {
            get { return GetTable<FendevikDbLinkType>(); }
        }

        public Table<FendevikDbConfigAutoReport> ConfigAutoReports
        {
            get { return GetTable<FendevikDbConfigAutoReport>(); }
        }

        public Table<FendevikDBFuelDispensingSync> FuelDispensingSync
        {
            get { return GetTable<FendevikDBFuelDispensingSync>(); }
        }

        public Table<FendevikDbLogActionUser> LogActionUser
        {
            get { return GetTable<FendevikDbLogActionUser>(); }
        }

        public Table<FendevikDbJournalConnect> LogConnects
        {
            get { return GetTable<FendevikDbJournalConnect>(); }
        }

        public Table<ComputerSoftwareVersionRun> MonitoringRunSoftware
        {
            get { return GetTable<ComputerSoftwareVersionRun>(); }
        }

        #endregion
    }

    /// <summary>
    /// Журнал записей из контроллеров
    /// </summary>    

    [TableName("journal_v2")]
    public class FendevikDbJournalMessage_v2
    {
        /// <summary>
        /// Each row stores one controller journal record: who sent it, the message number, an error
        /// code, a time value and the raw payload.
        /// </summary>
        public FendevikDbJournalMessage_v2()
        {
        }

        /// <summary>
        /// NonUpdatable makes BLToolkit leave this column out of insert and update statements, so
        /// the database assigns the id. PrimaryKey makes it the key that identifies the row on
        /// update and delete.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("idController"), NotNull]
        public long IdController { get; set; }

        [MapField("idMessage"), NotNull]
        public long IdMessage { get; set; }

        /// <summary>
        /// The property name keeps the lowercase spelling of its column. Code that reads it must
        /// use codeError exactly.
        /// </summary>
        [MapField("codeError"), NotNull]
        public long codeError { get; set; }

        /// <summary>
        /// The time is kept as a plain long in the timeInSecond column, not as DateTime. Any
        /// conversion happens outside this class.
        /// </summary>
        [MapField("timeInSecond"), NotNull]
        public long TimeDateMessage { get; set; }

        /// <summary>
        /// The payload is an opaque byte array with a NotNull mapping, so inserting a record with a
        /// null DataMessage will be rejected at the column.
        /// </summary>
        [MapField("array_data"), NotNull]
        public byte[] DataMessage { get; set; }
    }
        
    /// <summary>
    ///  Представляет класс для хранения настроек линии связи 
    /// </summary>
    [TableName("link_type")]
    public class FendevikDbLinkType
    {
        /// <summary>
        /// MemberwiseClone gives a shallow copy. Every field of this class is a long or an
        /// immutable string, so editing the clone's properties never changes the original. Callers
        /// get an object and must cast it back.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Shared resource lookup for the link-type labels. If a key such as "COMPort" or "Server"
        /// is missing from SolroNor.Dialogs, GetString returns null and the description loses its
        /// prefix.
        /// </summary>
        public static System.Resources.ResourceManager _loc = new System.Resources.ResourceManager("SolroNor.Dialogs", typeof(FendevikDbLinkType).Assembly);

        /// <summary>
        /// The defaults describe a serial link: LinkType 0 is the value GetLinkTypeDescr reports as
        /// a COM port. The server fields are still filled, so switching the type to 1 later leaves
        /// usable values in place.
        /// </summary>
        public FendevikDbLinkType()
        {
            LinkType = 0;
            Name = string.Empty;
            ComPortName = "COM1";
            ComPortSpeed = 9600;
            ServerName = "server.example";
            ServerPort = 2030;
            ServerUserName = "1";
            ServerUserPasswd = "1";
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// The value is checked numerically: 0 means COM port, 1 means server, and any other number
        /// falls through to the program-wide label in both GetLinkTypeDescr and Description.
        /// </summary>
        [MapField("type"), NotNull, LocDisplayName("LinkThrough")]
        public long LinkType { get; set; }

        [MapField("name"), NotNull, LocDisplayName("NameT")]
        public string Name { get; set; }

        [MapField("comport_name"), LocDisplayName("ComPortName")]
        public string ComPortName { get; set; }

        [MapField("comport_speed"), LocDisplayName("ComPortSpeed")]
        public long ComPortSpeed { get; set; }

        [MapField("server_addr"), LocDisplayName("ServerAddr")]
        public string ServerName { get; set; }

        [MapField("server_port"), LocDisplayName("ServerPort")]
        public long ServerPort { get; set; }

        [MapField("server_user_name"), LocDisplayName("ServerUserName")]
        public string ServerUserName { get; set; }

        [MapField("server_user_passwd"), LocDisplayName("ServerUserPasswd")]
        public string ServerUserPasswd { get; set; }

        /// <summary>
        /// Returns only a localized label, chosen by LinkType: 0 gives the "COMPort" string, 1
        /// gives "Server", and every other value, negatives included, gives "ProgramWideParams".
        /// </summary>
        public string GetLinkTypeDescr()
        {
            if (LinkType == 0)
            {
                return _loc.GetString("COMPort");
            }
            else if (LinkType == 1)
            {
                return _loc.GetString("Server");
            }
            return _loc.GetString("ProgramWideParams");
        }

        /// <summary>
        /// MapIgnore keeps this computed text out of the table mapping. BLToolkit neither reads nor
        /// writes it.
        /// </summary>
        [MapIgnore]
        public string Description
        {
            get
            {
                // A user-given name takes precedence over the connection details. For example,
                // Name "Line A" with Id 5 gives "Line A [Id:5]". A null Name also passes this
                // test, and string.Format prints null as empty, which yields " [Id:5]".
                if (Name != string.Empty)
                    return string.Format("{0} [Id:{1}]", Name, Id);

                // When the name is empty, s stays empty for a LinkType other than 0 or 1. LinkType
                // 2 with Id 3 therefore produces the label, two spaces and "[Id:3]".
                string s = string.Empty;

                if (LinkType == 0)
                {
                    s = ComPortName;
                }
                else if (LinkType == 1)
                {
                    // For LinkType 1, ServerName "host" and ServerPort 2030 with Id 7, the result
                    // is the Server label followed by "host:2030 [Id:7]". A null ServerName
                    // concatenates as empty and leaves ":2030".
                    s = ServerName + ":" + ServerPort.ToString();
                }

                return string.Format("{0} {1} [Id:{2}]", GetLinkTypeDescr(), s, Id);
            }
        }

    }
    /// <summary>
    /// дополнительное описание резервуарных парков
    /// </summary>
    [TableName("group_tanks")]
    public class FendevikDbGroupTanks
    {
        /// <summary>
        /// Name is set to an empty string so that a freshly built row satisfies the NotNull mapping
        /// of the name column without further setup.
        /// </summary>
        public FendevikDbGroupTanks()
        {
            Name = string.Empty;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("name"), NotNull, LocDisplayName("NameT")]
        public string Name { get; set; }
    }

    /// <summary>
    /// добавление групп для контроллеров 
    /// </summary>
    [TableName("group_controllers")]
    public class FendevikDbGroups
    {
        /// <summary>
        /// Like the tank groups class, this starts with an empty Name so that an unedited new group
        /// can be inserted into the NotNull name column.
        /// </summary>
        public FendevikDbGroups()
        {
            Name = string.Empty;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("name"), NotNull, LocDisplayName("NameT")]
        public string Name { get; set; }
    }
    /// <summary>
    /// Обработка событий связанных с нажатием кнопок
    /// на контроллере и с открытием люка
    /// </summary>                                      
    [TableName("event_data")]
    public class FendevikDbControllerEvent
    {
          /// <summary>
          /// These are long constants, so they compare directly with the long columns of this class
          /// without casts. They are separate from the Events enum below and are not tied to it by
          /// the compiler.
          /// </summary>
          public const long HATCH_CLOSE = 0;
          public const long HATCH_OPEN = 1;
          public const long START = 2;

          /// <summary>
          /// События контроллера из журнала (сообщения 1/56, 1/55, 1/0): люк закрыт, люк открыт, запуск (HATCH_CLOSE, HATCH_OPEN, START)
          /// </summary>
          public enum Events
          {
              Start = 0,
              Shutdown = 1,
              Еmployment = 2,
          }

        public FendevikDbControllerEvent()
        {

        }
        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        /// <summary>
        /// The column name here uses snake case (id_controller), while journal_v2 uses camel case.
        /// Each MapField string has to match its own table exactly.
        /// </summary>
        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// The event time is a raw long, like the other time columns in this file. The unit and the
        /// epoch are decided by the code that fills it.
        /// </summary>
        [MapField("event_date_time"), NotNull]
        public long EventDate { get; set; }

        [MapField("event_type"), NotNull]
        public long EventType { get; set; }

        [MapField("event_in"), NotNull]
        public long EventIn { get; set; }
    }
    ///<summary>
    /// Журнал ошибок GSM-модема
    /// </summary>
    [TableName("gsm_modem_logger")]
    public class FendevikDbGsmLogger
    {
        public FendevikDbGsmLogger()
        {
        }

        /// <summary>
        /// Every counter and code below is a NotNull long. A new instance therefore inserts zeros
        /// for any field the caller did not set.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("id_message"), NotNull]
        public long IdMessage { get; set; }

        [MapField("date_time"), NotNull]
        public long DateMessage { get; set; }

        /// <summary>
        /// TypeMajor and TypeMinor are stored as two separate numbers, not a combined code. A query
        /// that filters on a message kind must match both columns.
        /// </summary>
        [MapField("type_major"), NotNull]
        public long TypeMajor { get; set; }

        [MapField("type_minor"), NotNull]
        public long TypeMinor { get; set; }

        [MapField("error"), NotNull]
        public long Error { get; set; }

        [MapField("cme_error"), NotNull]
        public long CmeError { get; set; }

        [MapField("modem_error"), NotNull]
        public long ModemError { get; set; }

        [MapField("state_error"), NotNull]
        public long StateError { get; set; }

        [MapField("count_error"), NotNull]
        public long CountError { get; set; }
     
        /// <summary>
        /// The generic Param1 to Param3 slots have no meaning fixed in this class. Their
        /// interpretation belongs to the code that writes the rows.
        /// </summary>
        [MapField("param1"), NotNull]
        public long Param1 { get; set; }

        [MapField("param2"), NotNull]
        public long Param2 { get; set; }

        [MapField("param3"), NotNull]
        public long Param3 { get; set; }
    }

    /// <summary>
    /// Храним адреса и иные данные нужные для работы с журналом
    /// </summary>
    [TableName("journal_read_params")]
    public class FendevikDbJournalReadParams
    {

        /// <summary>
        /// Roll names the two values of the roll column. RollJournal is a long, so comparisons need
        /// a cast, such as RollJournal == (long)Roll.HasRoll.
        /// </summary>
        public enum Roll
        {
            NotHasRoll = 0,
            HasRoll = 1,
        }

        /// <summary>
        /// IndexLastMessage starts at -1 rather than 0, so a fresh record can be told apart from
        /// one whose last stored message had index 0. RollJournal 0 equals Roll.NotHasRoll.
        /// </summary>
        public FendevikDbJournalReadParams()
        {
            IdController = 0;
            DateLastRead = 0;
            MaxMessage = 0;
            IndexLastMessage = -1;
            RollJournal = 0;

            // HasData is MapIgnore. It is never loaded from or saved to the table, so it starts
            // false on every instance, including rows materialised from a query. Only code running
            // in the same process can set it.
            HasData = false;
        }

        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        /// <summary>
        /// Дата последнего считывания
        /// </summary>
        [MapField("date"), NotNull]
        public long DateLastRead { get; set; }

        /// <summary>
        /// MaxMessage defaults to 0, like the other numeric fields. Any limit it represents applies
        /// only after a caller sets it.
        /// </summary>
        [MapField("max_messages"), NotNull]
        public long MaxMessage { get; set; }

        /// <summary>
        /// Индекс последнего сообщения, чтобы знать какое сообщение нужно читать
        /// </summary>
        [MapField("index_last_message"), NotNull]
        public long IndexLastMessage { get; set; }

        [MapField("roll"), NotNull]
        public long RollJournal { get; set; }

        /// <summary>
        /// Истина, если по этим параметрам прочитан один или больше журнала
        /// </summary>
        [MapIgnore]
        public bool HasData { get; set; }
    }

    /// <summary>
    /// Параметры для уровнемеров и датчиков температуры
    /// </summary>
    [TableName("level_meters_params")]
    public class FendevikDbLevelMeterParams
    {
        /// <summary>
        /// This class declares no explicit constructor body apart from the one at its end. Every
        /// mapped long other than DelayAfterFilling starts at 0.
        /// </summary>
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_level_meter"), NotNull]
        public long IdLevelMeter { get; set; }

        [MapField("delay_after_filling"), NotNull]
        public long DelayAfterFilling { get; set; }

        [MapField("auto_write"), NotNull]
        public long AutoWrite { get; set; }

        [MapField("volume_down"), NotNull]
        public long VolumeDown { get; set; }

        [MapField("level_down"), NotNull]
        public long LevelDown { get; set; }

        [MapField("destiny_change"), NotNull]
        public long DestinyChange { get; set; }

        [MapField("temperature_change"), NotNull]
        public long TemperatureChange { get; set; }

        /// <summary>
        /// The column string must match the schema exactly as written. Renaming the property is
        /// harmless, but editing the MapField text breaks the mapping.
        /// </summary>
        [MapField("wate_level_change"), NotNull]
        public long WaterLevelChange { get; set; }


        [MapField("param1"), NotNull]
        public long Param1 { get; set; }

        [MapField("param2"), NotNull]
        public long Param2 { get; set; }

        [MapField("param3"), NotNull]
        public long Param3 { get; set; }

        /// <summary>
        /// The trailing underscore is only in the property name. The column is still param4,
        /// because MapField overrides the name BLToolkit would derive from the property.
        /// </summary>
        [MapField("param4"), NotNull]
        public long Param4_ { get; set; }

        /// <summary>
        /// Param5 is an int while its neighbours are long. A value beyond int.MaxValue in the
        /// param5 column cannot be held by this property.
        /// </summary>
        [MapField("param5"), NotNull]
        public int Param5 { get; set; }

        [MapField("param6"), NotNull]
        public long Param6 { get; set; }

        /// <summary>
        /// Only DelayAfterFilling gets a non-zero default, 5. Its unit is defined by whoever
        /// consumes it.
        /// </summary>
        public FendevikDbLevelMeterParams()
        {
            DelayAfterFilling = 5;
        }
    }
    /// <summary>
    /// Содержит данные об уровнемере и датчике температуры
    /// </summary>
    [TableName("level_meters")]
    public class DbLevelMeters
    {

        /// <summary>
        /// A new instance starts with IsDeleted at 1 and Address at 1, unlike the other counters,
        /// which start at 0. CalibrChartSize is not set here and stays 0. Code that creates a
        /// record must set IsDeleted itself if it should not carry 1.
        /// </summary>
        public DbLevelMeters()
        {
            IndexOnController = 0;
            IsDeleted = 1L;
            DateDelete = 0;
            Type = 0;
            Address = 1;
            PollingPeriod = 0;
        }

        [MapField("id"), PrimaryKey, NonUpdatable]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IdController { get; set; }

        [MapField("number_on_controller"), NotNull]
        public long IndexOnController { get; set; }

        /// <summary>
        /// Deletion is recorded as a numeric flag plus a DateDelete value, not by removing the row.
        /// Queries over this table have to filter on these columns themselves.
        /// </summary>
        [MapField("deleted"), NotNull]
        public long IsDeleted { get; set; }

        [MapField("date_delete"), NotNull]
        public long DateDelete { get; set; }

        [MapField("type"), NotNull]
        public long Type { get; set; }

        [MapField("address"), NotNull]
        public long Address { get; set; }

        [MapField("polling_period"), NotNull]
        public long PollingPeriod { get; set; }

        /// <summary>
        /// The property name differs from its column, chart_point_max_count. Search for the
        /// MapField string, not the property name, when tracing SQL that touches this column.
        /// </summary>
        [MapField("chart_point_max_count"), NotNull]
        public long CalibrChartSize { get; set; }
    }
}
