/*
 * Reads a steel-section catalogue from an XML file beside the executing assembly and answers
 * lookups against its three-level tree: type nodes (attributes TypeName and TypeID), subtype nodes
 * (SubTypeName) and section nodes (SectionName). The constructor loads the file once into fData,
 * which every query reads. GetTypes, GetSubtypes and GetSections address the tree by child
 * position, while GetSubtypeOfName matches the integer in TypeID instead. The list queries append
 * to the caller's list and return false when no document is loaded. SectionShapeRec separately
 * turns a Revit StructuralSectionShape into a localized display string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace RevitApiDLL
{
    /// <summary>
    /// Holds one Revit section shape and exposes a localized label for it; the label is recomputed
    /// from the stored shape on every read of Name.
    /// </summary>
    public class SectionShapeRec
    {
        #region --- Class implementation ---

        /// <summary>
        /// Maps the stored shape to its resource string; only the sixteen shapes listed have a
        /// label.
        /// </summary>
        public string Name
        {
            get
            {
                switch(this._Shape)
                {
                    case StructuralSectionShape.CParallelFlange:
                        {
                            return RevitApiDLL.Resources.strings.CParFlane;
                        }
                    case StructuralSectionShape.CSlopedFlange:
                        {
                            return RevitApiDLL.Resources.strings.CSlopedFlange;
                        }
                    case StructuralSectionShape.IParallelFlange:
                        {
                            return RevitApiDLL.Resources.strings.IParFlange;
                        }
                    case StructuralSectionShape.ISlopedFlange:
                        {
                            return RevitApiDLL.Resources.strings.ISLopeFlange;
                        }
                    case StructuralSectionShape.ISplitParallelFlange:
                        {
                            return RevitApiDLL.Resources.strings.ISplitParFlange;
                        }
                    case StructuralSectionShape.ISplitSlopedFlange:
                        {
                            return RevitApiDLL.Resources.strings.ISplitSlopeFlange;
                        }
                    case StructuralSectionShape.IWelded:
                        {
                            return RevitApiDLL.Resources.strings.IWelded;
                        }
                    case StructuralSectionShape.IWideFlange:
                        {
                            return RevitApiDLL.Resources.strings.IWideFlange;
                        }
                    case StructuralSectionShape.LAngle:
                        {
                            return RevitApiDLL.Resources.strings.LAngle;
                        }
                    case StructuralSectionShape.PipeStandard:
                        {
                            return RevitApiDLL.Resources.strings.PipeStandard;
                        }
                    case StructuralSectionShape.RectangleHSS:
                        {
                            return RevitApiDLL.Resources.strings.RectHSS;
                        }
                    case StructuralSectionShape.RectangleParameterized:
                        {
                            return RevitApiDLL.Resources.strings.RectPar;
                        }
                    case StructuralSectionShape.RectangularBar:
                        {
                            return RevitApiDLL.Resources.strings.RectBar;
                        }
                    case StructuralSectionShape.RoundBar:
                        {
                            return RevitApiDLL.Resources.strings.RoundBar;
                        }
                    case StructuralSectionShape.RoundHSS:
                        {
                            return RevitApiDLL.Resources.strings.RoundHSS;
                        }
                    case StructuralSectionShape.StructuralTees:
                        {
                            return RevitApiDLL.Resources.strings.StructuralTees;
                        }
                    // Any other shape, including the enum's default value, yields an empty string
                    // rather than an exception.
                    default:
                        {
                            return "";  
                        }
                }
            }
        }

        /// <summary>
        /// Changing Value changes what Name returns, since no label is cached.
        /// </summary>
        public StructuralSectionShape Value
        {
            get { return _Shape; }
            set { _Shape = value; }
        }

        #endregion

        #region --- Class memebers ---

        StructuralSectionShape _Shape;

        #endregion

    }

    public class AxisSections
    {
        #region --- Class implementation ---

        /// <summary>
        /// The catalogue path is the directory of the DLL itself, so Axissections.xml must be
        /// deployed next to it; loading happens here, once, and later changes to the file are not
        /// seen.
        /// </summary>
        public AxisSections()
        {
            //Tegye az assembly helyére
            string AppPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            filename = System.IO.Path.Combine(AppPath, "Axissections.xml");
            LoadFromXML();
        }

        /// <summary>
        /// A missing file is not an error: fData stays null, and every query method checks for that
        /// and returns false or an empty string. If the file exists, XmlDocument.Load throws on
        /// malformed XML, so that exception leaves the constructor.
        /// </summary>
        void LoadFromXML()
        {
            if (!System.IO.File.Exists(filename))
                return;
            fData = new System.Xml.XmlDocument();
            fData.Load(filename);
        }

        /// <summary>
        /// Walks the root's children in document order, translates each TypeName into a resource
        /// string and appends it to List. Nothing is cleared first, so when List starts empty, each
        /// entry's position equals the child index that GetSubtypes and GetSections expect as their
        /// type index.
        /// </summary>
        public bool GetTypes(ref List<string> List)
        {
            if (fData == null)
            {
                return false;
            }

            // A loaded document with no type nodes reports false and leaves List unchanged.
            if (!(fData.DocumentElement.ChildNodes.Count > 0))
                return false;

            XmlNode n = fData.DocumentElement.ChildNodes[0];
            while (n != null)
            {
                // The raw attribute text is matched exactly against the fixed catalogue names
                // below.
                string S = n.Attributes["TypeName"].Value;
                string mainName;
                switch (S)
                {
                    case "I-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Iszelvenyek;
                            break;
                        }
                    case "U-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Uszelvenyek;
                            break;
                        }
                    case "L-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Lszelvenyek;
                            break;
                        }
                    case "Csőszelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.CsoSzelvenyek;
                            break;
                        }
                    case "Körszelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.KorSzelvenyek;
                            break;
                        }
                    case "Téglalapszelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.TeglalapSzelvenyek;
                            break;
                        }
                    case "C-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Cszelvenyek;
                            break;
                        }
                    case "Z-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Zszelvenyek;
                            break;
                        }
                    case "S-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Sszelvenyek;
                            break;
                        }
                    case "J-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Jszelvenyek;
                            break;
                        }
                    case "T-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.Tszelvenyek;
                            break;
                        }
                    case "Zártszelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.ZartSzelvenyek;
                            break;
                        }
                    case "2L-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.KetLSzelvenyek;
                            break;
                        }
                    case "Kiékelt I-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.KiekeltISzelvenyek;
                            break;
                        }
                    case "Nyitott 2U-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.NyitottKetUSzelvenyek;
                            break;
                        }
                    case "Zárt 2U-szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.ZartKetUSzelvenyek;
                            break;
                        }
                    case "Egyedi szelvények":
                        {
                            mainName = RevitApiDLL.Resources.strings.EgyediSzelvenyek;
                            break;
                        }
                    // An unrecognised TypeName aborts the walk with an exception; names appended
                    // for earlier nodes stay in List.
                    default:
                        {
                            throw new RevitAxisExportException(RevitApiDLL.Resources.strings.UnhandledFillTree);
                        }
                }
                List.Add(mainName);
                n = n.NextSibling;
            }
            return true;     
        }

        /// <summary>
        /// Index is a position among the root's children (as produced by GetTypes), not a TypeID
        /// value. Every SubTypeName under that type node is appended to List in document order.
        /// </summary>
        public bool GetSubtypes(int Index, ref List<string> List)
        {
            if (fData == null)
            {
                return false;
            }
            if (fData.DocumentElement.ChildNodes.Count > 0)
            {
                XmlNode n = fData.DocumentElement.ChildNodes[Index].ChildNodes[0];
                while (n != null)
                {
                    List.Add(n.Attributes["SubTypeName"].Value);
                    n = n.NextSibling;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Finds which subtype of a main type contains a section called Name and returns that
        /// subtype's SubTypeName. MainType is compared with the parsed TypeID attribute, not with a
        /// child position. Returns an empty string when no document is loaded, the type is absent
        /// or empty, or no section matches.
        /// </summary>
        public string GetSubtypeOfName(string Name, int MainType)
        {
            if (fData == null)
            {
                return "";
            }
            if (fData.DocumentElement.ChildNodes.Count > 0)
            {
                XmlNode m = fData.DocumentElement.ChildNodes[0];

                while (m != null)
                {
                    int Index = -1;
                    // Type nodes whose TypeID is not an integer are skipped instead of failing the
                    // search.
                    if (int.TryParse(m.Attributes["TypeID"].Value, out Index))
                    {
                        if (Index == MainType)
                        {
                            // A matching type node with no subtypes ends the search at once, even
                            // if a later node carries the same TypeID.
                            if (!(m.ChildNodes.Count > 0))
                                return "";
                            XmlNode n = m.ChildNodes[0];
                            int j = 0;
                            while (n != null)
                            {
                                if (n.ChildNodes.Count > 0)
                                {
                                    XmlNode f = n.ChildNodes[0];
                                    while (f != null)
                                    {
                                        // The comparison is ordinal and case-sensitive, and the
                                        // first matching section in document order wins.
                                        if (f.Attributes["SectionName"].Value == Name)
                                        {
                                            return n.Attributes["SubTypeName"].Value;
                                        }
                                        f = f.NextSibling;
                                    }
                                }
                                n = n.NextSibling;
                                j++;
                            }
                            // Only the first type node with the requested TypeID is searched;
                            // reaching here means none of its sections matched.
                            return "";
                        }
                        else
                            m = m.NextSibling;
                    }
                    else
                        m = m.NextSibling;
                }
                return "";
            }
            else
                return "";
        }

        /// <summary>
        /// Both indices are positions: TypeIndex among the root's children and SubTypeIndex among
        /// that type's children, the same order GetTypes and GetSubtypes report. Every SectionName
        /// under that subtype is appended to List.
        /// </summary>
        public bool GetSections(int TypeIndex, int SubTypeIndex, ref List<string> List)
        {
            if (fData == null)
            {
                return false;
            }
            if (fData.DocumentElement.ChildNodes.Count > 0)
            {
                XmlNode n = fData.DocumentElement.ChildNodes[TypeIndex].ChildNodes[SubTypeIndex].ChildNodes[0];
                while (n != null)
                {
                    List.Add(n.Attributes["SectionName"].Value);
                    n = n.NextSibling;
                }
                return true;
            }
            else
                return false;
        }

        #endregion

        #region --- Class memebers ---

        /// <summary>
        /// Full path of the catalogue, fixed by the constructor.
        /// </summary>
        string filename = "";
        /// <summary>
        /// The loaded catalogue, or null when the file was absent; the query methods read whatever
        /// document this holds at call time.
        /// </summary>
        public XmlDocument fData = null;

        #endregion
    }
}
