/*
 * Reads header lines split on "##"; only lines with exactly three parts count, adding the first
 * part to ParamNames and whether the second part is "length" to NeededParams, so both lists stay
 * index-aligned.
 */
using System;
using System.Collections.Generic;

namespace RevitApiDLL.SectionAnalysis.Data;

public class FileHeader
{
	public List<bool> NeededParams;

	public List<string> ParamNames;

	public FileHeader(IEnumerable<string> data)
	{
		string[] seperators = new string[1] { "##" };
		NeededParams = new List<bool>();
		ParamNames = new List<string>();
		foreach (string datum in data)
		{
			List<string> list = new List<string>(datum.Split(seperators, StringSplitOptions.None));
			if (list.Count == 3)
			{
				NeededParams.Add(list[1] == "length");
				ParamNames.Add(list[0]);
			}
		}
	}
}
