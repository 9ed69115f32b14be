/*
 * Loads a catalogue of structural materials from an Axismats.xml file beside the executing
 * assembly and answers queries over it by design standard, material type or both. The constructor
 * builds the path and loads the file at once, so each instance holds its own materials list. Group
 * elements carry a numeric Standard code that GetStandard turns into an AxisStandard. The static
 * members hold shared lookup data: display titles, material type names, and a standards array that
 * stays empty until FillSupportedStandards is called.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using RevitApiDLL.Resources;
using System.Xml;
using System.Collections.Generic;

namespace RevitApiDLL;

public class AxisMaterials
{
    /// <summary>
    /// Full path of the XML catalogue; it is set in the constructor before LoadFromXML reads it.
    /// </summary>
    private readonly string filename;

    /// <summary>
    /// Rebuilds the shared supportedStandards array from the en argument. Standards are added in a
    /// fixed order, and two ranges of en change the result: below 1700 the DIN, MSZ, STAS and NEN
    /// standards follow easEC, and above 1703 easEC_NP and easEC_UNE are appended. For example, en
    /// = 1650 yields 27 entries, en = 1702 yields 23, and en = 1800 yields 25.
    /// </summary>
    public static void FillSupportedStandards(int en)
    {
        var result = new List<AxisStandard> { AxisStandard.easEC };

        if (en < 1700)
        {
            result.Add(AxisStandard.easDIN);
            result.Add(AxisStandard.easMSZ);
            result.Add(AxisStandard.easSTAS);
            result.Add(AxisStandard.easNEN);
        }

        result.Add(AxisStandard.easSIA);
        result.Add(AxisStandard.easITA);
        result.Add(AxisStandard.easEC_A);
        result.Add(AxisStandard.easEC_D);
        result.Add(AxisStandard.easEC_UK);
        result.Add(AxisStandard.easEC_NL);
        result.Add(AxisStandard.easEC_B);
        result.Add(AxisStandard.easEC_FIN);
        result.Add(AxisStandard.easEC_HU);
        result.Add(AxisStandard.easEC_RO);
        result.Add(AxisStandard.easEC_CZ);
        result.Add(AxisStandard.easEC_SK);
        result.Add(AxisStandard.easEC_PL);
        result.Add(AxisStandard.easEC_DK);
        result.Add(AxisStandard.easEC_S);
        result.Add(AxisStandard.easUS);
        result.Add(AxisStandard.easCA_NBCC1995);
        result.Add(AxisStandard.easCA_NBCC_2010);
        result.Add(AxisStandard.easCA_CSA_S6_06);
        result.Add(AxisStandard.easEC_LV);
        result.Add(AxisStandard.easEC_NO);
        result.Add(AxisStandard.easEC_GR);

        if (en > 1703)
        {
            result.Add(AxisStandard.easEC_NP);
            result.Add(AxisStandard.easEC_UNE);
        }

        // The array is replaced as a whole, so each call discards the previous result instead of
        // adding to it.
        supportedStandards = result.ToArray();
    }

    public static List<string> Titles = new()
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
            strings.CanadianNBCC2010ST,
            strings.CanadianSCAS606ST,
            "Eurocode [LV]",
            "Eurocode [NO]",
            "Eurocode [GR]"
        };

    public static List<string> MaterialTypeNames = new()
	{
        strings.Miscellaneous,
        strings.Steel,
        strings.Concrete,
        strings.Wood,
        strings.Aluminium,
        strings.Brick
    };

    /// <summary>
    /// Stays empty until FillSupportedStandards runs.
    /// </summary>
    public static AxisStandard[] supportedStandards = [];

    public List<AxisMaterial> materials = new();
    public AxisMaterials()
    {
        var strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        filename = Path.Combine(strPath, "Axismats.xml");            
        LoadFromXML();
    }

    /// <summary>
    /// Maps the numeric code text from a group's Standard attribute to an AxisStandard. Any string
    /// not listed, null included, falls back to easEC, so "2" and "99" both give easEC.
    /// </summary>
    public static AxisStandard GetStandard(string S)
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
        }
        return AxisStandard.easEC;
    }

    /// <summary>
    /// If the file does not exist, the list stays empty and no error is raised. Each child of the
    /// root element is a group whose Standard attribute sets the standard for all materials nested
    /// in it. Each nested element becomes one AxisMaterial: its inner text is the name, and its
    /// TypeCode attribute is parsed as an integer and cast to AxisMaterialType. A missing attribute
    /// or non-numeric TypeCode throws during load.
    /// </summary>
    private void LoadFromXML()
    {
        if (File.Exists(filename))
        {
            var doc = new XmlDocument();
            doc.Load(filename);
            for (XmlNode N = doc.DocumentElement.ChildNodes[0]; N != null; N = N.NextSibling)
            {
                var S = N.Attributes["Standard"].Value;
                var Std = GetStandard(S);
                var Nodes = N.ChildNodes;
                for (XmlNode A = Nodes[0]; A != null; A = A.NextSibling)
                {
                    var m = new AxisMaterial
                    {
                        Name = A.InnerText,
                        Standard = Std,
                        TypeCode = (AxisMaterialType)int.Parse(A.Attributes["TypeCode"].Value)
                    };
                    materials.Add(m);
                }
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
    /// The filtered overloads are lazy: they read the live list each time they are enumerated.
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
        return materials.Where(AxisMaterial => AxisMaterial.TypeCode == TypeCode &&AxisMaterial.Standard == Standard);
    }
}
