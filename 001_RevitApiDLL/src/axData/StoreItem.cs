/*
 * Wraps one record of a Store<D>, found by its row id, and loads its head, data and tree links
 * lazily through the owning store. Head and Data are fetched on first read and written back
 * through Owner when set. Parent, Left and Right each cache the linked item and fetch it again
 * once the head's stored RID no longer equals the cached item's RowID.
 */
namespace axData
{
    public class StoreItem<D> : StoreRecord<D>
    {
		public Store<D> Owner { get; internal set; }
		public int RID { get; internal set; }

		/// <summary>
		/// The head is read from Owner on first access and cached; the setter replaces the cached
		/// head and asks Owner to save it, and a null value only clears the cache.
		/// </summary>
		public StoreRecordHead Head {
			get {
				if (FHead == null) {
					FHead = Owner.LoadHead(this);
				} 
				return FHead;
			}
			internal set {
				FHead = value;
				if (FHead != null) Owner.SaveHead(this);
			}
		}

		public bool isData { get => FData != null; }
		public D Data { 
			get {
				// The getter returns FData after asking Owner to load. If that load leaves FData
				// null, the getter returns null and every later read tries the load again.
				if (FData == null) Owner.LoadRecord(this);
				return FData;
			}
			internal set {
				FData = value;
				Owner.SaveRecord(this);
			}
		}

		StoreItem<D> FParent = null;
		public StoreItem<D> Parent {
			get {
				if (FParent == null)
					FParent = Owner.GetItem(Head.ParentRID);
				else if (FParent.Head.RowID != Head.ParentRID)
					FParent = Owner.GetItem(Head.ParentRID);
				return FParent;
			}
			internal set {
				// Only the id in Head changes here; FParent is left as it was. The next read of
				// Parent then sees the RowID mismatch and fetches the new item.
				if (Head.ParentRID != value.Head.RowID) {
					Head.ParentRID = value.Head.RowID;
				}
			}
		}

		StoreItem<D> FLeft = null;
		public StoreItem<D> Left
		{
			get {
				if (FLeft == null)
					FLeft = Owner.GetItem(Head.LeftRID);
				else if (FLeft.Head.RowID != Head.LeftRID)
					FLeft = Owner.GetItem(Head.LeftRID);
				return FLeft;
			}
			internal set {
				if (Head.LeftRID != value.Head.RowID) {
					Head.LeftRID = value.Head.RowID;
				}
			}
		}

		public StoreItem<D> FRight = null;
		public StoreItem<D> Right
		{
			get {
				if (FRight == null)
					FRight = Owner.GetItem(Head.RightRID);
				else if (FRight.Head.RowID != Head.RightRID)
					FRight = Owner.GetItem(Head.RightRID);
				return FRight;
			}
			internal set	{
				if (Head.RightRID != value.Head.RowID) {
					Head.RightRID = value.Head.RowID;
				}
			}
		}

		internal static StoreItem<D> LoadRecord(Store<D> ds, int rID) {			
			return new StoreItem<D>(ds, rID);
		}

		public StoreItem(Store<D> ds, int rID) {
			RID = rID;
			Owner = ds;
		}

	}
}
