// Stands in for the Revit API (RevitAPI.dll): unit and spec identifiers, unit conversion, a document's units.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// ForgeTypeId compares by its TypeId text alone, and the conversions and display units built
    /// on it cover lengths only.
    /// </summary>
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? "";
        }

        public string TypeId { get; }

        public bool Equals(ForgeTypeId other) => other is object && TypeId == other.TypeId;

        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);

        public override int GetHashCode() => TypeId.GetHashCode();

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);

        public override string ToString() => TypeId;
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters");
        public static ForgeTypeId Centimeters => new ForgeTypeId("autodesk.unit.unit:centimeters");
        public static ForgeTypeId Decimeters => new ForgeTypeId("autodesk.unit.unit:decimeters");
        public static ForgeTypeId Meters => new ForgeTypeId("autodesk.unit.unit:meters");
        public static ForgeTypeId Feet => new ForgeTypeId("autodesk.unit.unit:feet");
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:spec.bool");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec:spec.int64");
        }

        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:spec.string");
        }
    }

    /// <summary>Converts lengths between the internal unit (feet) and the length units.</summary>
    public static class UnitUtils
    {
        static readonly Dictionary<string, double> UnitsPerFoot = new Dictionary<string, double>
        {
            { UnitTypeId.Millimeters.TypeId, 304.8 },
            { UnitTypeId.Centimeters.TypeId, 30.48 },
            { UnitTypeId.Decimeters.TypeId, 3.048 },
            { UnitTypeId.Meters.TypeId, 0.3048 },
            { UnitTypeId.Feet.TypeId, 1.0 },
        };

        /// <summary>
        /// Only these five length units convert, and any other id throws ArgumentException, whereas
        /// Revit also converts units such as angles or areas.
        /// </summary>
        static double Factor(ForgeTypeId unitTypeId) =>
            UnitsPerFoot.TryGetValue(unitTypeId.TypeId, out double factor) ? factor
                : throw new ArgumentException("Not a length unit: " + unitTypeId.TypeId);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / Factor(unitTypeId);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * Factor(unitTypeId);
    }

    public enum UnitSystem
    {
        Metric,
        Imperial,
    }

    public class FormatOptions : APIObject
    {
        readonly ForgeTypeId unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId)
        {
            this.unitTypeId = unitTypeId;
        }

        public ForgeTypeId GetUnitTypeId() => unitTypeId;
    }

    /// <summary>A document's display units, per spec; lengths default to millimetres (metric) or feet.</summary>
    public class Units : APIObject
    {
        readonly Dictionary<string, FormatOptions> options = new Dictionary<string, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            SetFormatOptions(SpecTypeId.Length, new FormatOptions(unitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.Feet));
        }

        /// <summary>
        /// The constructor sets only Length, so any other spec throws KeyNotFoundException until
        /// SetFormatOptions adds it, unlike Revit, which has options for every spec.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => options[specTypeId.TypeId];

        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions formatOptions) => options[specTypeId.TypeId] = formatOptions;
    }
}
