using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ElroLia;
using Microsoft.VisualBasic;

namespace RevitApiDLL
{
    /// <summary>
    /// The COM side of the export straight into the analysis program: connects to (or starts) the program's
    /// COM server, names the temporary .rae and settings files, has the program's model import them and
    /// brings the program to the front. The file itself is written by ExportToAxis.
    /// </summary>
    public class ElroLiaModelBuilder
    {
        private const string ProgId = "ElroLia.ElroLiaApplication";
        private static readonly Logger Log = Logger.GetChannel("ElroLiaModelBuilder");

        private dynamic _app;

        /// <summary>exportObj writes the file the program imports; the builder needs nothing else from it.</summary>
        public ElroLiaModelBuilder(ExportToAxis exportObj)
        {
        }

        /// <summary>
        /// Makes up to tries attempts, a second apart, to reach the program. Returns 1 when connected, else the
        /// error code (HRESULT, negative) of the last attempt.
        /// </summary>
        public int OpenElroLia(int tries)
        {
            int res = 0;
            for (int i = 0; i < tries; i++)
            {
                try
                {
                    _app = Interaction.CreateObject(ProgId);
                    return 1;
                }
                catch (Exception e)
                {
                    res = Marshal.GetHRForException(e);
                    Log.Exception("OpenElroLia", e);
                    if (i < tries - 1) Thread.Sleep(1000);
                }
            }
            return res;
        }

        /// <summary>A new pair of names in the temp folder: the model file (.rae) and its import settings (.json).</summary>
        public void CreateTmpFilenames(ref string raeFileName, ref string jsonFileName)
        {
            var name = Path.Combine(Path.GetTempPath(), StringConst.revitElroLiaExport + "_" + Guid.NewGuid().ToString("N"));
            raeFileName = name + ".rae";
            jsonFileName = name + StringConst.extJson;
        }

        /// <summary>
        /// The program's first model imports the file with the settings; returns the program's answer (above
        /// zero on success) or the error code of a failed call.
        /// </summary>
        public int ImportFile(string raeFileName, string jsonFileName)
        {
            try
            {
                IElroLiaModels models = _app.Models;
                return models[1].ImportRAE(raeFileName, jsonFileName);
            }
            catch (Exception e)
            {
                Log.Exception("ImportFile", e);
                return Marshal.GetHRForException(e);
            }
        }

        public void ShowElroLia()
        {
            _app.Visible = ELongBoolean.lbTrue;
        }
    }
}
