/*
 * Reads one rebar from a binary stream: its scalar properties in fixed order, then a list of
 * placements, each naming a representation of the owning layer plus a vector. Reinforcement must
 * be set before LoadFromStream, because placements may register new stirrups on that layer.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    public class TRebar
    {
        public int ID;
        public TReinforcement Reinforcement { get; set; }

        public string MaterialQuality { get; set; }
        public int ContourId { get; set; }
        public double Diameter { get; set; }
        public double crossSectionArea { get; set; }
        public double length { get; set; }
        public eRebarRole rebarRole { get; set; }
        public eRebarSurface rebarSurface { get; set; }
        public bool IsXDirection { get; set; }
        public double position { get; set; }
        public eRebarType rebarType { get; set; }

        /// <summary>
        /// Reads an Int32 count of characters (not bytes), then that many characters decoded with
        /// the reader's encoding. A count of 0 gives an empty string.
        /// </summary>
        public static string ReadDelphiString(BinaryReader reader)
        {
            int len = reader.ReadInt32();
            return new String(reader.ReadChars(len));
        }

        public void LoadFromStream(BinaryReader reader, int version)
        {
            ID = reader.ReadInt32();
            MaterialQuality = ReadDelphiString(reader);
            ContourId = reader.ReadInt32();
            Diameter = reader.ReadDouble();
            crossSectionArea = reader.ReadDouble();
            length = reader.ReadDouble();
            rebarRole = (eRebarRole)reader.ReadByte();
            rebarSurface = (eRebarSurface)reader.ReadByte();
            IsXDirection = reader.ReadBoolean();
            position = reader.ReadDouble();
            rebarType = (eRebarType)reader.ReadByte();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int index;
                // A true flag means an inline stirrup: it gets a fresh random ID plus this rebar's
                // diameter and length, and is added to the layer's dictionary but not its local ID
                // list. False means the ID of a representation read earlier.
                if (reader.ReadBoolean())
                {
                    TStirrupRepresentation stirrup = new()
                    {
                        ID = Reinforcement.GetRandomId(),
                        Diameter = Diameter,
                        length = length,
                    };
                    stirrup.LoadFromStream(reader, version);
                    Reinforcement.AddRepresentation(stirrup, false);
                    index = stirrup.ID;
                }
                else
                {
                    index = reader.ReadInt32();
                }
                // RepresentationIds and OperatorVectors grow together, so entry i of each
                // describes the same placement.
                RepresentationIds.Add(index);
                OperatorVectors.Add(new Vector3(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble()));

            }
        }

        public List<int> RepresentationIds { get; private set; } = new List<int>();
        public List<Vector3> OperatorVectors { get; private set; } = new List<Vector3>();
    }
}
