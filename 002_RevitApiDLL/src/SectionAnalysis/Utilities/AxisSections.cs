/*
 * Loads a section catalogue from Axissections.xml beside the executing assembly and answers
 * lookups over its tree, which runs root, type, subtype, section. If the file is absent, fData
 * stays null and every query returns false or an empty string. GetTypes, GetSubtypes and
 * GetSections address nodes by position, so the indices a caller passes must come from the order
 * GetTypes and GetSubtypes produced. GetSubtypeOfName instead matches types by their TypeID
 * attribute.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace RevitApiDLL.SectionAnalysis.Utilities {
    public class AxisSections {
        /// <summary>
        /// Null when the file did not exist at construction; otherwise the loaded document, which
        /// is public and shared with callers.
        /// </summary>
        public XmlDocument fData;
        private string filename = "";

        public AxisSections() {
            string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            filename = Path.Combine(assemblyDirectory, "Axissections.xml");
            LoadFromXML();
        }

        /// <summary>
        /// XmlDocument.Load throws on malformed XML, so a present but broken file makes the
        /// constructor throw.
        /// </summary>
        private void LoadFromXML() {
            if (!File.Exists(filename)) {
                return;
            }
            fData = new XmlDocument();
            fData.Load(filename);
        }

        /// <summary>
        /// Appends one caption per type node in document order, so a caption's position in the list
        /// equals the type index GetSubtypes and GetSections expect. The list is not cleared first,
        /// so existing entries shift those positions.
        /// </summary>
        public bool GetTypes(ref List<string> List) {
            if (fData == null) {
                return false;
            }
            if (fData.DocumentElement.ChildNodes.Count <= 0) {
                return false;
            }
            // Walks the siblings starting from the root's first child; each node is read for its
            // TypeName attribute.
            for (XmlNode typeNode = fData.DocumentElement.ChildNodes[0]; typeNode != null; typeNode = typeNode.NextSibling) {
                string typeName = typeNode.Attributes["TypeName"].Value;
                string caption;
                switch (typeName) {
                    case "I-szelvények":
                        caption = RevitApiDLL.Resources.strings.Iszelvenyek;
                        break;
                    case "U-szelvények":
                        caption = RevitApiDLL.Resources.strings.Uszelvenyek;
                        break;
                    case "L-szelvények":
                        caption = RevitApiDLL.Resources.strings.Lszelvenyek;
                        break;
                    case "Csőszelvények":
                        caption = RevitApiDLL.Resources.strings.CsoSzelvenyek;
                        break;
                    case "Körszelvények":
                        caption = RevitApiDLL.Resources.strings.KorSzelvenyek;
                        break;
                    case "Téglalapszelvények":
                        caption = RevitApiDLL.Resources.strings.TeglalapSzelvenyek;
                        break;
                    case "C-szelvények":
                        caption = RevitApiDLL.Resources.strings.Cszelvenyek;
                        break;
                    case "Z-szelvények":
                        caption = RevitApiDLL.Resources.strings.Zszelvenyek;
                        break;
                    case "S-szelvények":
                        caption = RevitApiDLL.Resources.strings.Sszelvenyek;
                        break;
                    case "J-szelvények":
                        caption = RevitApiDLL.Resources.strings.Jszelvenyek;
                        break;
                    case "T-szelvények":
                        caption = RevitApiDLL.Resources.strings.Tszelvenyek;
                        break;
                    case "Zártszelvények":
                        caption = RevitApiDLL.Resources.strings.ZartSzelvenyek;
                        break;
                    case "2L-szelvények":
                        caption = RevitApiDLL.Resources.strings.KetLSzelvenyek;
                        break;
                    case "Kiékelt I-szelvények":
                        caption = RevitApiDLL.Resources.strings.KiekeltISzelvenyek;
                        break;
                    case "Nyitott 2U-szelvények":
                        caption = RevitApiDLL.Resources.strings.NyitottKetUSzelvenyek;
                        break;
                    case "Zárt 2U-szelvények":
                        caption = RevitApiDLL.Resources.strings.ZartKetUSzelvenyek;
                        break;
                    case "Egyedi szelvények":
                        caption = RevitApiDLL.Resources.strings.EgyediSzelvenyek;
                        break;
                    default:
                        // An unlisted TypeName aborts the whole call, after captions for the
                        // earlier nodes have already been appended.
                        throw new RevitAxisExportException(RevitApiDLL.Resources.strings.UnhandledFillTree);
                }
                List.Add(caption);
            }
            return true;
        }

        /// <summary>
        /// Index is the zero-based position of a type node, and its subtype names are appended in
        /// document order. That order defines the SubTypeIndex that GetSections accepts.
        /// </summary>
        public bool GetSubtypes(int Index, ref List<string> List) {
            if (fData == null) {
                return false;
            }
            if (fData.DocumentElement.ChildNodes.Count > 0) {
                for (XmlNode subTypeNode = fData.DocumentElement.ChildNodes[Index].ChildNodes[0]; subTypeNode != null; subTypeNode = subTypeNode.NextSibling) {
                    List.Add(subTypeNode.Attributes["SubTypeName"].Value);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the SubTypeName of the first subtype under the type whose TypeID equals MainType
        /// and which holds a section named exactly Name (ordinal, case-sensitive). For example, if
        /// the node with TypeID "2" has its match in its second subtype, that subtype's name is
        /// returned; otherwise the result is "".
        /// </summary>
        public string GetSubtypeOfName(string Name, int MainType) {
            if (fData == null) {
                return "";
            }
            if (fData.DocumentElement.ChildNodes.Count <= 0) {
                return "";
            }
            XmlNode typeNode = fData.DocumentElement.ChildNodes[0];
            while (typeNode != null) {
                int typeId = -1;
                // A TypeID that does not parse as an integer fails TryParse, so that node is
                // skipped rather than throwing.
                if (int.TryParse(typeNode.Attributes["TypeID"].Value, out typeId) && typeId == MainType) {
                    if (typeNode.ChildNodes.Count <= 0) {
                        return "";
                    }
                    for (XmlNode subTypeNode = typeNode.ChildNodes[0]; subTypeNode != null; subTypeNode = subTypeNode.NextSibling) {
                        if (subTypeNode.ChildNodes.Count > 0) {
                            for (XmlNode sectionNode = subTypeNode.ChildNodes[0]; sectionNode != null; sectionNode = sectionNode.NextSibling) {
                                if (sectionNode.Attributes["SectionName"].Value == Name) {
                                    return subTypeNode.Attributes["SubTypeName"].Value;
                                }
                            }
                        }
                    }
                    // Only the first type node with a matching TypeID is searched; later nodes
                    // with the same id are never reached.
                    return "";
                }
                typeNode = typeNode.NextSibling;
            }
            return "";
        }

        /// <summary>
        /// TypeIndex and SubTypeIndex are positions paired with the lists from GetTypes and
        /// GetSubtypes; the section names under that subtype are appended in document order.
        /// </summary>
        public bool GetSections(int TypeIndex, int SubTypeIndex, ref List<string> List) {
            if (fData == null) {
                return false;
            }
            if (fData.DocumentElement.ChildNodes.Count > 0) {
                for (XmlNode sectionNode = fData.DocumentElement.ChildNodes[TypeIndex].ChildNodes[SubTypeIndex].ChildNodes[0]; sectionNode != null; sectionNode = sectionNode.NextSibling) {
                    List.Add(sectionNode.Attributes["SectionName"].Value);
                }
                return true;
            }
            return false;
        }
    }
}
