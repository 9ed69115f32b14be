namespace RevitApiDLL.MaterialAndSectionRepository
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml;
    
    using ContentGeneratorLT;
    
    using RevitApiDLL.Constructors.CWall.AxisWalls;
    
    /// <summary>
    ///     Provider to download economic or design data from ElroLia website
    /// </summary>
    public abstract class AxisDataProvider
    {

        /// <summary>
        ///     Name of the (new) file, that store data in ElroLia8 style
        /// </summary>
        protected abstract string LocalFileNameConst
        {
           get;
        }

        /// <summary>
        ///     Name of the old file, used in ElroLia5 and ElroLia7 combinations
        /// </summary>
        protected abstract string OldXmlFileName
        {
            get;
        }

        /// <summary>
        ///     Full path of the locally stored (new) file
        /// </summary>
        protected string LocalFileName = "";

        /// <summary>
        ///     Stores the owner database
        /// </summary>
        public ElroLiaOnlineDatabase Owner;

        public XmlDocument OldXmlData = null;
        
        public AxisDataSourceType AxisDataSourceType = AxisDataSourceType.NewJsonFormat;

        #region Constructors and destructors

        /// <summary>
        ///     Constructor, create provider and compile local file name
        /// </summary>
        /// <param name="owner"></param>
        protected AxisDataProvider(ElroLiaOnlineDatabase owner)
        {
            Owner = owner;
            // Runs after Owner is assigned, because the path is built from Owner.DirectoryName; a
            // null owner throws here.
            CompileLocalFileName();
        }

       
        /// <summary>
        /// The finalizer only drops the reference to the owner; it releases no file or other
        /// resource.
        /// </summary>
        ~AxisDataProvider()
        {
            Owner = null; // set null
        }
        #endregion

        /// <summary>
        ///     Compile local file name from constants and SpecialFolder
        /// </summary>
        private void CompileLocalFileName()
        {
            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The file sits under the roaming application data folder, in the owner's
            // subdirectory, and is named by the subclass's LocalFileNameConst.
            LocalFileName = Path.Combine(localApplicationData, Owner.DirectoryName, LocalFileNameConst);
        }

        /// <summary>
        ///     Saves the data to the local file
        /// </summary>
        protected abstract Task SaveToLocalFile();
        
        /// <summary>
        ///     Loads the data from the most suitable source
        /// </summary>
        /// <returns></returns>
        public abstract Task<bool> Load();
        
        /// <summary>
        ///     Loads the data from the local file
        /// </summary>
        /// <returns></returns>
        protected abstract Task<bool> LoadFromLocalFile();
        
        /// <summary>
        ///     Loads the data from the web
        /// </summary>
        /// <returns></returns>
        protected abstract Task<bool> LoadFromWeb();
        
        /// <summary>
        ///     Loads the data from the old xml file
        /// </summary>
        /// <returns></returns>
        protected abstract Task<bool> LoadOldXmlFormat();


        /// <summary>
        ///     Checks whether the data has to be fetched again
        /// </summary>
        /// <returns></returns>
        protected bool HasToUpdate()
        {
            // An update is due when the last fetch is more than UpdateLimit whole days old, or the
            // control file or this provider's file is missing. For example, with a limit of 7, a
            // fetch 8 days ago triggers an update and one 7 days ago does not.
            return ((DateTime.Today - Owner.ControlData.LastFetched).Days > Owner.UpdateLimit) ||
                   Owner.HasControlFile() == false || !HasLocalFile();
        }

        /// <summary>
        ///     Checks wether the local file exists
        /// </summary>
        /// <returns></returns>
        protected bool HasLocalFile()
        {
            // Only checks that the file exists; an empty or corrupt file still counts as present,
            // and the loader has to reject it.
            return File.Exists(LocalFileName);
        }
    }
}
