/*
 * Runs a query string against the shared FendevikDBConnection through a data adapter from the
 * provider factory that matches that connection, fills a new DataTable with the rows, and closes
 * that shared connection before returning the table.
 */
using System.Data;


namespace SolroNor.Source.Data
{
    public static class AddDataSet
    {
        public static DataTable addDataTable(string command)
        {
            var Connection = FendevikDBConnection.Connection;

            DataTable table = new DataTable();
            var factory = System.Data.Common.DbProviderFactories.GetFactory(Connection);
            var cmd = Connection.CreateCommand();
            cmd.CommandText = command;
            System.Data.Common.DbDataAdapter adapter = factory.CreateDataAdapter();
            adapter.SelectCommand = cmd;
            adapter.Fill(table);
            adapter.Dispose();
            Connection.Close();
            return table;
        }
    }
}
