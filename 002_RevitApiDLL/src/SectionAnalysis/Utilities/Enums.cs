/*
 * Declares the codes that say which source produced a section analysis result.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities {
    public class Enums {
        public Enums() {
        }

        public enum SectionAnalysisResultType : int {
            esrRex = 0,
            esrUserSelect = 1,
            esrFile = 2,
            esrFailure = 3,
        }
    }
}
