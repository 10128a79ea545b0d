/*
 * Maps one row of the fuel_dispensing_synchronization table, which records a controller, a user, a
 * time and two litre figures, and removes exact repeats of such rows.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using BLToolkit.Data;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;
using Npgsql;
using SolroNor.Source.Data;

namespace Fendevik.Reports.FendevikDB
{
    [TableName("fuel_dispensing_synchronization")]
    public class FendevikDBFuelDispensingSync
    {
        public FendevikDBFuelDispensingSync()
        {
            DateTime = 0;
            Id_controller = 0;
            Litrelvlmeter = 0;
            Litrejournal = 0;
            Iduser = 0;
        }

        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName(@"ID")]
        public long Id { get; set; }        

        [MapField("date_time"), DisplayName(@"Date_time")]
        public long DateTime { get; set; }

        [MapField("id_controller"), DisplayName(@"Id_controller")]
        public long Id_controller { get; set; }

        [MapField("litre_lvl_meter"), DisplayName(@"Litre_lvl_meter")]
        public decimal Litrelvlmeter { get; set; }

        [MapField("litre_journal"), DisplayName(@"Litre_Journal")]
        public decimal Litrejournal { get; set; }

        [MapField("iduser"), DisplayName(@"Id_user")]
        public long Iduser { get; set; }

        /// <summary>
        /// Keeps the lowest id in each group whose five data columns all match, and returns the
        /// number of rows deleted. Unlike DeleteTwoFillings, it opens and closes the shared
        /// connection itself. Calling it while that connection is already open makes Open throw
        /// InvalidOperationException.
        /// </summary>
        public static int DeleteTwoSyncFillings()
        {
            DbConnection dbConnection = FendevikDBConnection.Connection;
            dbConnection.Open();
            var command = dbConnection.CreateCommand();
            command.CommandText = "DELETE FROM fuel_dispensing_synchronization a USING fuel_dispensing_synchronization b" +
                " WHERE a.id > b.id AND a.date_time = b.date_time AND a.id_controller = b.id_controller AND" +
                " a.litre_lvl_meter = b.litre_lvl_meter AND a.litre_journal = b.litre_journal AND a.iduser = b.iduser";
            var t = command.ExecuteNonQuery();
            dbConnection.Close();
            return t;
        }
    }
}
