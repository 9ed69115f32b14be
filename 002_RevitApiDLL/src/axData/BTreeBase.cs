/*
 * Node colours, three-way compare results, and key-compare and index-visit delegates.
 */
namespace axData
{
  public enum BBTreeColor
  {
    Black,
    Red
  }
  public enum BBTreeCompareResult { Less, Equal, More }
  public delegate BBTreeCompareResult BBTreeComparator<K>(K Item1, K Item2);
  public delegate void BBTreeTraverseProc(int ItemIndex);
}
