// Stand-in for BLToolkit's Table<T> (BLToolkit.Data.Linq): a LINQ table of a DbManager. Queries on it are
// translated to SQL by linq2db (joins, orderby, Count, First, Contains as IN ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqToDB;

namespace BLToolkit.Data.Linq
{
	public class Table<T> : IQueryable<T>
	{
		internal ITable<T> Inner { get; }

		internal Table(ITable<T> inner)
		{
			Inner = inner;
		}

		public Type ElementType => Inner.ElementType;
		public Expression Expression => Inner.Expression;
		public IQueryProvider Provider => Inner.Provider;

		public IEnumerator<T> GetEnumerator() => Inner.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
