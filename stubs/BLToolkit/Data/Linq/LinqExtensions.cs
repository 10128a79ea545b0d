// Stand-in for BLToolkit's LINQ DML extensions (BLToolkit.Data.Linq): query.Delete(), table.Delete(predicate),
// query.Set(x => x.P, value).Update(), run as DELETE / UPDATE statements by linq2db.
using System;
using System.Linq;
using System.Linq.Expressions;
using L = LinqToDB.LinqExtensions;

namespace BLToolkit.Data.Linq
{
	/// <summary>An UPDATE being built: the rows of a query and the values to set.</summary>
	public interface IUpdatable<T>
	{
	}

	internal sealed class Updatable<T> : IUpdatable<T>
	{
		internal readonly LinqToDB.Linq.IUpdatable<T> Inner;

		internal Updatable(LinqToDB.Linq.IUpdatable<T> inner)
		{
			Inner = inner;
		}
	}

	public static class LinqExtensions
	{
		static IQueryable<T> Source<T>(IQueryable<T> source)
		{
			return source is Table<T> table ? table.Inner : source;
		}

		public static int Delete<T>(this IQueryable<T> source)
		{
			return L.Delete(Source(source));
		}

		public static int Delete<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate)
		{
			return L.Delete(Source(source), predicate);
		}

		public static IUpdatable<T> Set<T, TV>(this IQueryable<T> source, Expression<Func<T, TV>> extract, TV value)
		{
			return new Updatable<T>(L.Set(Source(source), extract, value));
		}

		public static IUpdatable<T> Set<T, TV>(this IUpdatable<T> source, Expression<Func<T, TV>> extract, TV value)
		{
			return new Updatable<T>(L.Set(((Updatable<T>)source).Inner, extract, value));
		}

		public static int Update<T>(this IUpdatable<T> source)
		{
			return L.Update(((Updatable<T>)source).Inner);
		}
	}
}
