// Stand-in for the X.PagedList package (not served by any registry): only what DataManager calls,
// IPagedList<T> and ToPagedList(pageNumber, pageSize), one page of a query's rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace X.PagedList
{
    public interface IPagedList<out T> : IEnumerable<T>
    {
    }

    public static class PagedListExtensions
    {
        public static IPagedList<T> ToPagedList<T>(this IQueryable<T> source, int pageNumber, int pageSize)
        {
            if (pageNumber < 1) throw new ArgumentOutOfRangeException(nameof(pageNumber));
            if (pageSize < 1) throw new ArgumentOutOfRangeException(nameof(pageSize));
            return new Page<T>(source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList());
        }

        private class Page<T> : IPagedList<T>
        {
            private readonly List<T> _items;
            public Page(List<T> items) { _items = items; }
            public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
        }
    }
}
