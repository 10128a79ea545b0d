// Stand-in for BLToolkit's DbManager (BLToolkit.Data): one database connection with LINQ tables,
// CRUD of objects, transactions and plain SQL commands. The work is done by a linq2db DataConnection
// over the provider registered with AddDataProvider (PostgreSQL through Npgsql).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using BLToolkit.Data.DataProvider;
using BLToolkit.Data.Linq;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace BLToolkit.Data
{
	public class DbManager : IDisposable
	{
		static readonly object _sync = new object();
		static readonly Dictionary<string, DataProviderBase> _providers = new Dictionary<string, DataProviderBase>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, DataOptions> _configurations = new Dictionary<string, DataOptions>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The mapping read from BLToolkit's attributes, shared by all connections.</summary>
		internal static readonly MappingSchema Schema = CreateSchema();

		static MappingSchema CreateSchema()
		{
			var schema = new MappingSchema("BLToolkit");
			schema.AddMetadataReader(new LinqMetadataReader());
			return schema;
		}

		public static void AddDataProvider(DataProviderBase dataProvider)
		{
			lock (_sync)
				_providers[dataProvider.Name] = dataProvider;
		}

		/// <summary>Sets the connection string of configuration configurationString, opened by the provider providerName.</summary>
		public static void AddConnectionString(string providerName, string configurationString, string connectionString)
		{
			lock (_sync)
			{
				if (!_providers.TryGetValue(providerName, out var provider))
					throw new ArgumentException("Data provider '" + providerName + "' is not registered (AddDataProvider).", nameof(providerName));
				_configurations[configurationString] = new DataOptions()
					.UseConnectionString(provider.GetLinqProvider(), connectionString)
					.UseMappingSchema(Schema);
			}
		}

		readonly DataConnection _connection;
		DbCommand _command;

		/// <summary>Connection of the configuration "Default".</summary>
		public DbManager()
		{
			DataOptions options;
			// BLToolkit's default constructor can take its connection from the application
			// configuration file. This stub only knows configurations set by AddConnectionString
			// and throws when Default is missing.
			lock (_sync)
				if (!_configurations.TryGetValue("Default", out options))
					throw new InvalidOperationException("Connection string 'Default' is not set (AddConnectionString).");
			_connection = new DataConnection(options);
		}

		public Table<T> GetTable<T>() where T : class
		{
			return new Table<T>(_connection.GetTable<T>());
		}

		#region Объекты

		public int Insert<T>(T obj)
		{
			if (obj is IEnumerable list && !(obj is string))
				return ForEach(list, "Insert");
			return _connection.Insert(obj);
		}

		public int Insert<T>(IEnumerable<T> list)
		{
			return list.Sum(obj => _connection.Insert(obj));
		}

		/// <summary>Inserts the object and returns the key the database generated for it.</summary>
		public object InsertWithIdentity<T>(T obj)
		{
			return _connection.InsertWithIdentity(obj);
		}

		public int Update<T>(T obj)
		{
			if (obj is IEnumerable list && !(obj is string))
				return ForEach(list, "Update");
			return _connection.Update(obj);
		}

		public int Update<T>(IEnumerable<T> list)
		{
			return list.Sum(obj => _connection.Update(obj));
		}

		public int Delete<T>(T obj)
		{
			if (obj is IEnumerable list && !(obj is string))
				return ForEach(list, "Delete");
			return _connection.Delete(obj);
		}

		public int Delete<T>(IEnumerable<T> list)
		{
			return list.Sum(obj => _connection.Delete(obj));
		}

		/// <summary>A collection passed as one object: each item is written by its own type.</summary>
		int ForEach(IEnumerable list, string method)
		{
			var count = 0;
			foreach (var obj in list)
			{
				if (obj == null)
					continue;
				var m = typeof(DbManager).GetMethods()
					.First(x => x.Name == method && x.GetParameters()[0].ParameterType.IsGenericParameter)
					.MakeGenericMethod(obj.GetType());
				count += (int)m.Invoke(this, new[] { obj });
			}
			return count;
		}

		#endregion

		#region Транзакции

		public DbManager BeginTransaction()
		{
			_connection.BeginTransaction();
			return this;
		}

		public DbManager CommitTransaction()
		{
			if (_connection.Transaction != null)
				_connection.CommitTransaction();
			return this;
		}

		/// <summary>Rolls back the open transaction; without one it does nothing.</summary>
		public DbManager RollbackTransaction()
		{
			if (_connection.Transaction != null)
				_connection.RollbackTransaction();
			return this;
		}

		#endregion

		#region Команды SQL

		public DbManager SetCommand(string commandText, params IDbDataParameter[] commandParameters)
		{
			_command = _connection.OpenDbConnection().CreateCommand();
			_command.Transaction = _connection.Transaction;
			_command.CommandText = commandText;
			if (commandParameters != null)
				foreach (var parameter in commandParameters)
					_command.Parameters.Add(parameter);
			return this;
		}

		public IDbDataParameter Parameter(string parameterName, object value)
		{
			using (var command = _connection.OpenDbConnection().CreateCommand())
			{
				var parameter = command.CreateParameter();
				parameter.ParameterName = parameterName;
				parameter.Value = value ?? DBNull.Value;
				return parameter;
			}
		}

		public int ExecuteNonQuery()
		{
			if (_command == null)
				throw new InvalidOperationException("No command is set (SetCommand).");
			using (var command = _command)
			{
				_command = null;
				return command.ExecuteNonQuery();
			}
		}

		#endregion

		public void Close()
		{
			_connection.Close();
		}

		public void Dispose()
		{
			_command?.Dispose();
			_connection.Dispose();
		}
	}
}
