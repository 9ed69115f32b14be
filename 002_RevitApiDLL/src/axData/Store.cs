namespace axData
{
  /// <summary>
  /// Kinds of change passed to IStoreListener.
  /// </summary>
  public enum StoreChangeType { Create, Insert, Delete, Update, Drop }
  /// <summary>Function for comparing two index keys</summary>
  public delegate int StoreIndexKeyComparatorDelegate<K>(K K1, K K2, int CompareLevel = 0);
  /// <summary>Function generating a key to the index from a datasource</summary>
  public delegate K StoreIndexKeyGeneratorDelegate<K, D>(D data);
  /// <summary>a filter to thin data from an index btree</summary>
  public delegate bool StoreFilterDelegate<D>(D data);
  /// <summary>
  /// interface to listen to store changes.
  /// </summary>
  public interface IStoreListener<D>
  {
    /// <summary>
    /// Called before a change, with the boolean result returned to the store; oldItem and newItem
    /// default to default(D) when not supplied, for example on Create.
    /// </summary>
    bool BeforeChange(StoreChangeType change, D oldItem = default(D), D newItem = default(D));
    /// <summary>
    /// Called after the change has been made.
    /// </summary>
    void AfterChange(StoreChangeType change, D oldItem = default(D), D newItem = default(D));
  }
}
