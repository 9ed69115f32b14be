using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// A record that writes itself into the exchange file.
    /// </summary>
    public interface IWriterReader
    {
        void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix);
    }

    /// <summary>
    /// Base of every exported record (elements, supports, loads). The subclass constructors set
    /// the element, its id, category and level.
    /// </summary>
    public abstract class ExportData : IWriterReader
    {
        protected Logger Log = Logger.GetChannel("ExportData", eLogLevel.Debug);

        public readonly ExportToAxis ExportObj;
        public Element FElem;
        public string FId;
        public bool FHasData;
        public BuiltInCategory Category;
        public ElementId LevelId;

        public bool HasData => FHasData;

        protected ExportData(ExportToAxis exportObj)
        {
            ExportObj = exportObj;
        }

        /// <summary>
        /// The fields every record shares: unique id, category as an Int32 and the level id as text
        /// (the form the level section writes it in).
        /// </summary>
        public virtual void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteString(FId, prefix, nameof(FId));
            writer.WriteInt32((int)Category, prefix, nameof(Category));
            writer.WriteString(LevelId?.ToString(), prefix, nameof(LevelId));
        }

        /// <summary>
        /// Logs every parameter of the element, name and value, at debug level.
        /// </summary>
        public void LogElementParams()
        {
            foreach (var param in Utils.AllParametersToList(FElem))
                Log.Debug($"{FId}: {param.Item1} = {param.Item2}");
        }

        /// <summary>
        /// Feet to metres (lengths and points). FromMeter and FromCubicMeter go the other way for
        /// lengths and volumes, which for values per foot or per cubic foot (stress, density) is the
        /// conversion to per metre.
        /// </summary>
        public static double AsMeter(double feet) => MathUtils.ConvFeetToMetres(feet);

        public static XYZ AsMeter(XYZ feet) => feet.AsMeter();

        public static double FromMeter(double value) => MathUtils.ConvMToFoot(value);

        public static double FromCubicMeter(double value) => MathUtils.ConvCubicMetresToCubicFeet(value);

        /// <summary>
        /// The curve as a one-curve list (see RevitCurveExtension.WriteToStream), through the
        /// writer onto its stream.
        /// </summary>
        public static void CurvesToStream(Curve curve, BinaryWriter writer, MemoryStream ms)
        {
            curve.WriteToStream(writer, "");
            writer.Flush();
        }
    }
}
