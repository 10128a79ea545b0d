/*
 * Copies every row of each named SQLite table into the PostgreSQL table of the same name by
 * building one SQL script per table. CopyDBData opens both connections once and calls
 * CopyTableData for each name in the given order. Each script first empties the target with
 * DELETE, then adds one INSERT per source row with values written inline as literals.
 * FormatLiteral covers the column types that CopyTableData does not handle itself.
 */
using System.Text;

using SolroNor.Properties;
using Npgsql;
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;

namespace SolroNor.Migration
{
    public class PSQLMigrationManager
    {
        public static void CopyDBData(string fromSQLiteConnectionStr, string toPSQLConnectionStr,string[] tableList)
        {
            using (SQLiteConnection sqlitecn = new SQLiteConnection(fromSQLiteConnectionStr))
            using (NpgsqlConnection connection = new NpgsqlConnection(toPSQLConnectionStr))
            {
                connection.Open();
                sqlitecn.Open();

                // Tables are copied in array order, and an exception in one table stops the rest
                // from being copied.
                foreach (string tableStr in tableList)
                {
                    CopyTableData(sqlitecn, connection, tableStr);
                }

                sqlitecn.Close();
                connection.Close();
            }
        }

        private static void CopyTableData(SQLiteConnection sqlitecn, NpgsqlConnection connection, string table)
        {
            DataTable dt = new DataTable();
            StringBuilder strSQLCreate = new StringBuilder();
            try
            {
                // Doubling embedded double quotes keeps the name inside the quoted PostgreSQL
                // identifier, so my"tab becomes "my""tab".
                string quotedTable = table.Replace("\"", "\"\"");
                strSQLCreate.AppendLine(string.Format(@"DELETE FROM ""{0}"";", quotedTable));

                // The SQLite side takes the name as a single-quoted token, so single quotes are
                // doubled here instead.
                SQLiteDataAdapter da = new SQLiteDataAdapter(string.Format("SELECT * FROM '{0}'", table.Replace("'", "''")), sqlitecn);
                da.Fill(dt);

                string strFields = "";
                string strValue = "";
                // The column list comes from the SQLite result and is reused for every row's
                // INSERT, for example id, name.
                foreach (DataColumn col in dt.Columns)
                {
                    if (strFields.Length > 0)
                    {
                        strFields += ", ";
                    }
                    strFields += col.ColumnName;
                }

                foreach (DataRow row in dt.Rows)
                {
                    strValue = "";
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (strValue.Length > 0)
                        {
                            strValue += ", ";
                        }

                        if (row.IsNull(col.ColumnName))
                        {
                            strValue += "NULL";
                        }
                        else if (col.DataType == typeof(string))
                        {
                            // NUL characters are trimmed from both ends before single quotes are
                            // doubled, so O'Brien becomes 'O''Brien'.
                            strValue += "'" + row[col.ColumnName].ToString().Trim(new char[] { (char)0 }).Replace("'", "''") + "'";

                        }
                        else if (col.DataType == typeof(double))
                        {
                            // ToString follows the current culture, so a comma decimal separator
                            // is swapped for a dot, turning 3,5 into 3.5.
                            strValue += ((double)row[col.ColumnName]).ToString().Replace(',', '.');
                        }
                        else
                        {
                            // Any other type is written as a quoted literal in a culture-independent form.
                            strValue += FormatLiteral(row[col.ColumnName]);
                        }
                    }

                    // An empty source table yields a script holding only the DELETE.
                    strSQLCreate.AppendLine(string.Format(@"INSERT INTO  ""{0}""({1}) VALUES ({2});", quotedTable,strFields, strValue));
                }
                using (NpgsqlCommand command = new NpgsqlCommand(strSQLCreate.ToString(), connection))
                {
                    command.CommandType = CommandType.Text;
                    // The DELETE and all INSERTs are sent together as one command text.
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
            }

        private static string FormatLiteral(object value)
        {
            string text;
            // A byte array becomes hex text for bytea, so bytes 0A FF give \x0AFF.
            if (value is byte[])
                text = "\\x" + BitConverter.ToString((byte[])value).Replace("-", "");
            else if (value is DateTime)
                text = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture);
            else
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            // Every value ends up quoted, and PostgreSQL converts the literal to the target
            // column's type.
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
