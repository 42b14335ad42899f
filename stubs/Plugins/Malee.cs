// Stand-in for the Malee ReorderableList plug-in (an inspector list); not the real thing.
// ReorderableArray is a plain list with Length, Count, the indexer and Add.
using System;
using System.Collections.Generic;

namespace Malee
{
    [Serializable]
    public class ReorderableArray<T>
    {
        public List<T> array = new List<T>();

        public int Length { get { return array.Count; } }
        public int Count { get { return array.Count; } }
        public T this[int index] { get { return array[index]; } }

        public void Add(T item)
        {
            array.Add(item);
        }
    }

    public class ReorderableAttribute : Attribute
    {
        public bool paginate;
    }
}
