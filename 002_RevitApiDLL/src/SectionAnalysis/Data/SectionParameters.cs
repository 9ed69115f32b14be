/*
 * Represents one section as a list of named numeric values whose first entry can hold the section
 * name. The list is built from a comma-separated data line and written to a binary stream entry by
 * entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace RevitApiDLL.SectionAnalysis.Data
{
    [DataContract]
    public struct SectionParameter
    {
        [DataMember] public string Name;
        [DataMember] public double Value;
        [DataMember] public bool Valid;
        [DataMember] public bool IsSectionName;

        /// <summary>
        /// SectionParameter is a struct, so Create changes only the copy it is called on, and the
        /// caller must store that copy afterwards.
        /// </summary>
        public void Create(string name, double value, bool valid, bool isSectionName)
        {
            this.Name = name;
            this.Value = value;
            this.Valid = valid;
            this.IsSectionName = isSectionName;
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteString(Name, prefix, "Name");
            writer.WriteDouble(Value, prefix, "Value");
            writer.WriteBoolean(Valid, prefix, "Valid");
            writer.WriteBoolean(IsSectionName, prefix, "IsSectionName");
        }
    }

    [DataContract]
    public class SectionParameters
    {
        [DataMember] public List<SectionParameter> Parameters;

        public SectionParameters()
        {
            Parameters = new List<SectionParameter>();
        }

        /// <summary>
        /// A line whose field count is not the flag count plus one is rejected by an early return
        /// that leaves Parameters null. Example: flags [true, false], names [h, b] and the line
        /// IPE200,200,x give the name entry IPE200, h = 200 marked valid, and b = 0 marked invalid.
        /// </summary>
        public SectionParameters(IReadOnlyList<bool> validParams, IReadOnlyList<string> headerData, string data)
        {
            var charSeparators = new char[] {','};
            var parameterValues = data.Split(charSeparators);
            // valid params has  all the params.
            if (parameterValues.Length != validParams.Count + 1)
                return;

            Parameters = new List<SectionParameter>();

            int i = 0;
            // Yields one entry per data field; with 3 flags
            // and 4 fields, fields 0 to 3 are used.
            foreach (var item in parameterValues.Select(b => new SectionParameter()))
            {
                var par = item;
                if (i == 0)
                {
                    par.Create(parameterValues[i], 0, true, true);
                }
                else
                {
                    double result = 0;
                    // Fields are trimmed and parsed with the current culture; a field that does
                    // not parse becomes 0 but keeps the Valid flag from its header.
                    if (double.TryParse(parameterValues[i].Trim(), out var value))
                    {
                        result = value;
                    }

                    par.Create(headerData[i - 1], result, validParams[i - 1], false);
                }

                i++;
                Parameters.Add(par);
            }
        }

        public string SectionName
        {
            // Reads the first entry, which the line constructor always makes the name entry.
            get { return Parameters[0].Name; }
        }

        public int DimensionCount
        {
            // Counts only valid entries that are not the name; for IPE200 with a valid h and an
            // invalid b it returns 1.
            get { return Parameters.Count(p => p.Valid && !p.IsSectionName); }
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // The count comes first so a reader knows how many four-field entries follow, each
            // tagged Param[n].
            writer.WriteInt32(Parameters.Count, prefix, "Parameters.Count");

            var counter = 0;
            foreach (var param in Parameters)
            {
                param.WriteData(writer, fileVersion, prefix + $"Param[{counter++}]");
            }
        }
    }
}
