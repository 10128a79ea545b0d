using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using WizardUpdater.Args;
using Npgsql;

namespace WizardUpdater.Data
{
    /// <summary>
    /// Both constructors pass true, so disposing the context also disposes its connection.
    /// </summary>
    public class FendevikContext : DbContext
    {
        public DbSet<User> Users { get; set; }

        /// <summary>
        /// Создаёт новый контекст с заданным соединением, явно определяющим базу данных.
        /// </summary>
        public FendevikContext(DbConnection con)
            : base(con, true)
        { }

        /// <summary>
        /// Создаёт новый контекст с соединением, полученным из параметров PostgreSQL.
        /// </summary>
        public FendevikContext()
            : base(ParametersPostgreSQL.GetConnection(), true)
        { }
    }

    #region таблицы

    [Table("users", Schema = "public")]
    public class User
    {
        [Key]
        [Column("id")]
        public Int64 Id { get; set; }
        [Column("full_name")]
        public string FullName { get; set; }
        [Column("deleted")]
        public int Deleted { get; set; }
        [Column("type")]
        public Int64 UserType { get; set; }
        /// <summary>
        /// Without a Column attribute, this maps by convention to a column named "password".
        /// </summary>
        public Int64 password { get; set; }
    }

    #endregion
}
