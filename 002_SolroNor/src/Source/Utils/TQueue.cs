using System.Collections.Generic;
using System.Threading;

namespace SolroNor.Source.Utils
{
    /// <summary>
    /// Потокобезопасная очередь ограниченного размера: чтение ждёт элемент не дольше заданного времени.
    /// </summary>
    public class TQueue<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly int _maxSize;

        public TQueue(int maxSize)
        {
            _maxSize = maxSize;
        }

        /// <summary>
        /// Ждёт места в очереди, если она полна.
        /// </summary>
        public void Enqueue(T item)
        {
            lock (_queue)
            {
                while (_queue.Count >= _maxSize)
                    Monitor.Wait(_queue);
                _queue.Enqueue(item);
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>
        /// Ждёт элемент до timeout мс; если его нет, item = default и возвращается false.
        /// </summary>
        public bool Dequeue(out T item, int timeout)
        {
            lock (_queue)
            {
                if (_queue.Count == 0)
                    Monitor.Wait(_queue, timeout);
                if (_queue.Count == 0)
                {
                    item = default(T);
                    return false;
                }
                item = _queue.Dequeue();
                Monitor.PulseAll(_queue);
                return true;
            }
        }
    }
}
