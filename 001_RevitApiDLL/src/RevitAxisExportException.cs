using System;

namespace RevitApiDLL
{
    /// <summary>
    /// An export step met data it cannot turn into the target file.
    /// </summary>
    public class RevitAxisExportException : Exception
    {
        public RevitAxisExportException(string message) : base(message)
        { }
    }
}
