using System;
using System.Linq;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Версия структуры БД (data.db_version). Программа работает только с той версией, которую требует
    /// (DataBaseManager.REQUIRED_MAJOR/REQUIRED_MINOR); обновляет БД WizardUpdater.
    /// </summary>
    [TableName(Name = "data.db_version")]
    public class DbVersions
    {
        [MapField("name"), NotNull]
        public string Name { get; set; }

        [MapField("major"), NotNull]
        public long Major { get; set; }

        [MapField("minor"), NotNull]
        public long Minor { get; set; }

        /// <summary>
        /// Версия БД { major, minor } из первой записи; null - если записи нет или чтение не удалось
        /// (текст ошибки - в error).
        /// </summary>
        public static long[] GetFirst(out string error)
        {
            error = string.Empty;
            try
            {
                using (var db = new FendevikDB())
                {
                    var version = db.Version.FirstOrDefault();
                    if (version == null)
                        return null;
                    return new[] { version.Major, version.Minor };
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }
    }
}
