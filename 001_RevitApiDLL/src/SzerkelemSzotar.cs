/*
 * Maps a pair of section indices plus a structural type to a family file record, so that members
 * sharing those keys can share one file. Deletefiles removes the files of every record not marked
 * prefabricated.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Line = Autodesk.Revit.DB.Line;
using Transform = Autodesk.Revit.DB.Transform;

namespace RevitApiDLL
{
  #region 11. Szerkelemszótár
  public partial class SzerkelemSzotar
  {
    private readonly ImportFromAxis _fImportObj;
    public readonly Dictionary<RKey, RValue> Dict = new Dictionary<RKey, RValue>();

    public SzerkelemSzotar(ImportFromAxis importobj)
    {
      _fImportObj = importobj;
    }

    public void Add(RKey key, RValue value) => Dict.Add(key, value);
    public bool TryGetValue(RKey key, out RValue value) => Dict.TryGetValue(key, out value);
    public void Deletefiles()
    {
      // Files of prefabricated entries are kept. Dictionary entries are not removed, so a second
      // call targets the same paths again, which File.Delete tolerates for missing files.
      var remove = Dict.Values.Where(v => !v.PreFabricated).ToList();

      foreach(var rValue in remove)
      {
        File.Delete(rValue.FileName);
      }
    }

    public partial struct RKey
    {
      internal readonly int Sect1;
      internal readonly int Sect2;
      internal readonly StructuralType StructType;

      public RKey(StructuralType sType, int s1, int s2)
      {
        Sect1 = s1;
        Sect2 = s2;
        StructType = sType;
      }

      /// <summary>
      /// Equality compares all three fields by value and is order-sensitive, so (Beam,3,7) and
      /// (Beam,7,3) are different keys.
      /// </summary>
      public override bool Equals(object obj)
      {
        if (!(obj is RKey)) return false;

        var key = (RKey)obj;
        return Sect1 == key.Sect1 && Sect2 == key.Sect2 && StructType == key.StructType;
      }

      public override string ToString() => ToString("SzerkelemSzotar");
    }

    public struct RValue
    {
      internal string FileName;
      /// <summary>
      /// Ids of the members that use this record's family file.
      /// </summary>
      internal List<int> FSzerkelemIdList;
      internal bool PreFabricated;
      internal string SymbolBaseName;
      internal StructuralType Type;
    }
  }
  #endregion
}
