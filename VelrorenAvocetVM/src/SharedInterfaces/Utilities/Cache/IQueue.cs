/*
 * Queue contract keyed by Guid. Enqueue returns an id used by the indexer, Remove and Contains,
 * and ItemAdded signals each addition.
 */
using System;
using System.Collections.Generic;

namespace SharedInterfaces.Utilities.Cache
{
    public interface IQueue<T>
    {
        event EventHandler ItemAdded;
        int Count { get; }
        void Clear();
        Guid Enqueue(T item);
        T Dequeue();
        Guid TryDequeue(out T item);
        T Peek();
        List<T> ToList();
        T this[Guid id] { get; set;}
        bool Remove(Guid id);
        bool Contains(Guid id);
    }
}
