using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace RevitApiDLL.MaterialAndSectionRepository;

/// <summary>
/// Base for a catalogue kept as a local JSON copy of an online source; subclasses decide how to
/// read, fetch and save it.
/// </summary>
public abstract class AxisDataProvider
{
    protected string LocalFileName = "";
    public ElroLiaOnlineDatabase Owner;

    /// <summary>
    /// this is the xmz version of the section and material database
    /// The old data format provider shold be used as the last resort
    /// only if there is no Internet connection and the local file is not present
    /// </summary>
    public XmlDocument OldXmlData;
    
    public AxisDataSourceType AxisDataSourceType = AxisDataSourceType.NewJsonFormat;

    protected AxisDataProvider(ElroLiaOnlineDatabase owner)
    {
        Owner = owner;
        // Runs from the base constructor, so LocalFileNameConst must return a constant and must
        // not depend on subclass fields set later.
        CompileLocalFileName();
    }
    ~AxisDataProvider()
    {
        Owner = null;
    }

    protected abstract string LocalFileNameConst { get;}
    /// <summary>
    /// This is the OLD XML file name - which is used if previous attempts are failed
    /// </summary>
    protected abstract string OldXmlFileName { get; }
    private void CompileLocalFileName()
    {
        var materialsApplicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        // The file sits in a per-user folder under the roaming application data, e.g. the owner's
        // directory name plus "ElroLiaMaterials.json".
        LocalFileName = Path.Combine(materialsApplicationDataFolder, Owner.DirectoryName, LocalFileNameConst);
    }
    /// <summary>
    /// True when the control data is older than Owner.UpdateLimit whole days, or the control file
    /// or the local copy is missing; with a limit of 7, a fetch eight days ago triggers a refresh.
    /// </summary>
    protected bool HasToUpdate()
    {
        return (DateTime.Today - Owner.ControlData.LastFetched).Days > Owner.UpdateLimit || !Owner.HasControlFile() || !HasLocalFile();
    }

    protected bool HasLocalFile()
    {
        return File.Exists(LocalFileName);
    }

    /// <summary>
    /// Loads the provider's data.
    /// This is the main method of the <see cref="AxisDataProvider"/> class
    /// that is supposed to be the only thing to be called
    /// </summary>
    public abstract Task<bool> Load();
    /// <summary>
    /// Loads from the local file
    /// </summary>
    protected abstract Task<bool> LoadFromLocalFile();
    /// <summary>
    /// Loads the file from the web
    /// </summary>
    protected abstract Task<bool> LoadFromWeb();
    /// <summary>
    /// Implementations delete and rewrite the whole file and record its path in Owner.ControlData.
    /// </summary>
    protected abstract Task SaveToLocalFile();
    /// <summary>
    /// Loads the OLD Xml data format from previous versions of ElroLia. 
    /// This should only be used as the last resort. And should return false
    /// in all other cases. Save to a local file needs not to be called.
    /// </summary>
    protected abstract Task<bool> LoadOldXmlFormat();

}
