/*
 * Turns Revit line and area loads into records for the export stream. Each constructor first lets
 * the base LoadAction take the element and export object, then sets AType and converts the load's
 * vectors through ConvertValue. WriteData writes the base fields and then the subclass fields in a
 * fixed order that a reader must mirror. Positions are moved by the project location transform and
 * converted to meters before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL;

public class LoadActionLine : LoadAction
{
    private readonly XYZ _force1;
    private readonly XYZ _force2;
    private readonly XYZ _moment1;
    private readonly XYZ _moment2;
    private readonly XYZ _sp;
    private readonly XYZ _ep;
    private readonly bool _projected;
    public LoadActionLine(LineLoad load,ExportToAxis exportObj) : base(load,exportObj)
    {
        AType = ActionType.eatLine;
        // Forces pass true to ConvertValue and moments pass false.
        _force1 = ConvertValue(load.ForceVector1, ActionType.eatLine, true);
        _force2 =ConvertValue(load.ForceVector2, ActionType.eatLine, true);
        _moment1 = ConvertValue(load.MomentVector1, ActionType.eatLine, false);
        _moment2 = ConvertValue(load.MomentVector2, ActionType.eatLine, false);
        _sp = load.StartPoint;
        _ep = load.EndPoint;
        // Start and end points are transformed by the project location transform and converted to
        // meters; the force vectors are not transformed.
        Transform trf = Utils.GetProjectLocationTransform(FElem.Document);
        _sp = trf.OfPoint(_sp).AsMeter();
        _ep = trf.OfPoint(_ep).AsMeter();
        _projected = load.IsProjected;
    }
    /// <summary>
    /// Order on the stream: the base fields, the projected flag, both forces, both moments, and
    /// then the start and end points.
    /// </summary>
    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    { 
        base.WriteData(writer, fileVersion,prefix);
        writer.WriteBoolean(_projected, prefix, "_projected");
        writer.WriteXYZ(_force1, prefix, "_force1");
        writer.WriteXYZ(_force2, prefix, "_force2");
        writer.WriteXYZ(_moment1, prefix, "_moment1");
        writer.WriteXYZ(_moment2, prefix, "_moment2");
        writer.WriteXYZ(_sp, prefix, "_sp");
        writer.WriteXYZ(_ep, prefix, "_ep");
    }
}

public class LoadActionArea : LoadAction
{
    private readonly XYZ _force1;
    private readonly XYZ _force2;
    private readonly XYZ _force3;
    public LoadActionArea(AreaLoad load, ExportToAxis exportObj) : base(load, exportObj)
    {
        AType = ActionType.eatArea;
        // Each vector is converted in its own try block, so a failing one is written as zero and
        // sets ExportObj.LoadError while the other two still convert.
        try
        {
            _force1 = ConvertValue(load.ForceVector1, ActionType.eatArea, true);
        }
        catch (Exception)
        {
            _force1 = new XYZ(0, 0, 0);
            ExportObj.LoadError = true;
        }

        try
        {

            _force2 = ConvertValue(load.ForceVector2, ActionType.eatArea, true);
        }
        catch (Exception)
        {
            _force2 = new XYZ(0, 0, 0);
            ExportObj.LoadError = true;
        }

        try
        {
            _force3 = ConvertValue(load.ForceVector3, ActionType.eatArea, true);
        }
        catch (Exception)
        {
            _force3 = new XYZ(0, 0, 0);
            ExportObj.LoadError = true;
        }
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        base.WriteData(writer, fileVersion, prefix);
        writer.WriteXYZ(_force1, prefix, "_force1");
        writer.WriteXYZ(_force2, prefix, "_force2");
        writer.WriteXYZ(_force3, prefix, "_force3");
        // Loops and reference points are read from the Revit element at write time; the
        // constructor does not store them.
        var areaLoad = FElem as AreaLoad;
        var loops = areaLoad.GetLoops();
        var loopCount = loops.Count;
        writer.WriteInt32(loopCount, prefix, "loopCount");
        int loopIndex = 0;
        // Each loop's curves are collected in iterator order and written under their own prefix,
        // so prefix P gives P.Loop[0], P.Loop[1] and so on; unlike the reference points below,
        // this method applies no transform to these curves.
        foreach (var curveIt in loops.Select(cc => cc.GetCurveLoopIterator()))
        {
        
            // Reset places the iterator before the first curve, so MoveNext starts at the
            // beginning of the loop.
            curveIt.Reset();
            var GC = new List<Curve>();
            while (curveIt.MoveNext())
            {
                var C = curveIt.Current;
                GC.Add(C);
            }

            GC.WriteToStream(writer, $"{prefix}.Loop[{loopIndex++}]");
        }

        // Reference points get the project transform and meters, as the line loads' points.
        Transform trf = Utils.GetProjectLocationTransform(FElem.Document);
        int numberPoints = areaLoad.NumRefPoints;
        writer.WriteInt32(numberPoints, prefix, "pointCount");
        for (int pointIndex = 0; pointIndex < numberPoints; pointIndex++)
        {
            writer.WriteXYZ(trf.OfPoint(areaLoad.GetRefPoint(pointIndex)).AsMeter(), prefix, $"P[{pointIndex}]");
        }
    }
}
