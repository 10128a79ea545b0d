/*
 * Defines the shapes that XmlSerializer reads and writes for the XML exports. Each root class maps
 * to a <table> element holding a <config> with a version number and one list: fillings grouped by
 * user, car or organization, organization totals, account transactions or fuel supplies. Config
 * takes CURRENT_VERSION, which is 1, when it is built, while Config1 is fixed at 2 and goes with
 * the Filling1 family, whose only extra field over Filling is density. Most string properties turn
 * a null assignment into an empty string, so their elements are still written when no value was
 * given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace SolroNor.XMLExport
{
    /// <summary>
    /// The outer class only groups the nested contracts and the version constant; a static field is
    /// not serialized, so it adds nothing to the XML itself.
    /// </summary>
    [Serializable]
    public class XMLStructure
    {
        /// <summary>
        /// This field is public, static and not readonly, so a change to it affects every Config
        /// built afterwards, while Config objects that already exist keep the version they got at
        /// construction.
        /// </summary>
        public static int CURRENT_VERSION = 1;

        #region Root Nodes

        /// <summary>
        /// Every root class here uses the same &lt;table&gt; element name, so a document does not
        /// say which class wrote it. The reader must choose the type, and only the config version
        /// tells the Config1-based roots (2) apart from the others (CURRENT_VERSION).
        /// </summary>
        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByUser
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<FillingByUser> Fillings { get; set; }

            /// <summary>
            /// Only the config is created here. Fillings stays null until it is assigned, and
            /// XmlSerializer writes no &lt;fillings&gt; element for a null list.
            /// </summary>
            public RootNodeByUser()
            {
                ConfigItem = new Config();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByCar
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<FillingByCar> Fillings { get; set; }

            public RootNodeByCar()
            {
                ConfigItem = new Config();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByOrg
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<FillingByOrg> Fillings { get; set; }

            public RootNodeByOrg()
            {
                ConfigItem = new Config();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByOrgSum
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<Orgfilling> Orgfillings { get; set; }

            /// <summary>
            /// Orgfilling items are written as &lt;filling&gt; elements, the same item name the
            /// per-filling roots use, even though they carry Orgfilling fields.
            /// </summary>
            public RootNodeByOrgSum()
            {
                ConfigItem = new Config();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByTransaction
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            /// <summary>
            /// Transactions use their own &lt;transactions&gt; and &lt;transaction&gt; names
            /// instead of the fillings names.
            /// </summary>
            [XmlArray(ElementName = "transactions")]
            [XmlArrayItem(ElementName = "transaction")]
            public List<AccountTransaction> Transactions { get; set; }

            public RootNodeByTransaction()
            {
                ConfigItem = new Config();
            }
        }

        #endregion Root Nodes

        #region Nodes

        [Serializable]
        public class Config1
        {
            [XmlElement("version")]
            public int Version { get; set; }
            public Config1()
            {
                // Set to 2 whatever CURRENT_VERSION holds. Only RootNodeByUser1 and RootNodeByCar1
                // serialize this config.
                Version = 2;
            }
        }

        [Serializable]
        public class Config
        {
            [XmlElement("version")]
            public int Version { get; set; }
            /// <summary>
            /// CURRENT_VERSION is read at construction time. When reading a document, XmlSerializer
            /// builds Config through this constructor and then overwrites Version with the value
            /// from &lt;version&gt; when that element is present.
            /// </summary>
            public Config()
            {
                Version = CURRENT_VERSION;
            }
        }
        #endregion Nodes

        #region Root Nodes For Faulty Block

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByUser1
        {
            [XmlElement(ElementName = "config")]
            public Config1 ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<FillingByUser1> Fillings { get; set; }

            public RootNodeByUser1()
            {
                ConfigItem = new Config1();
                // Unlike the other roots, this one creates its list, so an instance with no
                // fillings still writes an empty <fillings> element.
                Fillings = new List<FillingByUser1>();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByCar1
        {
            [XmlElement(ElementName = "config")]
            public Config1 ConfigItem { get; set; }

            [XmlArray(ElementName = "fillings")]
            [XmlArrayItem(ElementName = "filling")]
            public List<FillingByCar1> Fillings { get; set; }

            public RootNodeByCar1()
            {
                // The list is left null here, unlike in RootNodeByUser1.
                ConfigItem = new Config1();
            }
        }

        [Serializable]
        [XmlRoot("table")]
        public class RootNodeByFuelSupplyXML
        {
            [XmlElement(ElementName = "config")]
            public Config ConfigItem { get; set; }

            /// <summary>
            /// The array and its items share the name fuel_supply, which gives &lt;fuel_supply&gt;
            /// elements nested inside one &lt;fuel_supply&gt; element.
            /// </summary>
            [XmlArray(ElementName = "fuel_supply")]
            [XmlArrayItem(ElementName = "fuel_supply")]
            public List<PouringXML> Pourings { get; set; }

            public RootNodeByFuelSupplyXML()
            {
                ConfigItem = new Config();
            }
        }

        #endregion Root Nodes

        #region Nodes For FaultyBlock

        /// <summary>
        /// The class has no XML attributes, so each property becomes an element named exactly like
        /// the property. Its strings are not coerced from null, so a null string leaves its element
        /// out of the XML.
        /// </summary>
        [Serializable]
        public class PouringXML
        {
            /// <summary>
            /// Id залива
            /// </summary>
            public long id { get; set; }

            /// <summary>
            /// Id раздела
            /// </summary>
            public long id_section { get; set; }

            /// <summary>
            /// Id типа топлива
            /// </summary>
            public long id_fueltype { get; set; }

            /// <summary>
            /// Имя типа топлива
            /// </summary>
            public string fueltype_name { get; set; }

            public long id_levelmeter { get; set; }

            /// <summary>
            /// высота столба топлива в резервуаре
            /// </summary>
            public double section_height { get; set; }


            /// <summary>
            /// высота нижнего порога уровня
            /// </summary>
            public double section_level_height_low { get; set; }

            /// <summary>
            /// высота верхнего порога уровня
            /// </summary>
            public double section_level_height_up { get; set; }

            /// <summary>
            /// объем топлива, соответствующий нижнему порогу уровня
            /// </summary>
            public double section_volume_low { get; set; }

            /// <summary>
            /// объем топлива, соответствующий верхнему порогу уровня
            /// </summary>
            public double section_volume_up { get; set; }

            /// <summary>
            /// объем топлива в резервуаре
            /// </summary>
            public double section_volume { get; set; }

            /// <summary>
            /// описание резервуара
            /// </summary>
            public string section_description { get; set; }

            /// <summary>
            /// номер резервуара
            /// </summary>
            public long section_number { get; set; }

            public long operation_type { get; set; }

            /// <summary>
            /// дата и время (полуавтомат, полу-протяжка, протяжка) (полу-протяжка, протяжка - начало)
            /// </summary>
            public long datetime { get; set; }

            /// <summary>
            /// источник (полуавтомат, полу-протяжка, протяжка)
            /// </summary>
            public long operation_source { get; set; }

            /// <summary>
            /// где делается (полуавтомат, полу-протяжка, протяжка)
            /// </summary>
            public long operation_location { get; set; }

            /// <summary>
            /// документ из 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public string invoice_number { get; set; }

            /// <summary>
            /// дата и время из документа 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public long invoice_datetime { get; set; }

            /// <summary>
            /// количество в документе 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public string invoice_volume { get; set; }

            /// <summary>
            /// плотность в документе 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public double invoice_density { get; set; }

            /// <summary>
            /// температура в документе 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public double invoice_temperetare { get; set; }

            /// <summary>
            /// масса в документе 1с (полуавтомат, полу-протяжка, протяжка-приход)
            /// </summary>
            public double invoice_mass { get; set; }

            /// <summary>
            /// дата и время начала измерений (полу-протяжка, протяжка)
            /// </summary>
            public long start_datetime { get; set; }

            /// <summary>
            /// начальное значение уровня топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double start_level { get; set; }

            /// <summary>
            /// начальное значение объема топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double start_volume { get; set; }

            /// <summary>
            /// начальное значение плотности топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double start_density { get; set; }

            /// <summary>
            /// начальное значение температуры топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double start_temperature { get; set; }


            /// <summary>
            /// дата и время конца измерений (полу-протяжка, протяжка)
            /// </summary>
            public long end_datetime { get; set; }

            /// <summary>
            /// конечное значение уровня топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double end_level { get; set; }

            /// <summary>
            /// конечное значение объема топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double end_volume { get; set; }

            /// <summary>
            /// конечное значение плотности топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double end_density { get; set; }

            /// <summary>
            /// конечное значение температуры топлива в резервуаре (полу-протяжка, протяжка)
            /// </summary>
            public double end_temperature { get; set; }


            /// <summary>
            /// фактическое кол-во топлива (полу-протяжка, протяжка) (литры)
            /// </summary>
            public double fact_litre { get; set; }

            /// <summary>
            /// фактическое кол-во топлива (полу-протяжка, протяжка) (кг)
            /// </summary>
            public double fact_kg { get; set; }

            /// <summary>
            /// фактическое значение плотности топлива (полу-протяжка, протяжка)
            /// </summary>
            public double fact_density { get; set; }

            /// <summary>
            /// цена топлива (приход)
            /// </summary>
            public double price { get; set; }

            /// <summary>
            /// Kept as a plain double like the other measurements; nothing in this class derives it
            /// from invoice_volume or invoice_volume_real, so the caller fills it in.
            /// </summary>
            public double invoice_volume_delta { get; set; }

            /// <summary>
            ///  корректный объем (полу-протяжка, протяжка)
            /// </summary>
            public double invoice_volume_real { get; set; }



            /// <summary>
            /// Показание метрштока до процедуры протяжки (протяжки)
            /// </summary>
            public double metre_stick_start { get; set; }

            /// <summary>
            /// Показание метрштока после процедуры протяжки (протяжки)
            /// </summary>
            public double metre_stick_end { get; set; }

            /// <summary>
            /// Показатель разницы между начальным и конечным обьемом показанных на метроштоке после протяжки
            /// </summary>
            public double metre_stick_delta_volume { get; set; }
        }
        /// <summary>
        /// Has the same fields as Filling plus density, and is the base of the FillingPerson1,
        /// FillingByUser1 and FillingByCar1 chain used under the Config1 roots.
        /// </summary>
        [Serializable]
        public class Filling1
        {
            /// <summary>
            /// Each text field has a private backing field that starts as an empty string, and its
            /// setter maps null to empty, so the getter never returns null.
            /// </summary>
            private string _time = "";
            public long controller_id { get; set; }
            public long filling_id { get; set; }
            public string time { get { return _time; } set { _time = value == null ? "" : value; } }
            private string _type = "";
            public string type { get { return _type; } set { _type = value == null ? "" : value; } }
            public double litre { get; set; }
            public int measure_units { get; set; }
            public double price { get; set; }
            public double sum { get; set; }
            private string _contract = "";
            public string contract { get { return _contract; } set { _contract = value == null ? "" : value; } }
            private string _org_name = "";
            public string org_name { get { return _org_name; } set { _org_name = value == null ? "" : value; } }
            private string _org_inn = "";
            public string org_inn { get { return _org_inn; } set { _org_inn = value == null ? "" : value; } }
            private string _org_kpp = "";
            public string org_kpp { get { return _org_kpp; } set { _org_kpp = value == null ? "" : value; } }
            private string _density = "";
            /// <summary>
            /// Unlike the other strings, a null density is stored as "0.0", while a density that
            /// was never set stays empty.
            /// </summary>
            public string density { get { return _density; } set { _density = value == null ? "0.0" : value; } }
        }

        /// <summary>
        /// Base of the current-version filling records. FillingPerson adds rfid_key to it, and
        /// FillingByOrg uses it unchanged.
        /// </summary>
        [Serializable]
        public class Filling
        {
            private string _time = "";
            public long controller_id { get; set; }
            public long filling_id { get; set; }
            public string time { get { return _time; } set { _time = value == null ? "" : value; } }
            private string _type = "";
            public string type { get { return _type; } set { _type = value == null ? "" : value; } }
            /// <summary>
            /// litre, price and sum are stored as given, without the two-place rounding that
            /// Orgfilling and AccountTransaction apply to their amounts.
            /// </summary>
            public double litre { get; set; }
            public int measure_units { get; set; }
            public double price { get; set; }
            public double sum { get; set; }
            private string _contract = "";
            public string contract { get { return _contract; } set { _contract = value == null ? "" : value; } }
            private string _org_name = "";
            public string org_name { get { return _org_name; } set { _org_name = value == null ? "" : value; } }
            private string _org_inn = "";
            public string org_inn { get { return _org_inn; } set { _org_inn = value == null ? "" : value; } }
            private string _org_kpp = "";
            public string org_kpp { get { return _org_kpp; } set { _org_kpp = value == null ? "" : value; } }
        }

        /// <summary>
        /// Puts rfid_key between Filling and the user and car records, so all of them carry it.
        /// </summary>
        [Serializable]
        public class FillingPerson : Filling
        {
            private string _rfid_key = "";
            public string rfid_key { get { return _rfid_key; } set { _rfid_key = value == null ? "" : value; } }
        }

        [Serializable]
        public class FillingPerson1 : Filling1
        {
            private string _rfid_key = "";
            public string rfid_key { get { return _rfid_key; } set { _rfid_key = value == null ? "" : value; } }
        }

        /// <summary>
        /// Item type for RootNodeByUser. It adds the user id, the user name, type and authorization
        /// type, and a note to the filling and rfid_key fields.
        /// </summary>
        [Serializable]
        public class FillingByUser : FillingPerson
        {
            private string _user_name = "";
            private string _user_type = "";
            private string _type_auth = "";
            public long user_id { get; set; }
            public string user_name { get { return _user_name; } set { _user_name = value == null ? "" : value; } }
            public string user_type { get { return _user_type; } set { _user_type = value == null ? "" : value; } }
            public string type_auth { get { return _type_auth; } set { _type_auth = value == null ? "" : value; } }

            private string _note = "";
            public string note { get { return _note; } set { _note = value == null ? "" : value; } }
        }

        [Serializable]
        public class FillingByUser1 : FillingPerson1
        {
            private string _user_name = "";
            private string _user_type = "";
            private string _type_auth = "";
            public long user_id { get; set; }
            public string user_name { get { return _user_name; } set { _user_name = value == null ? "" : value; } }
            public string user_type { get { return _user_type; } set { _user_type = value == null ? "" : value; } }
            public string type_auth { get { return _type_auth; } set { _type_auth = value == null ? "" : value; } }

            private string _note = "";
            public string note { get { return _note; } set { _note = value == null ? "" : value; } }
        }

        /// <summary>
        /// Item type for RootNodeByCar; it adds the car id and name.
        /// </summary>
        [Serializable]
        public class FillingByCar : FillingPerson
        {
            private string _auto_name = "";
            public long auto_id { get; set; }
            public string auto_name { get { return _auto_name; } set { _auto_name = value == null ? "" : value; } }
        }
        /// <summary>
        /// Has the same fields as FillingByCar plus user_id.
        /// </summary>
        [Serializable]
        public class FillingByCarClass : FillingPerson
        {
            private string _auto_name = "";
            public long auto_id { get; set; }
            public string auto_name { get { return _auto_name; } set { _auto_name = value == null ? "" : value; } }
            public long user_id { get; set; }
        }

        /// <summary>
        /// Counterpart of FillingByCar built on Filling1, so it also carries density, and it is the
        /// item type of RootNodeByCar1.
        /// </summary>
        [Serializable]
        public class FillingByCar1 : FillingPerson1
        {
            private string _auto_name = "";
            public long auto_id { get; set; }
            public string auto_name { get { return _auto_name; } set { _auto_name = value == null ? "" : value; } }
        }

        /// <summary>
        /// Adds nothing, so as the item type of RootNodeByOrg it serializes exactly the Filling
        /// fields.
        /// </summary>
        [Serializable]
        public class FillingByOrg : Filling
        {

        }

        /// <summary>
        /// One &lt;transaction&gt; inside RootNodeByTransaction. Its amounts are rounded to two
        /// places each time they are assigned.
        /// </summary>
        [Serializable]
        public class AccountTransaction
        {
            public long id { get; set; }

            /// <summary>
            /// Not serialized; it is a view over date. Setting it writes the day.month.year
            /// hour:minute:second text. Reading it parses date with the current culture, so the
            /// default empty date throws FormatException, and a culture that expects the month
            /// first can misread the day.
            /// </summary>
            [XmlIgnore]
            public DateTime datetime
            {
                get
                {
                    return DateTime.Parse(date);
                }
                set
                {
                    date = value.ToString("dd.MM.yyyy HH:mm:ss");
                }
            }
            private string _date = "";
            public string date { get { return _date; } set { _date = value == null ? "" : value; } }

            public long id_org { get; set; }
            private string _org_name = "";
            public string org_name { get { return _org_name; } set { _org_name = value == null ? "" : value; } }

            private string _org_inn = "";
            public string org_inn { get { return _org_inn; } set { _org_inn = value == null ? "" : value; } }

            private string _org_kpp = "";
            public string org_kpp { get { return _org_kpp; } set { _org_kpp = value == null ? "" : value; } }

            /// <summary>
            /// A private auto-property serves as the backing store. XmlSerializer handles only
            /// public members, so just sum appears in the XML.
            /// </summary>
            private double _sum { get; set; }
            public double sum
            {
                get
                {
                    return _sum;
                }
                set
                {
                    // Math.Round with two digits rounds midpoints to even by default; for example,
                    // 12.3456 becomes 12.35. Rounding happens on every assignment, including when
                    // XmlSerializer reads the value back in.
                    _sum = Math.Round(value, 2);
                }
            }

            private double _spend { get; set; }
            public double spend
            {
                get
                {
                    return _spend;
                }
                set
                {
                    // Uses the same two-place rounding as sum.
                    _spend = Math.Round(value, 2);
                }
            }

            private double _balance { get; set; }
            public double balance
            {
                get
                {
                    return _balance;
                }
                set
                {
                    // Uses the same two-place rounding as sum and spend.
                    _balance = Math.Round(value, 2);
                }
            }

            private string _Comment = "";
            public string comment { get { return _Comment; } set { _Comment = value == null ? "" : value; } }
        }

        /// <summary>
        /// One organization total inside RootNodeByOrgSum. The date text, ids, names, type, period,
        /// litre, units, price and sum are written, while datetime, month and year are ignored.
        /// </summary>
        [Serializable]
        public class Orgfilling
        {
            /// <summary>
            /// Only the day, month and year are kept, so any time of day is dropped on set. Reading
            /// parses date with the current culture and throws on the default empty date.
            /// </summary>
            [XmlIgnore]
            public DateTime datetime { get { return DateTime.Parse(date); } set { date = value.ToString("dd.MM.yyyy"); } }
            private string _date = "";
            public string date { get { return _date; } set { _date = value == null ? "" : value; } }
            /// <summary>
            /// month is a plain property that is neither serialized nor filled from date; its only
            /// use is in the year setter.
            /// </summary>
            [XmlIgnore]
            public int month { get; set; }
            /// <summary>
            /// Setting year builds the first day of the month held in month for that year and
            /// writes it to date, so month must already hold 1 to 12. With the default 0, the
            /// DateTime constructor throws ArgumentOutOfRangeException. For example, with month 3,
            /// setting year writes date text that starts with 01.03. Reading year parses date.
            /// </summary>
            [XmlIgnore]
            public int year { get { return datetime.Year; } set { datetime = new DateTime(value, month, 1); } }
            public long id_org { get; set; }
            private string _org_name = "";
            public string org_name { get { return _org_name; } set { _org_name = value == null ? "" : value; } }
            private string _org_inn = "";
            public string org_inn { get { return _org_inn; } set { _org_inn = value == null ? "" : value; } }
            private string _org_kpp = "";
            public string org_kpp { get { return _org_kpp; } set { _org_kpp = value == null ? "" : value; } }
            private string _type = "";
            public string type { get { return _type; } set { _type = value == null ? "" : value; } }
            private string _period = "";
            public string period { get { return _period; } set { _period = value == null ? "" : value; } }

            private double _litre { get; set; }
            public double litre
            {
                get
                {
                    return _litre;
                }
                set
                {
                    // litre is rounded to two places, like the transaction amounts.
                    _litre = Math.Round(value, 2);
                }
            }

            public int measure_units { get; set; }

            private double? _price { get; set; }
            public double? price
            {
                get
                {
                    return _price;
                }
                set
                {
                    // A null assignment stores 0.0, so after any assignment price is never null;
                    // only a price that was never assigned stays null. A value such as 4.567 is
                    // stored as 4.57.
                    if (value != null)
                        _price = Math.Round((double)value, 2);
                    else
                        _price = 0.0;
                }
            }
            private double? _sum { get; set; }
            public double? sum
            {
                get
                {
                    return _sum;
                }
                set
                {
                    // Follows the same null-to-zero and two-place rounding rule as price.
                    if (value != null)
                        _sum = Math.Round((double)value, 2);
                    else
                        _sum = 0.0;
                }
            }
        }
        #endregion
    }
}
