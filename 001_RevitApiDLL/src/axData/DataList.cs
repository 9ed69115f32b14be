using System;
using System.Collections.Generic;

namespace axData
{
    /// <summary>
    /// Index-addressed list of imported records; Add returns the index the item got.
    /// </summary>
    public class DataList<D> : List<D>
    {
        public new int Add(D item)
        {
            base.Add(item);
            return Count - 1;
        }
    }

    /// <summary>
    /// Int-keyed store of imported records; the key is taken from the item itself, so a second
    /// item with the same key throws.
    /// </summary>
    public class DataDictionary<D> : Dictionary<int, D>
    {
        private readonly Func<D, int> FKey;

        public DataDictionary(Func<D, int> key)
        {
            FKey = key;
        }

        public void Add(D item) => Add(FKey(item), item);
    }
}
