using System;

namespace RevitApiDLL
{
    public interface ILogDispacher:IDisposable
    {
        /// <summary>
        /// oldEvents asks for events raised before the listener was added.
        /// </summary>
        bool AddListener(ILogListener item, bool oldEvents = false);
        bool RemoveListener(ILogListener item);
        bool CheckListenerBeforeAdd(ILogListener item);
        void NotifyListeners(LogEvent ev);
    }

    /// <summary>
    /// A log listener interface, amely eseményeket volt képes fogadni
    /// </summary>
    public interface ILogListener : IDisposable
    {
        /// <summary>
        /// The listener's own level, against which events can be filtered.
        /// </summary>
        eLogLevel Level { get; }
        void AddEvent(LogEvent ev);
    }

}
