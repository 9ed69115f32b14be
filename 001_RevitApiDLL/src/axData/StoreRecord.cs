using System.Collections.Generic;

namespace axData
{
    /// <summary>
    /// Tree links of a stored row; row IDs start at 1, and 0 means no row.
    /// </summary>
    public class StoreRecordHead
    {
        public int RowID { get; internal set; }
        public int ParentRID;
        public int LeftRID;
        public int RightRID;
    }

    public class StoreRecord<D>
    {
        protected internal StoreRecordHead FHead;
        protected internal D FData;
    }

    /// <summary>
    /// In-memory row store behind StoreItem: saving to a row ID past the end adds the rows up to it.
    /// </summary>
    public class Store<D>
    {
        private readonly List<StoreRecord<D>> FRows = new List<StoreRecord<D>>();

        public StoreItem<D> GetItem(int rID) => rID > 0 && rID <= FRows.Count ? StoreItem<D>.LoadRecord(this, rID) : null;

        internal StoreRecordHead LoadHead(StoreItem<D> item) => Row(item.RID).FHead;
        internal void SaveHead(StoreItem<D> item) => Row(item.RID).FHead = item.FHead;
        internal void LoadRecord(StoreItem<D> item) => item.FData = Row(item.RID).FData;
        internal void SaveRecord(StoreItem<D> item) => Row(item.RID).FData = item.FData;

        private StoreRecord<D> Row(int rID)
        {
            while (FRows.Count < rID)
                FRows.Add(new StoreRecord<D> { FHead = new StoreRecordHead { RowID = FRows.Count + 1 } });
            return FRows[rID - 1];
        }
    }
}
