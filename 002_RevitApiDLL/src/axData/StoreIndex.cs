using System.Linq;

namespace axData
{
    /// <summary>
    /// The store index abstract class.
    /// </summary>
    public abstract class StoreIndex<K, D> : IStoreListener<D>
    {
        /// <summary>
        /// Builds the index
        /// </summary>
        protected abstract bool BuildIndex();
        /// <summary>
        /// Generator deleaget which generates the key values from the data values.
        /// </summary>
        protected StoreIndexKeyGeneratorDelegate<K, D> FKeyGenerator;
        /// <summary>
        /// Compares two item. 
        /// </summary>
        /// <param name="x">Left key</param>
        /// <param name="y">Right key</param>
        /// <returns>If the items are the same the result is zero, if x is "bigger" posite value, if y is higher the result is negative.</returns>
        public abstract int Compare(K x, K y, int CompareLevel = 0);

        /// <summary>
        /// Returns the store of the index 
        /// </summary>
        public Store<D> Data
        {
            get;
            private set;
        }
        /// <summary>
        /// TThe constructor of the class. T
        /// </summary>
        /// <param name="data">The store object to index</param>
        /// <param name="keyGenerator">The key generator delegate. It generates the key from a data item.</param>
        public StoreIndex(Store<D> data, StoreIndexKeyGeneratorDelegate<K, D> keyGenerator)
        {
            // The constructor sets Data and FKeyGenerator before calling BuildIndex, because a
            // derived BuildIndex reads both. Its returned bool is discarded, so IsIndexed is the
            // only sign of the outcome.
            Data = data;

            FKeyGenerator = keyGenerator;
            BuildIndex();
        }
        /// <summary>
        /// It is true if the store was indexed during last operation.
        /// </summary>
        public bool IsIndexed { get; protected set; }



        /// <summary>
        /// Generates the key for the item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The key assotiated with the item</returns>
        public K GenarateKey(D item)
        {
            return FKeyGenerator(item);
        }
    }

    /// <summary>
    /// A lazily loaded record of a Store. The head and data are fetched from Owner on first access,
    /// and the tree links are resolved by row ID.
    /// </summary>
    public class StoreItem<D> : StoreRecord<D>
    {

		public Store<D> Owner
        {
            get;
            internal set;
        }
        public int RID
        {
            get;
            internal set;
        }


        public StoreRecordHead Head
        {
            get
            {
                // The head loads once and is cached. Later changes to the stored head are not
                // re-read.
                if (FHead == null)
                {
                    FHead = Owner.LoadHead(this);
                }
                return FHead;
            }
            internal set
            {
                // Assigning Head replaces the cached head and writes it back through Owner. A null
                // value only clears the cache.
                FHead = value;
                if (FHead != null)
                {
                    Owner.SaveHead(this);
                }
            }
        }

        public bool isData
        {
            get
            {
                return FData != null;
            }
        }

        public D Data
        {
            get
            {
                // A null FData triggers a load on each read, so a record whose data is null goes
                // back to Owner every time.
                if (FData == null)
                {
                    Owner.LoadRecord(this);
                }
                return FData;
            }
            internal set
            {
                // Every assignment is saved through Owner immediately, including a null value.
                FData = value;
                Owner.SaveRecord(this);
            }
        }

        private StoreItem<D> FParent;

        public StoreItem<D> Parent
        {
            get
            {
                if (FParent == null)
                {
                    FParent = Owner.GetItem(Head.ParentRID);
                }
                else
                {
                    // The cached parent is revalidated against Head.ParentRID on each read, so
                    // changing the head's link redirects Parent without clearing FParent.
                    if (FParent.Head.RowID != Head.ParentRID)
                    {
                        FParent = Owner.GetItem(Head.ParentRID);
                    }
                }
                return FParent;
            }
            internal set
            {
                // Only the head's row ID is written here, and FParent is refreshed lazily by the
                // getter. A null value throws.
                if (Head.ParentRID != value.Head.RowID)
                {
                    Head.ParentRID = value.Head.RowID;
                }
            }
        }
        private StoreItem<D> FLeft;

        public StoreItem<D> Left
        {
            get
            {
                if (FLeft == null)
                {
                    FLeft = Owner.GetItem(Head.LeftRID);
                }
                else
                {
                    // The cache check mirrors Parent: a stale FLeft is replaced when LeftRID
                    // changes.
                    if (FLeft.Head.RowID != Head.LeftRID)
                    {
                        FLeft = Owner.GetItem(Head.LeftRID);
                    }
                }
                return FLeft;
            }
            internal set
            {
                if (Head.LeftRID != value.Head.RowID)
                {
                    Head.LeftRID = value.Head.RowID;
                }
            }
        }
        /// <summary>
        /// Unlike FParent and FLeft, this cache is public, so outside code can set it. The Right
        /// getter still replaces it whenever its row ID differs from RightRID.
        /// </summary>
        public StoreItem<D> FRight;

        public StoreItem(Store<D> ds, int rID) 
        {
            RID = rID;
            Owner = ds;
        }

        public StoreItem<D> Right
        {
            get
            {
                if (FRight == null)
                {
                    FRight = Owner.GetItem(Head.RightRID);
                }
                else
                {
                    if (FRight.Head.RowID != Head.RightRID)
                    {
                        FRight = Owner.GetItem(Head.RightRID);
                    }
                }
                return FRight;
            }
            internal set
            {
                if (Head.RightRID != value.Head.RowID)
                {
                    Head.RightRID = value.Head.RowID;
                }
            }
        }

        /// <summary>
        /// Creates only the shell. Head and Data are loaded on first access.
        /// </summary>
        internal static StoreItem<D> LoadRecord(Store<D> ds, int rID)
        {
            return new StoreItem<D>(ds, rID);
        }

        
       
    }
}
