using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BLToolkit.Data.Linq;
using BLToolkit.Data;
using System.Windows.Forms;
using SolroNor;
using System.Resources;
using System.Reflection;

namespace SolroNor.Data
{    
    public class LinkDAManager
    {
        public LinkDAManager()
        {

        }

        /// <summary>
        /// Добавление нового типа связи в список поддерживаемых
        /// </summary>
        /// <returns>Новый тип связи с полной пустой информацией</returns>
        public FendevikDbLinkType AddLinkType()
        {
            FendevikDbLinkType link = new FendevikDbLinkType();

            using (FendevikDB db = new FendevikDB())
            {
                // The identity generated on insert is stored as the new type's Id.
                int id = Convert.ToInt32(db.InsertWithIdentity(link));
                link.Id = id;
            }
            return link;
        }

        /// <summary>
        /// Сохраняет все параметры типа связи в БД
        /// </summary>
        /// <param name="link"></param>
        public void UpdateLinkParams(FendevikDbLinkType link)
        {
            using (FendevikDB db = new FendevikDB())
                db.Update(link);
        }

        /// <summary>
        /// Возвращает информацию о типе связи по его индентификатору
        /// </summary>
        public FendevikDbLinkType GetLinkType(long linkId)
        {
            using (FendevikDB db = new FendevikDB())
            {
                var query = db.LinkConfigs.Where(c => c.Id == linkId);
                // Count and First run as two separate queries against the table.
                if (query.Count() != 0)
                {
                    return query.First();
                }
                else
                {   //Если линк не найден, возвращаем тип связи по умолчанию
                    // An unknown id falls back to the first type with LinkType 2. The result is
                    // null if no such type exists.
                    return db.LinkConfigs.Where(c => c.LinkType == 2).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Возвращает список всех типов связи, поддерживаемых в БД
        /// </summary>
        public List<FendevikDbLinkType> GetAllLinkTypes()
        {
            using (FendevikDB db = new FendevikDB())
                return db.LinkConfigs.OrderBy(c => c.Id).ToList();
        }

        /// <summary>
        /// Удаляет тип связи из БД
        /// </summary>
        public void DeleteLinkType(FendevikDbLinkType link)
        {
            using (FendevikDB db = new FendevikDB())
            {
                db.Delete(link);
            }
        }

        /// <summary>
        /// Определяет строку формата "1; 2; 3; ...", обзначающую все ТРК, использующие тот или иной тип связи
        /// </summary>
        public string GetLinkUsageString(long linkId)
        {
            int maxDisplayed = 5;
            string usageString = string.Empty;

            using (FendevikDB db = new FendevikDB())
            {
                // Ordering by Id keeps the listed ids stable between calls.
                List<DbController> controllers = db.Controllers
                    .Where(c => c.LinkTypeId == linkId && c.IsDeleted != 0)
                    .OrderBy(c => c.Id)
                    .ToList();

                int displayed = 0;
                foreach (DbController controller in controllers)
                {
                    if (displayed > 0)
                        usageString += "; ";

                    usageString += controller.Id.ToString();
                    displayed++;

                    // Output stops after five ids and the number left over is appended. For
                    // example, seven controllers give "1; 2; 3; 4; 5... (2)".
                    if (displayed >= maxDisplayed)
                    {
                        if (controllers.Count() > maxDisplayed)
                            usageString += "... (" + (controllers.Count() - maxDisplayed).ToString() + ")";
                        break;
                    }
                }
            }

            // When no controller matched, the localized "NotAssigned" text is returned instead of
            // an empty string.
            if (usageString == string.Empty)
                return _loc.GetString("NotAssigned");
            else
                return usageString;
        }

        /// <summary>
        /// Проверяет - является ли тип соединения диалового данного контроллера - GPRS или нет
        /// </summary>
        public bool CheckLinkType_isGPRS(long controllerId)
        {
            int linkId = 0;
            using (FendevikDB db = new FendevikDB())
            {
                linkId = db.Controllers
                    .Where(c => c.Id == controllerId)
                    .OrderBy(c => c.Id)
                    .FirstOrDefault().LinkTypeId;
            }
            // Because GetLinkType falls back to the default type, an unknown link id still gets
            // judged as type 2.
            FendevikDbLinkType link = GetLinkType(linkId);
            if (link == null) return false;
            // LinkType 1 always counts as GPRS. LinkType 2 counts as GPRS only when the
            // application's LinkType setting is non-zero.
            if (link.LinkType == 1) return true;
            if (link.LinkType == 2 && SolroNor.Properties.Settings.Default.LinkType != 0) return true;
            return false;
        }

        #region Locale management

        /// <summary>
        /// Reads the "SolroNor.Dialogs" resources, the same set FillingsDAManager._loc uses.
        /// </summary>
        static public ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", Assembly.GetExecutingAssembly());

        #endregion
    }
}
