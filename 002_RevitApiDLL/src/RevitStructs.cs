/*
 * Declares a small internal enum and a public value struct that bundles one line's index, flags,
 * XYZ points and normals, region index, type and thickness.
 */
using Autodesk.Revit.DB;
using RevitRegion = Autodesk.Revit.DB.Structure.RebarInSystem;

namespace RevitApiDLL
{
	//--------------------------------------------
	internal enum RacsTipus { RacsNormal, RacsHuzas, RacsNyomas }

	//--------------------------------------
	public  struct RLeszegesRec

	{
		public int rVonalIndex;
		public bool rKulsoPerem, rEgyertelmu, rKoriv;
		public XYZ rSP, rEP, rKP;
		public XYZ rNormV;
		public int rRegioIndex;
		public eLeszegesTipus rTipus;
		public double rMasikVastagsaga;
		public XYZ rMasikNorm;

		public XYZ rAnyagIrany;
	}
}
