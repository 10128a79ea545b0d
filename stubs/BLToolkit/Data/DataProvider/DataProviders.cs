// Stand-in for BLToolkit's data providers (BLToolkit.Data.DataProvider): each names a database kind
// and hands out the linq2db provider that does the work (PostgreSQL over Npgsql, SQLite over System.Data.SQLite).
using System;
using LinqToDB.DataProvider;
using LinqToDB.DataProvider.PostgreSQL;
using LinqToDB.DataProvider.SQLite;

namespace BLToolkit.Data.DataProvider
{
	public abstract class DataProviderBase
	{
		/// <summary>Name by which DbManager.AddConnectionString refers to the provider.</summary>
		public abstract string Name { get; }

		internal abstract IDataProvider GetLinqProvider();
	}

	public class PostgreSQLDataProvider : DataProviderBase
	{
		public override string Name => "PostgreSQL";

		internal override IDataProvider GetLinqProvider()
		{
			SyncAsyncFactories.Register(typeof(Npgsql.NpgsqlConnection), typeof(Npgsql.NpgsqlTransaction));
			return PostgreSQLTools.GetDataProvider(PostgreSQLVersion.v95);
		}
	}

	public class SQLiteDataProvider : DataProviderBase
	{
		public override string Name => "SQLite";

		internal override IDataProvider GetLinqProvider()
		{
			SyncAsyncFactories.Register(Type.GetType("System.Data.SQLite.SQLiteConnection, System.Data.SQLite"),
				Type.GetType("System.Data.SQLite.SQLiteTransaction, System.Data.SQLite"));
			return SQLiteTools.GetDataProvider(SQLiteProvider.System);
		}
	}
}
