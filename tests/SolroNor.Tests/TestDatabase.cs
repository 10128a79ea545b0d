using System;
using System.IO;
using System.Linq;
using BLToolkit.Data;
using BLToolkit.Data.DataProvider;
using Npgsql;
using Xunit;

// Mono's WinForms keeps one X11 connection for the process: windows made on two test threads at once break it
// (BadWindow, a dialog never closed). The collections therefore run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolroNor.Tests
{
	/// <summary>
	/// A fresh PostgreSQL database (solronor_test_&lt;random&gt;) built from the wizard's schema scripts
	/// (006_WizardUpdater/src/Scripts: DataBaseCreateScript_PSQL.sql, then update_views_fendevik.sql),
	/// registered as the "Default" connection of FendevikDB as FormMain does (FendevikDB.RegisterDataProviderPostgreSQL is
	/// AddDataProvider(new PostgreSQLDataProvider()), then AddConnectionString). Dropped at the end.
	/// Server: env SOLRONOR_TEST_PG, or postgres/postgres on 127.0.0.1:5432.
	/// </summary>
	public sealed class TestDatabase : IDisposable
	{
		public static readonly string Server = Environment.GetEnvironmentVariable("SOLRONOR_TEST_PG")
			?? "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres";

		/// <summary>The scripts the wizard runs for a new database, in its order.</summary>
		static readonly string[] Scripts = { "DataBaseCreateScript_PSQL.sql", "update_views_fendevik.sql" };

		public string Name { get; } = "solronor_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);

		public string ConnectionString { get; }

		public TestDatabase()
		{
			ExecuteOnServer("CREATE DATABASE " + Name);
			ConnectionString = new NpgsqlConnectionStringBuilder(Server) { Database = Name, Pooling = false }.ConnectionString;
			var dir = Path.Combine(RepositoryRoot(), "006_WizardUpdater", "src", "Scripts");
			using (var connection = new NpgsqlConnection(ConnectionString))
			{
				connection.Open();
				foreach (var script in Scripts.Select(s => Path.Combine(dir, s)).Where(File.Exists))
					using (var command = new NpgsqlCommand(File.ReadAllText(script), connection))
						command.ExecuteNonQuery();
			}
			DbManager.AddDataProvider(new PostgreSQLDataProvider());
			DbManager.AddConnectionString("PostgreSQL", "Default", ConnectionString);
		}

		/// <summary>Runs a query with one parameter @id in the test database and gives its first value.</summary>
		public object Scalar(string sql, object id)
		{
			using (var connection = new NpgsqlConnection(ConnectionString))
			{
				connection.Open();
				using (var command = new NpgsqlCommand(sql, connection))
				{
					command.Parameters.AddWithValue("id", id);
					return command.ExecuteScalar();
				}
			}
		}

		static void ExecuteOnServer(string sql)
		{
			var cs = new NpgsqlConnectionStringBuilder(Server) { Database = "postgres", Pooling = false }.ConnectionString;
			using (var connection = new NpgsqlConnection(cs))
			{
				connection.Open();
				using (var command = new NpgsqlCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		static string RepositoryRoot()
		{
			var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "SolroNor.slnx")))
				dir = dir.Parent;
			return dir?.FullName ?? throw new DirectoryNotFoundException("SolroNor.slnx not found above " + AppDomain.CurrentDomain.BaseDirectory);
		}

		public void Dispose()
		{
			ExecuteOnServer("DROP DATABASE IF EXISTS " + Name + " WITH (FORCE)");
		}
	}

	/// <summary>Tests that use the database: one database for all, run one after another (the "Default" connection is global).</summary>
	[CollectionDefinition("Database")]
	public class DatabaseCollection : ICollectionFixture<TestDatabase>
	{
	}
}
