/*
 * One reinforcement layer of an AxVasalasAdat, holding contours, reinforcement shapes keyed by ID
 * and reinforcement items, all read from a binary stream in that order. The owner's element type,
 * read before its layers, decides whether contours are present. Every shape goes through
 * Add_Shape, so shapes without an ID are given one.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using axData;
using RevitExtenstionClassLibrary;
using REX.ContentGeneratorLT;
using System.IO;

namespace RevitApiDLL
{
    public class AxVasalasReteg
    {
        public readonly AxVasalasAdat Reinforcement;
        public eElementType ElementType { get => Reinforcement.ElementType; }

        public bool isBottomReinforcement { get; set; }
        public bool isColumn { get => isBottomReinforcement; }

        public readonly Dictionary<int, TContour> Contours
            = new Dictionary<int, TContour>();

        public readonly Dictionary<int, TReinforcementShape> ReinforcementShapes
            = new Dictionary<int, TReinforcementShape>();

        public readonly List<TReinforcementItem> ItemList
            = new List<TReinforcementItem>();


        public AxVasalasReteg(AxVasalasAdat reinforcementOfElement)
        {
            Reinforcement = reinforcementOfElement;
        }

        /// <summary>
        /// A shape with an ID of zero or less gets the first free ID from 1000000 upward; for
        /// example, if 1000000 and 1000001 are taken, it gets 1000002. A shape whose positive ID is
        /// already in the dictionary makes Add throw ArgumentException.
        /// </summary>
        public void Add_Shape(TReinforcementShape representation)
        {
            if (representation == null)
                throw new ArgumentNullException();
            if (representation.ID <= 0) // dynamically generated
            {
                int counter = 1000000;

                while (true)
                {
                    if (!ReinforcementShapes.ContainsKey(counter))
                    {
                        representation.ID = counter;
                        break;
                    }
                    counter++;
                }
            }
            ReinforcementShapes.Add(representation.ID, representation);
        }
        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // The layer's byte size is consumed here; the sections below are bounded by their own
            // counts from the stream.
            long innerStreamSize = reader.ReadInt64(prefix, nameof(innerStreamSize));
            isBottomReinforcement = reader.ReadBoolean(prefix, nameof(isBottomReinforcement));

            // Contours exist in the stream only for Region elements. For any other type this
            // section is absent and Contours stays empty.
            if (ElementType == eElementType.Region)
            {
                int contentCount = reader.ReadInt32(prefix, "contourCount");
                for (int i = 0; i < contentCount; i++)
                {
                    var contour = new TContour();
                    contour.LoadFromStream(reader, prefix + ".contour[" + i.ToString() + "]", version);
                    Contours.Add(contour.ID, contour);
                }
            }

            int shapeCount = reader.ReadInt32(prefix, "ShapeCount");

            for (int shapeIndex = 0; shapeIndex < shapeCount; shapeIndex++)
            {
                String shapeDesc = prefix + $".shape[{shapeIndex}]";
                // CreateFromStream returns the shape object, and its runtime type name then labels
                // the data that LoadFromStream reads for it.
                var shape = TReinforcementShape.CreateFromStream(reader, shapeDesc, version);


                shapeDesc = prefix + $".{shape.GetType().Name}[{shapeIndex}]";
                shape.LoadFromStream(reader, shapeDesc, version);
                this.Add_Shape(shape);
            }

            int itemCount = reader.ReadInt32(prefix, "ReinforcementItemCount");
            for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
            {
                // The item gets this layer as its Reinforcement before its own data is read.
                var item = new TReinforcementItem() { Reinforcement = this };
                item.LoadFromStream(reader, prefix + ".ReinforcementItem[" + itemIndex.ToString() + "]", version);
                ItemList.Add(item);
            }
        }

        private static readonly Random r = new Random();
    }
}
