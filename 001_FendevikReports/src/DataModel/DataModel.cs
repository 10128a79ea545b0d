/*
 * Maps database tables and views in the "public" schema to classes for Entity Framework 6 and
 * exposes them through one DbContext, ReportContext. Each class names its table or view with
 * Table. Columns are named either through Column attributes or, where a property has none, by the
 * property name itself. Key marks the primary key, and NotMapped marks properties that exist only
 * in memory. Several of these are read-only getters that turn stored numbers into display strings
 * or totals. Dates and flags are mostly stored as long values rather than DateTime or bool, so
 * readers compare and convert numbers themselves.
 */
using System;
using System.Data.Entity.Validation;
using System.Data.Entity;

namespace Fendevik.Reports.DataModel
{
    /// <summary>
    /// Rows of the sections table. Several property names differ from their column names, so LINQ
    /// queries use the property names while the SQL that EF generates uses the quoted column names.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("sections", Schema = "public")]
    public class Section
    {
        /// <summary>
        /// Explicit parameterless constructor; EF creates each Section through it when it
        /// materializes a query result.
        /// </summary>
        public Section() 
        {

        }

        /// <summary>
        /// Key together with Column("id") makes the id column the primary key, which EF uses to
        /// track and update rows.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_tank")]
        public long IdTank { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_fuels_type")]
        public long IdFuelType { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_level_meter")]
        public long IdLevelMeter { get; set; }
        /// <summary>
        /// The height column is read into Height2; code that filters on height must use this
        /// property name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("height")]
        public double Height2 { get; set; }
        /// <summary>
        /// From here on the columns come in groups that share a prefix: a low and an up double
        /// plus, for most groups, a bool column ending in _use. This class keeps the three values
        /// side by side and does not relate or check them against each other.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("level_height_low")]
        public double LevelHeightLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("level_height_up")]
        public double LevelHeightUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("volume_low")]
        public double VolumeLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("volume_up")]
        public double VolumeUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("volume")]
        public double Volume { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_calibration")]
        public long IdTableCalibration { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("description")]
        public string Description { get; set; }   
        [System.ComponentModel.DataAnnotations.Schema.Column("note")]
        public string Note { get; set; }       
        [System.ComponentModel.DataAnnotations.Schema.Column("level_up")]
        public double LevelUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("level_low")]
        public double LevelLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("level_use")]
        public bool LevelUse { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("temperature_up")]
        public double TemperatureUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("temperature_low")]
        public double TemperatureLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("temperature_use")]
        public bool TemperatureUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("fill_up")]
        public double FillUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fill_low")]
        public double FillLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fill_use")]
        public bool FillUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("all_volume_up")]
        public double AllVolumeUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("all_volume_low")]
        public double AllVolumeLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("all_volume_use")]
        public bool AllVolumeUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("mass_up")]
        public double MassUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("mass_low")]
        public double MassLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("mass_use")]
        public bool MassUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("density_low")]
        public double DensityLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("density_up")]
        public double DensityUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("density_use")]
        public bool DensityUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_volume_low")]
        public double FuelVolumeLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_volume_up")]
        public double FuelVolumeUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_volume_use")]
        public bool FuelVolumeUse { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.Column("level_water_low")]
        public double LevelWaterLow { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("level_water_up")]
        public double LevelWaterUp { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("level_water_use")]
        public bool LevelWaterUse { get; set; }

        /// <summary>
        /// Deletion is held as numbers, not as a bool and a DateTime, so callers test IsDeleted
        /// against a number and convert DateDelete themselves.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long IsDeleted { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("date_delete")]
        public long DateDelete { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("control_level")]
        public long ControlLevel { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("peak_volume")]
        public double PeakVolume { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_balance")]
        public double FuelBalance { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("fuel_balance_controller")]
        public double FuelBalanceController { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("date_read_controller")]
        public long DateReadController { get; set; }
        /// <summary>
        /// These two volume columns are long, unlike the double volumes above, so they hold whole
        /// numbers only.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("volume_low_invoice")]
        public long VolumeLowInvoice { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("volume_delta")]
        public long VolumeDelta { get; set; }

        /// <summary>
        /// number_section is exposed as IndexOfSection; this class puts no range on its values.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("number_section")]
        public long IndexOfSection { get; set; }
    }

    /// <summary>
    /// One saved configuration row from auto_report_config.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("auto_report_config", Schema = "public")]
    public class ConfigConfiguration
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("report_type_config")]
        public long TypeReports { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("report_name_config")]
        public string NameConfig { get; set; }
        /// <summary>
        /// These id columns are read as plain strings; this class does not split or validate them,
        /// so any list format is up to the code that uses them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_controllers")]
        public string ControllersID { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_users")]
        public string UsersID { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_cars")]
        public string CarsID { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_orgs")]
        public string OrgsID { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_org_sum")]
        public string OrgSum { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_org_transaction")]
        public string OrgIDTransaction { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("name_filter_org")]
        public string NameOrgFilter { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("name_filter_group")]
        public string NameGroupFilter { get; set; }
        /// <summary>
        /// These two are int while most numeric columns in this file are long. Each property's CLR
        /// type has to match the store type of its column, or EF fails when it materializes the
        /// row.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_filter_sum")]
        public int IdFilterSum { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_org_config")]
        public int OrgConfigID { get; set; }
        /// <summary>
        /// The property keeps the column's own name, is_all, and is a long rather than a bool.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("is_all")]
        public long is_all { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_tanks")]
        public string TankID { get; set; }
    }

    /// <summary>
    /// Rows of the journal table. Every column is a long, including the date and all parameter
    /// slots.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("journal", Schema = "public")]
    public class Journal
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_controller")]
        public long IdController { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_message")]
        public long IdMessage { get; set; }
        /// <summary>
        /// The date is stored as a number. Because the property is itself named DateTime, code
        /// inside this class that needs the System type must qualify it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("date_time")]
        public long DateTime { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("major")]
        public long Major { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("minor")]
        public long Minor { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("iduser")]
        public long IdUser { get; set; }
        /// <summary>
        /// All eight parameter columns are long whatever width their names carry, so the property
        /// type does not limit their values to 32 or 16 bits.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("params_32_0")]
        public long Params32_0 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_32_1")]
        public long Params32_1 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_32_2")]
        public long Params32_2 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_16_0")]
        public long Params16_0 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_16_1")]
        public long Params16_1 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_16_2")]
        public long Params16_2 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_16_3")]
        public long Params16_3 { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("params_16_4")]
        public long Params16_4 { get; set; }
        /// <summary>
        /// The error code is another long with no mapping to text in this class.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("error")]
        public long Error { get; set; }
    }

    /// <summary>
    /// Заливы топливом
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("pourings", Schema = "public")]
    public class Pourings
    {
        /// <summary>
        /// Explicit parameterless constructor for EF materialization; base() here is object's
        /// constructor and adds nothing.
        /// </summary>
        public Pourings() :  base()
        {

        }

        /// <summary>
        /// Primary key of the pourings table. Like Journal, this class has a long DateTime
        /// property, and its invoice volume is held as text, unlike the other invoice figures, so
        /// it needs parsing before any arithmetic.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        /// <summary>
        /// Заправка на секцию
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_section")]
        public long IdSection { get; set; }
        /// <summary>
        /// Тип заправки 
        /// 0 - Заправка до заполнения
        /// 1 - Заправка полного объёма
        /// 2 - Заправка по литрам
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("operation_type")]
        public long OperationType { get; set; }
        /// <summary>
        /// Дата и время операции
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("date_time")]
        public long DateTime { get; set; }
        /// <summary>
        /// Пользователь
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_user")]
        public long IdUser { get; set; }
        /// <summary>
        /// 0 - Полевой контроллер 
        /// 1 - АС
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("operation_source")]
        public long OperationSource { get; set; }
        /// <summary>
        /// Откуда пришла команда
        /// 0 - Полевой контроллер 
        /// 1 - АС
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("operation_location")]
        public long OperationLocation { get; set; }
        /// <summary>
        /// Номер документа на действия с топливом
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_number")]
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// Дата и время документа
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_date_time")]
        public long InvoiceDataTime { get; set; }
        /// <summary>
        /// Объём топлива в документе
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_volume")]
        public string InvoiceVolume { get; set; }
        /// <summary>
        /// Плотность в документе
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_density")]
        public double InvoiceDensity { get; set; }
        /// <summary>
        /// Температура в документе
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_temperature")]
        public double InvoiceTemperature { get; set; }
        /// <summary>
        /// Масса в документе
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_mass")]
        public double InvoiceMass { get; set; }
        /// <summary>
        /// Дата и время начала заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("start_date_time")]
        public long StartDateTime { get; set; }
        /// <summary>
        /// Уровень в начале заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("start_level")]
        public double StartLevel { get; set; }
        /// <summary>
        /// Объём в начале заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("start_volume")]
        public double StartVolume { get; set; }
        /// <summary>
        /// Плотность в начале заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("start_density")]
        public double StartDensity { get; set; }
        /// <summary>
        /// Температура в начале заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("start_temperature")]
        public double StartTemperature { get; set; }
        /// <summary>
        /// Дата и время конца заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("end_date_time")]
        public long EndDateTime { get; set; }
        /// <summary>
        /// Уровень в конце заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("end_level")]
        public double EndLevel { get; set; }
        /// <summary>
        /// Объём в конце заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("end_volume")]
        public double EndVolume { get; set; }
        /// <summary>
        /// Плотность в конце заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("end_density")]
        public double EndDensity { get; set; }
        /// <summary>
        /// Температура в конце заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("end_temperature")]
        public double EndTemperature { get; set; }
        /// <summary>
        /// Литры по факту
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("fact_litre")]
        public double FactLitre { get; set; }
        /// <summary>
        /// Масса по факту
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("fact_kg")]
        public double FactKg { get; set; }
        /// <summary>
        /// Плотность по факту
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("fact_density")]
        public double FactDensity { get; set; }
        /// <summary>
        /// Дата и время корректировки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("date_time_corection")]
        public long DateTimeCorrection { get; set; }
        /// <summary>
        /// Цена топлива на момент заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("price")]
        public double Price { get; set; }
        /// <summary>
        /// Дельта по объёму заправки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_volume_delta")]
        public double InvoiceVolumeDelta { get; set; }
        /// <summary>
        /// Реально заправленый обьём
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("invoice_volume_real")]
        public double InvoiceVolumeReal { get; set; }
        /// <summary>
        /// Расстояние от начала рулетки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("metre_stick_start")]
        public double MetreStickStart { get; set; }
        /// <summary>
        /// Расстояние от конца рулетки
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("metre_stick_end")]
        public double MetreStickEnd { get; set; }
        /// <summary>
        /// Объём между рулетками
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("metre_stick_delta_volume")]
        public double MetreStickDeltaVolume { get; set; }

        /// <summary>
        /// Not a column of pourings: EF neither loads nor saves it, so it stays 0 on loaded rows
        /// unless code assigns it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public long IdOrganization { get; set; }

    }

    /// <summary>
    /// Данные о ёмкости
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("tanks", Schema = "public")]
    public class Tank
    {
        /// <summary>
        /// In-memory selection flag. It is not stored, so it is false on every freshly loaded Tank.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool Checked { get; set; }


        /// <summary>
        /// Идентификатор ёмкости
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        /// <summary>
        /// Описание ёмкости
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("description")]
        public string Description { get; set; }
        /// <summary>
        /// Удалена или нет ёмкость
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long IsDeleted { get; set; }
        /// <summary>
        /// Дата когда ёмкость сделана не активной
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("date_delete")]
        public long DateDelete { get; set; }
        /// <summary>
        /// Организация на которую выписана ёмкость
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("id_organization")]
        public long IdOrganization { get; set; }

        /// <summary>
        /// Derived, display-only column computed from IsDeleted; NotMapped keeps EF from looking
        /// for a deleted-string column.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string DeletedStr 
        {
            get 
            {
                // Only the value 0 gives "X". Any other value, for example 1, gives an empty
                // string.
                if (IsDeleted == 0)
                    return "X";
                else
                    return "";
            }
        }
    }

    /// <summary>
    /// The EF context for this model. Each DbSet property below becomes a queryable set for its
    /// entity type.
    /// </summary>
    public class ReportContext: DbContext
    {
        /// <summary>
        /// Passing true as contextOwnsConnection makes the context dispose conn when the context
        /// itself is disposed, so the caller must not reuse that connection afterwards.
        /// </summary>
        public ReportContext(System.Data.Common.DbConnection conn)
            : base(conn, true)
        {

        }

        /// <summary>
        /// EF assigns these public DbSet properties itself when the context is constructed, so they
        /// are not null even though nothing here sets them.
        /// </summary>
        public DbSet<Car> Cars { get; set; }
        public DbSet<Controller> Controllers { get; set; }
        public DbSet<ControllersGroup> ControllersGroups { get; set; }
        public DbSet<Fillings> Fillings { get; set; }
        public DbSet<FuelPrices> FuelPrices { get; set; }
        public DbSet<FuelsType> FuelsTypes { get; set; }
        public DbSet<LevelMeter> LevelMeters { get; set; }
        public DbSet<Organization> Organizations { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<FillingPrice> FillingPrices { get; set; }
        public DbSet<TransactionWithSpent> TransactionWithSpents { get; set; }
        public DbSet<TransactionWithBalance> TransactionWithBalances { get; set; }
        public DbSet<Transaction> Transactions { get; set; }
        public DbSet<fillings_day> Fillings_days { get; set; }
        public DbSet<fillings_month> Fillings_months { get; set; }
        public DbSet<Tank> Tanks { get; set; }
        public DbSet<Pourings> Pourings { get; set; }
        
        /// <summary>
        /// These sets use the classes defined at the top of this file, whose tables are named by
        /// their Table attributes.
        /// </summary>
        public DbSet<ConfigConfiguration> ConfigConfigurations { get; set; }
        public DbSet<Journal> Journals { get; set; }
        public DbSet<Section> Sections { get; set; }
    }

    /// <summary>
    /// Read model over the view vw_fillingprices. Two attributes name the same view: Table is for
    /// EF, and TableName is for BLToolkit, so both libraries can read this class. Properties
    /// without Column take their column names from the property names, hence the lower-case names.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vw_fillingprices", Schema = "public")]
    [BLToolkit.DataAccess.TableName("vw_fillingprices")]
    public class FillingPrice
    {
        /// <summary>
        /// No Column or Key attribute here, so the column is looked up as id by name.
        /// </summary>
        public long id { get; set; }
        public long id_controller { get; set; }
        
        public long id_user { get; set; }
        
        /// <summary>
        /// Nullable because the view can return null here. A non-nullable property such as id_user
        /// cannot hold a null, and EF fails when it reads one.
        /// </summary>
        public long? id_car { get; set; }
        
        public long id_fuel { get; set; }
        
        public long date_time { get; set; }

        /// <summary>
        /// The date_time value must be a valid tick count; new DateTime throws
        /// ArgumentOutOfRangeException for a negative count or one past DateTime.MaxValue. ToString
        /// uses the current culture's general format, so 0 would print as the first day of year 1
        /// at midnight.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.Display(Name = "Дата")]
        public string date_time_str
        {
            get
            {
                // Builds the DateTime from date_time read as a tick count, then returns it as a
                // formatted date.
                return (new DateTime(date_time)).ToString();
            }
        } 
        /// <summary>
        /// Display supplies the label that annotation-aware UI shows for this column instead of the
        /// property name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Топливо")]
        public string fuel_name { get; set; }

        /// <summary>
        /// litre is decimal, and the N2 format shows two decimals with group separators, for
        /// example 1234.5 as 1,234.50 in the invariant culture.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "Литров")]
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "{0:N2}")]
        public decimal litre { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Цена")]
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "{0:N2}")]
        public decimal? price { get; set; }

        /// <summary>
        /// Cost of the filling, computed on each read and not stored.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "{0:N2}")]
        [System.ComponentModel.DataAnnotations.Display(Name = "Стоимость")]
        public decimal? summ 
        {
            get 
            {
                // A null price gives null, not 0. Otherwise it is an exact decimal product; for
                // example, price 50.25 and litre 40 give 2010.00, shown as 2,010.00 under N2.
                return price == null ? null : price * litre;
            }
        }


        /// <summary>
        /// Non-nullable long, so the view must not return null in this column.
        /// </summary>
        public long fill_dosimeter { get; set; }
        
        public long? id_org { get; set; }
        
        [System.ComponentModel.DataAnnotations.Display(Name = "Номер ТС")]
        public string car_number { get; set; }
        
        [System.ComponentModel.DataAnnotations.Display(Name = "Модель ТС")]
        public string car_model { get; set; }

        public string user_full_name { get; set; }
        
        public long? user_type { get; set; }

        /// <summary>
        /// Text form of user_type. A null value and any code other than 0, 1 or 2 both give
        /// "UNKNOWN".
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string UserTypeStr
        {
            get
            {
                if(user_type == null)
                    return "UNKNOWN";
                // The cast is safe to unwrap because null has already returned above.
                switch((long)user_type)
                {
                    case 0:
                        return "DRIVER";
                    case 1:
                        return "OPERATOR";
                    case 2:
                        return "ADMINISTRATOR";
                    default:
                        return "UNKNOWN";
                }
            }
        }

        public long? user_type_auth { get; set; }

        /// <summary>
        /// Same pattern for the authentication type: null or any code outside 0 to 2 gives
        /// "UNKNOWN".
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string User_TypeAuthStr
        {
            get
            {
                if(user_type_auth == null)
                    return "UNKNOWN";
                switch((long)user_type_auth)
                {
                    case 0:
                        return "RFID_ONLY";
                    case 1:
                        return "PASSWORD_ONLY";
                    case 2:
                        return "RFID_PASSWORD";
                    default:
                        return "UNKNOWN";
                }
            }
        }

        /// <summary>
        /// Labelled string columns that display code can show as they are; no conversion is
        /// applied.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "RFID пользователя")]
        public string user_rfid_key { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Информация о пользователе")]
        public string user_note { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Договор пользователя")]
        public string user_contract { get; set; }
        
        /// <summary>
        /// Kept as a raw nullable code; unlike the user fields, there is no text form for it here.
        /// </summary>
        public long? car_type_auth { get; set; }
        
        [System.ComponentModel.DataAnnotations.Display(Name = "RFID ТС")]
        public string car_rfid_key { get; set; }
        
        [System.ComponentModel.DataAnnotations.Display(Name = "Договор ТС")]
        public string car_contract { get; set; }
        [System.ComponentModel.DataAnnotations.Display(Name = "Организация")]
        public string org_short_name { get; set; }
        
        /// <summary>
        /// Organization tax identifiers carried through as strings with no Display label.
        /// </summary>
        public string org_inn { get; set; }
        
        public string org_kpp { get; set; }
    }

    /// <summary>
    /// Read model over vw_transactions_spent. id_transaction does not follow EF's Id naming
    /// convention, so Key is needed to give the view a key.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vw_transactions_spent", Schema = "public")]
    [BLToolkit.DataAccess.TableName("vw_transactions_spent")]
    public class TransactionWithSpent
    {
        [System.ComponentModel.DataAnnotations.Key]
        public long id_transaction { get; set; }
        
        public long id_org { get; set; }
        
        public double summ {get; set;}
        
        public double spent {get; set;}
        
        /// <summary>
        /// These view columns map to DateTime, unlike the long dates in the table classes above, so
        /// no tick conversion is needed here.
        /// </summary>
        public DateTime period_start { get; set; }
        
        public DateTime period_end { get; set; }
    }

    /// <summary>
    /// Read model over vw_transaction_balance, keyed on id_transaction for the same reason.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vw_transaction_balance", Schema = "public")]
    [BLToolkit.DataAccess.TableName("vw_transaction_balance")]
    public class TransactionWithBalance
    {
        [System.ComponentModel.DataAnnotations.Key]
        public long id_transaction { get; set; }
        
        public long id_org { get; set; }
        
        /// <summary>
        /// total, spent and balance come straight from the view; this class does not recompute
        /// balance from the other two.
        /// </summary>
        public double total { get; set; }
        
        public double spent { get; set; }
        
        public double balance { get; set; }
        
        public DateTime period_end { get; set; }
    }

    /// <summary>
    /// Read model over vw_transactions. It has only the EF Table attribute and no BLToolkit name.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("vw_transactions", Schema = "public")]
    public class Transaction
    {
        [System.ComponentModel.DataAnnotations.Key]
        public long id { get; set; }
        
        public long id_org { get; set; }
        
        public string comment { get; set; }
        
        /// <summary>
        /// The amount is decimal here, while the two views above expose their sums as double.
        /// </summary>
        public decimal sum { get; set; }
        
        /// <summary>
        /// Another date held as a long, so it needs converting before display.
        /// </summary>
        public long date_add { get; set; }
    }

    /// <summary>
    /// Per-organization fuel price rows from fuelprices.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("fuelprices", Schema = "public")]
    public class FuelPrices
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("id")]
        public long Id { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_org")]
        public long IdOrg { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("id_fueltype")]
        public long IdFuelType { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("price")]
        public double Price { get; set; }
        /// <summary>
        /// Uses the same numeric deletion flag as Section and Tank.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("deleted")]
        public long IsDeleted { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column("date_add")]
        public long DateAdd { get; set; }
    }
}
