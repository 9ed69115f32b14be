/*
 * Reads one cross-section record field by field from a binary stream in a fixed order: an Int32
 * type code, a byte, 26 doubles, a Boolean, two doubles, an Int32 and six more doubles. The
 * version argument does not change the layout.
 */
#region

using System;
using System.IO;

#endregion

namespace RevitApiDLL
{
    public struct RSzelvenyRec
    {
        internal eSzelvenyAlak RTipus;
        internal byte RGyartas;
        internal bool RSzelvenyTari;
        internal int Rn;
        internal double RHy;
        internal double RHz;
        internal double Rb;
        internal double Rh;
        internal double Rv;
        internal double Rt;
        internal double RIw;
        internal double Rey;
        internal double Rez;
        internal double RIyz;
        internal double RCy;
        internal double RCz;
        internal double Rw1T;
        internal double Rw1B;
        internal double Rw2T;
        internal double Rw2B;
        internal double Rw1Pl;
        internal double Rw2Pl;
        internal double Rr1;
        internal double Rr2;
        internal double Rr3;
        internal double Rb2;
        internal double Rh2;
        internal double Rv2;
        internal double Rt2;
        internal double Ra;
        internal double Ra1;
        internal double Rb1;
        internal double Rze;
        internal double Rzb1;
        internal double Rzb2;
        internal double Rce;
        internal double Rcb1;
        internal double Rcb2;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            int wTip = reader.ReadInt32(prefix, "wTip");
            // A type code with no matching eSzelvenyAlak member falls back to SzAlakEgyedi, so
            // RTipus never holds an undefined enum value. The rest of the record is read the same
            // way in both cases.
            if (Enum.IsDefined(typeof(eSzelvenyAlak), wTip))
            {
                RTipus = (eSzelvenyAlak)wTip;
            }
            else
                RTipus = eSzelvenyAlak.SzAlakEgyedi;
            // Reads follow the stored layout, not the declaration order. Moving or dropping any
            // single read shifts every later field onto the wrong bytes.
            RGyartas = reader.ReadByte(prefix, "RGyartas");
            RHy = reader.ReadDouble(prefix, "RHy");
            RHz = reader.ReadDouble(prefix, "RHz");
            Rb = reader.ReadDouble(prefix, "Rb");
            Rh = reader.ReadDouble(prefix, "Rh");
            Rv = reader.ReadDouble(prefix, "Rv");
            Rt = reader.ReadDouble(prefix, "Rt");
            RIw = reader.ReadDouble(prefix, "RIw");
            Rey = reader.ReadDouble(prefix, "Rey");
            Rez = reader.ReadDouble(prefix, "Rez");
            RIyz = reader.ReadDouble(prefix, "RIyz");
            RCy = reader.ReadDouble(prefix, "RCy");
            RCz = reader.ReadDouble(prefix, "RCz");
            Rw1T = reader.ReadDouble(prefix, "Rw1T");
            Rw1B = reader.ReadDouble(prefix, "Rw1B");
            Rw2T = reader.ReadDouble(prefix, "Rw2T");
            Rw2B = reader.ReadDouble(prefix, "Rw2B");
            Rw1Pl = reader.ReadDouble(prefix, "Rw1Pl");
            Rw2Pl = reader.ReadDouble(prefix, "Rw2Pl");
            Rr1 = reader.ReadDouble(prefix, "Rr1");
            Rr2 = reader.ReadDouble(prefix, "Rr2");
            Rr3 = reader.ReadDouble(prefix, "Rr3");
            Rb2 = reader.ReadDouble(prefix, "Rb2");
            Rh2 = reader.ReadDouble(prefix, "Rh2");
            Rv2 = reader.ReadDouble(prefix, "Rv2");
            Rt2 = reader.ReadDouble(prefix, "Rt2");
            Ra = reader.ReadDouble(prefix, "Ra");
            // RSzelvenyTari sits between Ra and Ra1, not at the end. Every value after it is
            // positioned relative to this Boolean.
            RSzelvenyTari = reader.ReadBoolean(prefix, "RSzelvenyTari");
            Ra1 = reader.ReadDouble(prefix, "Ra1");
            Rb1 = reader.ReadDouble(prefix, "Rb1");
            // Rn is an Int32 among doubles, so it is read with a different width than its
            // neighbours.
            Rn = reader.ReadInt32(prefix, "Rn");
            Rze = reader.ReadDouble(prefix, "Rze");
            Rzb1 = reader.ReadDouble(prefix, "Rzb1");
            Rzb2 = reader.ReadDouble(prefix, "Rzb2");
            Rce = reader.ReadDouble(prefix, "Rce");
            Rcb1 = reader.ReadDouble(prefix, "Rcb1");
            Rcb2 = reader.ReadDouble(prefix, "Rcb2");
        }
    }
}
