/*
 * Keeps one process-wide DbConnection in a static field that callers assign and read. Close
 * ignores every exception, including the one thrown when nothing was assigned.
 */
using System;
using System.Data.Common;

namespace SolroNor.Source.Data
{
    public class FendevikDBConnection
    {
        private static DbConnection _connection;

        public static DbConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        public static void Close()
        {
            try
            {
                _connection.Close();
            }
            catch (Exception)
            { }
        }
    }
}
