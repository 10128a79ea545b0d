/*
 * Holds a database schema version as a Major and Minor number together with the script file for
 * it. Equality and the order operators look at Major first and then Minor, and they ignore
 * FileName.
 */
using System;

namespace WizardUpdater.Args
{
    public class DBVersion
    {
        public long Major { get; set; }
        public long Minor { get; set; }
        public string FileName { get; set; }

        public DBVersion(long major, long minor, string fileName)
        {
            Major = major;
            Minor = minor;
            FileName = fileName;
        }

        /// <summary>
        /// сравнение на равенство
        /// </summary>
        public static bool operator ==(DBVersion v1, DBVersion v2)
        {
            // A null on either side makes the result false, even when both sides are null.
            if ((Object)v1 == null || (Object)v2 == null)
                return false;
            if (v1.Major == v2.Major && v1.Minor == v2.Minor) return true;
            return false;
        }

        public static bool operator !=(DBVersion v1, DBVersion v2)
        {
            if ((Object)v1 == null || (Object)v2 == null)
                return true;
            if (v1.Major != v2.Major || v1.Minor != v2.Minor) return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            // Delegates to ==, so two versions with equal numbers and different file names count
            // as equal.
            return obj is DBVersion && (obj as DBVersion) == this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// сравнение на Меняше
        /// </summary>
        public static bool operator <(DBVersion a, DBVersion b)
        {
            // Numbers compare as numbers, so 5.8 < 5.10 and 4.72 < 5.0. Neither argument may be
            // null, because both are dereferenced.
            if (a.Major < b.Major) return true;
            if (a.Major == b.Major && a.Minor < b.Minor) return true;
            return false;
        }

        /// <summary>
        /// сравнение на больше
        /// </summary>
        public static bool operator >(DBVersion a, DBVersion b)
        {
            if (a.Major > b.Major) return true;
            if (a.Major == b.Major && a.Minor > b.Minor) return true;
            return false;
        }
    }
}
