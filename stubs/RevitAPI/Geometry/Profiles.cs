// Stands in for the Revit API (RevitAPI.dll): references to geometry and sweep profiles.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A reference to a piece of geometry (here: the curve it was taken from).</summary>
    public class Reference : APIObject
    {
        internal Reference(GeometryObject geometryObject)
        {
            GeometryObject = geometryObject;
        }

        internal GeometryObject GeometryObject { get; }
    }

    public class ReferenceArray : APIObject, IEnumerable
    {
        internal readonly List<Reference> Items = new List<Reference>();

        public void Append(Reference reference) => Items.Add(reference);

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A closed profile of curves.</summary>
    public class Profile : APIObject
    {
        internal Profile(CurveArray curves)
        {
            Curves = curves;
        }

        public CurveArray Curves { get; }
    }

    public class SweepProfile : APIObject { }

    /// <summary>A profile given by loops of curves.</summary>
    public class CurveLoopsProfile : SweepProfile
    {
        internal CurveLoopsProfile(CurveArrArray profile)
        {
            Profile = profile;
        }

        public CurveArrArray Profile { get; set; }
    }

    /// <summary>A family instance's profile swept along its driving curve.</summary>
    public class SweptProfile : APIObject
    {
        readonly Profile profile;
        readonly Curve drivingCurve;

        internal SweptProfile(Profile profile, Curve drivingCurve)
        {
            this.profile = profile;
            this.drivingCurve = drivingCurve;
        }

        public Profile GetSweptProfile() => profile;

        public Curve GetDrivingCurve() => drivingCurve;
    }
}
