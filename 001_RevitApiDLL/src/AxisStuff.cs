/*
 * Loads a catalogue of named materials from Axismats.xml beside the executing assembly and answers
 * queries on it by standard, by material type or by both. Each AxisMaterials instance reads the
 * file once in its constructor, mapping each group's Standard code through GetStandard and turning
 * each child into an AxisMaterial. Separately, the static FillSupportedStandards builds the list
 * of selectable standards from an integer and keeps it in the shared supportedStandards field,
 * while Titles and MaterialTypeNames hold display strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Runtime.Serialization;
using RevitApiDLL.Resources;

namespace RevitApiDLL;

/// <summary>
/// A data contract, so these three fields serialize with DataContractSerializer; LoadFromXML fills
/// one for each catalogue child.
/// </summary>
[DataContract]
public class AxisMaterial
{
    [DataMember]
    public string Name;

    [DataMember]
    public AxisMaterialType TypeCode;

    [DataMember]
    public AxisStandard Standard;
}

public class AxisMaterials
{
    /// <summary>
    /// Entries line up by position with the 27-item array that FillSupportedStandards returns when
    /// en is below 1700, so one index picks matching items in both; for other values of en the
    /// array is shorter and the positions shift.
    /// </summary>
    public static List<string> Titles = new List<string>()
    {
        "Eurocode", 
        "DIN",
        strings.HungarianST,
        "STAS",
        "NEN", 
        "SIA",
        strings.ItalianST,
        "Eurocode [A]", 
        "Eurocode [D]",
        "Eurocode [UK]",
        "Eurocode [NL]",
        "Eurocode [B]",
        "Eurocode [FIN]",
        "Eurocode [HU]",
        "Eurocode [RO]",
        "Eurocode [CZ]",
        "Eurocode [SK]",
        "Eurocode [PL]",
        "Eurocode [DK]",
        "Eurocode [S]",
        "US",
        strings.CanadianNBCC1995ST, 
        strings.CanadianNBCC2010ST, strings.CanadianSCAS606ST,
        "Eurocode [LV]",
        "Eurocode [NO]",
        "Eurocode [GR]",
        
    };

    public static List<string> MaterialTypeNames = new List<string>()
    {
        strings.Miscellaneous,
        strings.Steel,
        strings.Concrete,
        strings.Wood,
        strings.Aluminium,
        strings.Brick
    };
    
    /// <summary>
    /// Stays empty until FillSupportedStandards runs; because the field is static, every reader
    /// sees the last list built.
    /// </summary>
    public static AxisStandard[] supportedStandards = [];

    /// <summary>
    /// The list grows in a fixed order, and two thresholds on en add optional entries: below 1700
    /// inserts four standards right after easEC, and above 1703 appends easEC_NP and easEC_UNE.
    /// Example: en 1650 gives 27 entries, en 1701 gives 23 and en 1710 gives 25.
    /// </summary>
    public static AxisStandard[] FillSupportedStandards(int en)
    {
        var ss = new List<AxisStandard> { AxisStandard.easEC };

        if (en < 1700)
        {
            ss.Add(AxisStandard.easDIN);
            ss.Add(AxisStandard.easMSZ);
            ss.Add(AxisStandard.easSTAS);
            ss.Add(AxisStandard.easNEN);
        }

        ss.Add(AxisStandard.easSIA);
        ss.Add(AxisStandard.easITA);


        ss.Add(AxisStandard.easEC_A);
        ss.Add(AxisStandard.easEC_D);
        ss.Add(AxisStandard.easEC_UK);
        ss.Add(AxisStandard.easEC_NL);
        ss.Add(AxisStandard.easEC_B);
        ss.Add(AxisStandard.easEC_FIN);
        ss.Add(AxisStandard.easEC_HU);
        ss.Add(AxisStandard.easEC_RO);
        ss.Add(AxisStandard.easEC_CZ);
        ss.Add(AxisStandard.easEC_SK);
        ss.Add(AxisStandard.easEC_PL);
        ss.Add(AxisStandard.easEC_DK);
        ss.Add(AxisStandard.easEC_S);


        ss.Add(AxisStandard.easUS);

        ss.Add(AxisStandard.easCA_NBCC1995);
        ss.Add(AxisStandard.easCA_NBCC_2010);
        ss.Add(AxisStandard.easCA_CSA_S6_06);

        ss.Add(AxisStandard.easEC_LV);
        ss.Add(AxisStandard.easEC_NO);
        ss.Add(AxisStandard.easEC_GR);

        if (en > 1703)
        {
            ss.Add(AxisStandard.easEC_NP);
            ss.Add(AxisStandard.easEC_UNE);
        }

        return supportedStandards = ss.ToArray();
    }

    public List<AxisMaterial> materials = new List<AxisMaterial>();
    private readonly string filename;

    public AxisMaterials()
    {
        // The file is looked up beside the executing assembly, not in the working directory; if it
        // is missing, LoadFromXML returns early and materials stays empty.
        var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        filename = Path.Combine(folder, "Axismats.xml");
        LoadFromXML();
    }

    /// <summary>
    /// Codes match by exact text, so "2", "6" and any unknown or padded code such as " 3" all give
    /// easEC, and no code here yields easEC_SK, easEC_LV, easEC_NO, easEC_GR, easEC_NP or
    /// easEC_UNE.
    /// </summary>
    private AxisStandard GetStandard(string S)
    {
        switch (S)
        {
            case "1":
                return AxisStandard.easMSZ;
            case "2":
                return AxisStandard.easEC;
            case "3":
                return AxisStandard.easDIN;
            case "4":
                return AxisStandard.easSTAS;
            case "5":
                return AxisStandard.easNEN;
            case "7":
                return AxisStandard.easSIA;
            case "8":
                return AxisStandard.easEC_D;
            case "9":
                return AxisStandard.easITA;
            case "10":
                return AxisStandard.easEC_A;
            case "11":
                return AxisStandard.easEC_UK;
            case "12":
                return AxisStandard.easEC_NL;
            case "13":
                return AxisStandard.easEC_FIN;
            case "14":
                return AxisStandard.easEC_HU;
            case "15":
                return AxisStandard.easEC_RO;
            case "16":
                return AxisStandard.easEC_CZ;
            case "17":
                return AxisStandard.easEC_B;
            case "18":
                return AxisStandard.easEC_PL;
            case "19":
                return AxisStandard.easEC_DK;
            case "20":
                return AxisStandard.easEC_S;
            case "21":
                return AxisStandard.easUS;
            case "22":
                return AxisStandard.easCA_NBCC1995;
            case "23":
                return AxisStandard.easCA_NBCC_2010;
            case "24":
                return AxisStandard.easCA_CSA_S6_06;

            default:
                return AxisStandard.easEC;
        }
    }

    private void LoadFromXML()
    {
        if (!File.Exists(filename)) return;

        var xmlDoc = new XmlDocument();
        xmlDoc.Load(filename);
        // An empty root or group makes ChildNodes[0] null, so its loop body never runs; a node
        // without a Standard or TypeCode attribute, or a non-numeric TypeCode, throws and aborts
        // the constructor.
        for (var standardNode = xmlDoc.DocumentElement.ChildNodes[0];
             standardNode != null;
             standardNode = standardNode.NextSibling)
        {
            var standardIndex = standardNode.Attributes["Standard"].Value;
            var axisStandard = GetStandard(standardIndex);
            var standardChilds = standardNode.ChildNodes;
            for (var childNode = standardChilds[0];
                 childNode != null;
                 childNode = childNode.NextSibling)
            {
                var axisMaterial = new AxisMaterial();
                // Example: a child with text M1 and TypeCode="2" inside a group with Standard="3"
                // becomes Name M1, Standard easDIN and TypeCode (AxisMaterialType)2.
                axisMaterial.Name = childNode.InnerText;
                axisMaterial.Standard = axisStandard;
                axisMaterial.TypeCode =
                    (AxisMaterialType)int.Parse(childNode.Attributes["TypeCode"].Value);
                materials.Add(axisMaterial);
            }
        }
    }

    /// <summary>
    /// Returns an array copy, so later changes to materials do not show up in the result.
    /// </summary>
    public IEnumerable<AxisMaterial> GetMaterialsOf()
    {
        return materials.ToArray();
    }

    /// <summary>
    /// The filtered overloads return lazy queries over the live list, which are evaluated anew on
    /// each enumeration.
    /// </summary>
    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard Standard)
    {
        return materials.Where(AxisMaterial => AxisMaterial.Standard == Standard);
    }

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisMaterialType TypeCode)
    {
        return materials.Where(AxisMaterial => AxisMaterial.TypeCode == TypeCode);
    }

    public IEnumerable<AxisMaterial> GetMaterialsOf(AxisStandard Standard, AxisMaterialType TypeCode)
    {
        return materials.Where(AxisMaterial =>
            AxisMaterial.TypeCode == TypeCode && AxisMaterial.Standard == Standard);
    }
}
