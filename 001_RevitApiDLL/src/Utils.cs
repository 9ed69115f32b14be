/*
 * Static helpers for a Revit add-in. They collect structural elements and loads by category, write
 * and read length-prefixed strings, and unpin elements. They also build and cache the project
 * location transform and dump element parameters and properties as sorted name/value pairs.
 * GetProjectLocationTransform keeps its result in the shared static Trafo, so later calls reuse
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
	/// <summary>
	/// Utilitys class
	/// </summary>
	static class Utils
	{
		/// <summary>
		/// Each character is drawn from lowercase letters and digits, and a size of 0 yields an
		/// empty string.
		/// </summary>
		public static string RandomString(int size)
		{
			const string TextCharacters = "abcdefghijklmnopqrstuvwxyz0123456789";
			var random = new Random();
			var buffer = Enumerable.Range(0, size).Select(x => TextCharacters[random.Next(0, TextCharacters.Length)]);
			return new string(buffer.ToArray());
		}

		/// <summary>
		/// An element passes if it is a FamilyInstance in a requested category, or if it is of a
		/// system or load class whose category was requested. The collector is returned unexecuted,
		/// so callers can chain further filters.
		/// </summary>
		public static FilteredElementCollector GetStructuralElements(in Document doc, params BuiltInCategory[] bics)
		{
			// prepare categories (Column, Wall, Beam, Floor, Spaces)
			IList<ElementFilter> filterCategories = new List<ElementFilter>(bics.Count());
			foreach (BuiltInCategory bic in bics)
			{
				filterCategories.Add(new ElementCategoryFilter(bic));
			}

			LogicalOrFilter bicFilter = new LogicalOrFilter(filterCategories);

			// prepare class categories

			LogicalAndFilter instancesFilter = new LogicalAndFilter(bicFilter, new ElementClassFilter(typeof(FamilyInstance)));

			// A class filter is added only when its category is in bics, and it matches by class
			// alone, not by category.
			IList<ElementFilter> filterElementClasses = new List<ElementFilter>();
			if (bics.Contains(BuiltInCategory.OST_Walls))
				filterElementClasses.Add(new ElementClassFilter(typeof(Wall)));
			if (bics.Contains(BuiltInCategory.OST_Floors))
				filterElementClasses.Add(new ElementClassFilter(typeof(Floor)));
			if (bics.Contains(BuiltInCategory.OST_Roofs))
				filterElementClasses.Add(new ElementClassFilter(typeof(RoofBase)));
			if (bics.Contains(BuiltInCategory.OST_PointLoads))
				filterElementClasses.Add(new ElementClassFilter(typeof(PointLoad)));
			if (bics.Contains(BuiltInCategory.OST_LineLoads))
				filterElementClasses.Add(new ElementClassFilter(typeof(LineLoad)));
			if (bics.Contains(BuiltInCategory.OST_AreaLoads))
				filterElementClasses.Add(new ElementClassFilter(typeof(AreaLoad)));
			if (bics.Contains(BuiltInCategory.OST_LoadCases))
				filterElementClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.LoadCase)));
			if (bics.Contains(BuiltInCategory.OST_Loads))
				filterElementClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.LoadCombination)));

			filterElementClasses.Add(instancesFilter);

			LogicalOrFilter electsFilter = new LogicalOrFilter(filterElementClasses);

			FilteredElementCollector CollectorAll = new FilteredElementCollector(doc);

			CollectorAll.WherePasses(electsFilter);
			return CollectorAll;
		}

		[Obsolete("use writer.WriteString()")]
		public static void WriteStreamStr(string pString, Stream pStream)
		{
			if (pStream == null)
				throw new ArgumentNullException();

			// Encoding.Unicode writes each char as two UTF-16 bytes after the Int32 length, and a
			// null string is written with length 0.
			BinaryWriter textfile = new BinaryWriter(pStream, Encoding.Unicode);
			string writeString = "";
			if (pString != null)
				writeString = pString;
			int iLength = writeString.Length;
			textfile.Write(iLength);

			for (int Counter = 0; Counter < iLength; Counter++)
			{
				textfile.Write(writeString[Counter]);
			}

			// The writer is flushed but not disposed, because disposing a BinaryWriter would close
			// pStream.
			textfile.Flush();
		}

		/// <summary>Reads what WriteStreamStr writes: an Int32 character count, then the characters.</summary>
		public static string ReadStreamStr(BinaryReader reader) => new string(reader.ReadChars(reader.ReadInt32()));

		/// <summary>
		/// Setting Pinned changes the document, so Revit needs an open transaction around this
		/// call; elements that are already unpinned are skipped.
		/// </summary>
		public static void Unpin(IEnumerable<ElementId> ids, Document doc)
		{
			foreach (Element e in ids.Select(doc.GetElement).Where(e => e.Pinned))
			{
				e.Pinned = false;
			}
		}

		/// <summary>
		/// This cache is shared by all calls and documents. Once it is set,
		/// GetProjectLocationTransform returns it without looking at doc, so set it to null to
		/// force a recompute.
		/// </summary>
		public static Transform Trafo;
		public static Transform GetProjectLocationTransform(this Document doc)
		{
			if (Trafo != null)
				return Trafo;

			// A null doc yields Identity and leaves the cache empty.
			if (doc == null)
			{
				return Transform.Identity;
			}

			ProjectPosition position = doc.ActiveProjectLocation.GetProjectPosition(XYZ.Zero);
			XYZ translation = new XYZ(position.EastWest, position.NorthSouth, position.Elevation);
			Transform trf1 = Transform.CreateTranslation(translation);
			Transform trf2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, position.Angle, XYZ.Zero);
			// Multiply applies the rotation about Z first and the translation second. With Angle =
			// 90° and an offset of (10,0,0), the point (1,0,0) becomes (0,1,0) and then (10,1,0).
			Trafo = trf1.Multiply(trf2);
			return Trafo;
		}

		/// <summary>
		/// Gathers pairs from the instance, then from its type and family when they exist.
		/// Duplicates are kept, and Sort orders by name and then by value.
		/// </summary>
		public static IEnumerable<Tuple<string, string>> AllParametersToList(FamilyInstance e)
		{
			ParameterSet ps = e.Parameters;
			List<Tuple<string, string>> res = new List<Tuple<string, string>>();
			var iterator = ps.GetEnumerator();
			iterator.Reset();
			while (iterator.MoveNext())
			{
				if (iterator.Current is Parameter p)
					res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
			}

			if (e.Symbol != null)
			{
				ps = e.Symbol.Parameters;

				iterator = ps.GetEnumerator();
				iterator.Reset();
				while (iterator.MoveNext())
				{
					if (iterator.Current is Parameter p)
						res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
				}

				if (e.Symbol.Family != null)
				{
					ps = e.Symbol.Family.Parameters;
					iterator = ps.GetEnumerator();
					iterator.Reset();
					while (iterator.MoveNext())
					{
						if (iterator.Current is Parameter p)
							res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
					}
				}
			}

			res.Sort();
			return res;
		}

		public static IEnumerable<Tuple<string, string>> AllParametersToList(Element e)
		{
			ParameterSet ps = e.Parameters;
			List<Tuple<string, string>> res = new List<Tuple<string, string>>();
			var iterator = ps.GetEnumerator();
			iterator.Reset();
			while (iterator.MoveNext())
			{
				if (iterator.Current is Parameter p)
					res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
			}

			// Public properties without index parameters are added through reflection. Null values
			// are skipped, and a getter that throws records its message with the !!!Ex: prefix
			// instead of stopping the dump.
			Type t = e.GetType();
			System.Reflection.PropertyInfo[] objs = t.GetProperties();

			foreach (System.Reflection.PropertyInfo pi in objs)
			{
				if (pi == null)
				{
					continue;
				}

				if (pi.GetIndexParameters().Any())
				{
					continue;
				}

				try
				{
					object pV = pi.GetValue(e);
					if (pV == null)
					{
						continue;
					}
					res.Add(new Tuple<string, string>(pi.Name, pV.ToString()));
				}
				catch (Exception ex)
				{
					res.Add(new Tuple<string, string>(pi.Name, $"!!!Ex:{ex.Message}"));
				}
			}

			res.Sort();

			return res;
		}

		public static void ListAllParameters(FamilyInstance e)
		{
			// Writes one line per pair, with name and value separated by four spaces, to a text
			// file in a fixed folder named after the element id.
			StreamWriter s = new StreamWriter(@"c:\Users\user1\Desktop\" + e.Id + ".txt");

			var res = AllParametersToList(e);
			foreach (var item in res)
			{
				s.WriteLine(item.Item1 + "    " + item.Item2);
			}

			s.Flush();
			s.Close();
		}

		public static void ListAllParameters(Element e)
		{
			// Same output format as the FamilyInstance overload, but with reflected properties in
			// place of type and family parameters.
			StreamWriter s = new StreamWriter(@"c:\Users\user1\Desktop\" + e.Id + ".txt");

			var res = AllParametersToList(e);
			foreach (var item in res)
			{
				s.WriteLine(item.Item1 + "    " + item.Item2);
			}

			s.Flush();
			s.Close();
		}
	}
}
