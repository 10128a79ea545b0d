// Part of the BLToolkit stand-in. Under Mono, System.Data's DbConnection/DbTransaction have the async methods of
// .NET Core (BeginTransactionAsync, DisposeAsync) returning Mono's own ValueTask, while linq2db is built against
// the ValueTask of the System.Threading.Tasks.Extensions package: linq2db's reflected async wrappers then fail to
// build ("ValueTask`1 cannot be used for ValueTask`1") on the first connection. This registers linq2db's plain
// wrappers (async calls run the sync methods) for the provider's connection and transaction types instead.
using System;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BLToolkit.Data
{
	internal static class SyncAsyncFactories
	{
		const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static void Register(Type connectionType, Type transactionType)
		{
			var assembly = typeof(LinqToDB.Data.DataConnection).Assembly;
			var factory = assembly.GetType("LinqToDB.Internal.Async.AsyncFactory");
			Register(factory, "RegisterConnectionFactory", connectionType, typeof(DbConnection),
				assembly.GetType("LinqToDB.Internal.Async.AsyncDbConnection"), assembly.GetType("LinqToDB.Internal.Async.IAsyncDbConnection"));
			Register(factory, "RegisterTransactionFactory", transactionType, typeof(DbTransaction),
				assembly.GetType("LinqToDB.Internal.Async.AsyncDbTransaction"), assembly.GetType("LinqToDB.Internal.Async.IAsyncDbTransaction"));
		}

		static void Register(Type factory, string method, Type type, Type baseType, Type wrapper, Type wrapperInterface)
		{
			var register = factory?.GetMethod(method, Static);
			var ctor = wrapper?.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == baseType);
			if (register == null || ctor == null || wrapperInterface == null || type == null)
				return;
			var p = Expression.Parameter(baseType, "x");
			var create = Expression.Lambda(typeof(Func<,>).MakeGenericType(baseType, wrapperInterface),
				Expression.Convert(Expression.New(ctor, p), wrapperInterface), p).Compile();
			register.MakeGenericMethod(type).Invoke(null, new object[] { create });
		}
	}
}
