/*
 * Revit failure preprocessor that logs each failure message together with its failing element ids.
 * A message with Warning severity is deleted; otherwise it is logged as critical and Revit is
 * asked to roll back. Result is reset to Continue on each call.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
	public class WarningSwallowerImport : IFailuresPreprocessor
	{
		private Logger Log = Logger.GetChannel("WarningSwallowerImport", eLogLevel.Debug);

		internal FailureProcessingResult Result;

		public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
		{
			Result = FailureProcessingResult.Continue;
			var failList = failuresAccessor.GetFailureMessages();

			Result = FailureProcessingResult.Continue;
			foreach (FailureMessageAccessor fma in failList) {
				// The severity is read from failuresAccessor rather than from fma.
				FailureSeverity fseverity = failuresAccessor.GetSeverity();
				string log = $"Caption:{fma.GetDefaultResolutionCaption()} Desc:{fma.GetDescriptionText()} FailureID:{fma.GetFailureDefinitionId()}";
				var idlist = fma.GetFailingElementIds().GetEnumerator();
				if (idlist.MoveNext()) {
					log += $" elementID:{idlist.Current.Value}";
					while (idlist.MoveNext()) log += $", {idlist.Current.Value}";
				}

				if (fseverity == FailureSeverity.Warning) {
					Log.Warning(log);
					failuresAccessor.DeleteWarning(fma);
				}
				else {
					Log.Critical(log);
					Result = FailureProcessingResult.ProceedWithRollBack;
				}
			}

			return Result;
		}
	}
}
