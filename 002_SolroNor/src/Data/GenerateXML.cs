/*
 * Exports fillings from the database to an indented UTF-8 XML file. The root table element holds
 * config/version "1" and a fillings element. WriteFillngs loads controllers, users and fuel types
 * into lists, then writes one filling element per row in date order. DoWriteLevelMeters writes
 * level_meter elements for gauge readings whose controller, user and time match a given filling.
 */
using SolroNor.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;

namespace SolroNor.Data
{
    class GenerateXML
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// countRecord 0 exports every filling; countRecord N exports the first N by date.
        /// </summary>
        public static void DoGenerate(String filePath, int countRecord, int countLevelMeter)
        {
            // Creates or overwrites filePath; the Close call below flushes and releases it.
            var xml = new XmlTextWriter(filePath, Encoding.UTF8);
            // Заголовок XML документа 
            xml.WriteStartDocument(true);
            // Включить форматирование структуры XML документа 
            xml.Formatting = Formatting.Indented;
            // Шаг отступа 
            xml.Indentation = 4;
            // table, config, version, fillings, filling, controller_id, filling_id, time,
            // type, litre, user_id, user_name, level_meter, level_meter_id, level, temperature, fill,
            // all_volume, mass
            xml.WriteStartElement("table");

            xml.WriteStartElement("config");
            xml.WriteStartElement("version");
            xml.WriteString("1");
            xml.WriteEndElement();
            xml.WriteEndElement();

            _logger.Info("Start XML gen");
            xml.WriteStartElement("fillings");
            WriteFillngs(xml, countRecord, countLevelMeter);
            xml.WriteEndElement();
            // Closes the root table element.
            xml.WriteEndElement();
            xml.Close();
            _logger.Info("Stop XML gen");
        }

        public static void WriteFillngs(XmlTextWriter writer, int countRecord, int countLevelMeter)
        {
            var lstController = new List<DbController>();
            var lstUsers = new List<DbUsers>();
            var lstFuel = new List<DbFuelsType>();
            using (var db = new FendevikDB())
            {
                var controllers = db.Controllers.Select(c => c);
                foreach (DbController controller in controllers)
                {
                    lstController.Add(controller);
                }
                // Only users with IsDeleted other than 0 are loaded, sorted by FullName.
                var users = (from u in db.Users where u.IsDeleted != 0 orderby u.FullName select u);
                foreach (DbUsers user in users)
                {
                    lstUsers.Add(user);
                }

                var fuels = db.FuelsType.Select(f => f);
                foreach (DbFuelsType fuel in fuels)
                {
                    lstFuel.Add(fuel);
                }
            }
            using (var db = new FendevikDB())
            {
                var fillings = db.Fillings.OrderBy(f => f.DateFilling);
                // Count() sends a separate query before the rows are enumerated.
                _logger.Info(fillings.Count().ToString());
                int j = 0;
                foreach (DbFillings fill in fillings)
                {
                    ++j;
                    // E.g. countRecord 3: j reaches 4 on the fourth row and the method returns
                    // after three filling elements.
                    if (countRecord != 0 && j > countRecord)  return;
                    writer.WriteStartElement("filling");
                    writer.WriteStartElement("controller_id");
                    writer.WriteString(fill.IdController.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("filling_id");
                    writer.WriteString(fill.Id.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("time");
                    var date = new DateTime(fill.DateFilling);
                    // Both parts are formatted with the current culture.
                    writer.WriteString(date.ToShortDateString() + " " + date.ToLongTimeString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("type");
                    // Find returns null when IdFuel has no loaded fuel type, so every filling's
                    // fuel must exist in FuelsType.
                    DbFuelsType fuel = lstFuel.Find(p => p.Id == fill.IdFuel);
                    writer.WriteString(fuel.ShortName);
                    writer.WriteEndElement();
                    writer.WriteStartElement("litre");
                    // Two decimals, with the current culture's separator, e.g. 3052 becomes
                    // "3052.00".
                    writer.WriteString(String.Format("{0:0.00}", fill.Litre));
                    writer.WriteEndElement();
                    writer.WriteStartElement("user_id");
                    writer.WriteString(fill.IdUser.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("user_name");
                    // The filling's user must be among the loaded users, or Find returns null.
                    DbUsers user = lstUsers.Find(p => p.Id == fill.IdUser);
                    writer.WriteString(user.FullName);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }


        /// <summary>
        /// Writes up to countLevelMeter gauge readings taken at the exact DateFilling of this
        /// filling's controller and user.
        /// </summary>
        public static void DoWriteLevelMeters(XmlTextWriter writer, DbFillings fill, int countLevelMeter)
        {
            int i = 0;
            using (var db3 = new FendevikDB())
            {
                var level_meters = db3.LevelMetersData.Where(
                    f =>
                        fill.IdController == f.IdController && fill.IdUser == f.IdUser &&
                        fill.DateFilling == f.DateMeasure);
                foreach (DbLevelMetersData level in level_meters)
                {
                    // Incrementing before comparing writes at most countLevelMeter elements; 0
                    // writes none.
                    if (++i > countLevelMeter) break;
                    writer.WriteStartElement("level_meter");
                    writer.WriteStartElement("level_meter_id");
                    writer.WriteString(level.IdLevelMeter.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("level");
                    writer.WriteString(level.Level.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("temperature");
                    // Float values are formatted with the current culture.
                    writer.WriteString(level.Temperature.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("fill");
                    writer.WriteString(level.Fill.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("all_volume");
                    writer.WriteString(level.AllVolume.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("mass");
                    writer.WriteString(level.Mass.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("density");
                    writer.WriteString(level.Density.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("fuel_volume");
                    writer.WriteString(level.FuelVolume.ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("level_water");
                    writer.WriteString(level.LevelWater.ToString());
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }
    }
}
