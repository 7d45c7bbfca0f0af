/*
 * Keeps at most a set number of the newest items in a ConcurrentQueue, dropping the oldest on each
 * Enqueue, and records the last item added in Last.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace MD2400v3.Data
{
    public class FixedSizedQueue<T>
    {
        ConcurrentQueue<T> mQueue = new ConcurrentQueue<T>();

        private int mLimit;
        public T Last { get; private set; }
        public bool ForceQueue { get; set; }
        public int Count
        {
            get
            {
                return mQueue.Count;
            }
        }

        public FixedSizedQueue(int limit)
        {
            mLimit = limit;
            Last = default(T);
            ForceQueue = false;
        }

        public void Clear()
        {
            while (mQueue.TryDequeue(out _)) { }
        }

        public void Enqueue(T obj)
        {
            Last = obj;

            // Trimming runs after the add, so with a limit of 3 a fourth item pushes out the
            // first; a limit of zero or less leaves the queue empty, while Last still holds the
            // item.
            mQueue.Enqueue(obj);
            while (mQueue.Count > mLimit && mQueue.TryDequeue(out T result)) ;
        }

        public List<T> List()
        {
            return mQueue.ToList();
        }
    }
}
