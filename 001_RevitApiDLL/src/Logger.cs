using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

namespace RevitApiDLL
{
    /// <summary>
    /// Log channel of a context
    /// </summary>
    public class Logger : ILogDispacher, IDisposable, ILogListener
    {

        /// <summary>
        /// Get all created log channels
        /// </summary>
        /// <returns>all created log channels</returns>
        public static Logger[] GetChannels()
        {
            // Returns a snapshot, so callers can dispose channels while iterating without changing
            // this array.
            lock (LogChannels)
            {
                return LogChannels.Values.ToArray();
            }
        }

        /// <summary>
        /// Get Main Logger "channel" , which is created at start
        /// 
        /// </summary>
        public static Logger Main { get => GetChannel("Main"); }

        /// <summary>
        /// Arguments are the timestamp in sortable format, the level padded to 8, the channel name
        /// padded to 10, and the message.
        /// </summary>
        public static string LogFormat = "{0:s} | {1,8} | {2,10} | {3}";

        /// <summary>
        /// Get a channel, by name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Logger GetChannel(string name, eLogLevel level =  eLogLevel.Debug)
        {
            return GetChannel(name, level, null);
        }

        public static Logger GetChannel(Type t, eLogLevel level = eLogLevel.Debug)
        {
            return GetChannel(t.Name, level, null);
        }

        /// <summary>
        /// Get or create a log channel
        /// </summary>
        /// <param name="name">Channel name</param>
        /// <param name="disp">Dispatcher; when given, the channel is added to its listeners</param>
        /// <returns></returns>
        public static Logger GetChannel(string name, ILogDispacher disp)
        {
            return GetChannel(name, eLogLevel.Debug, disp);

        }

        /// <summary>
        /// Get or create a log channel
        /// </summary>
        /// <param name="name">Channel name</param>
        /// <param name="disp">Dispatcher; when given, the channel is added to its listeners</param>
        /// <returns></returns>
        public static Logger GetChannel(string name, eLogLevel level, ILogDispacher disp =null)
        {
            // The new Logger registers itself in LogChannels from its constructor, so the instance
            // created here is looked up on the next line.
            Logger ret;
            lock (LogChannels)
            {
                if (!LogChannels.ContainsKey(name))
                    new Logger(name, level, disp , false);

                ret = LogChannels[name];
            }
            if (disp != null)
            {
                // A dispatcher is attached even when the channel already exists; AddListener
                // rejects duplicates, so repeated calls add nothing.
                disp.AddListener(ret, false);
            }

            return ret;
        }


        /// <summary>
        /// Destroy all channels.
        /// </summary>
        public static void Destroy()
        {
            // Iterates over a copy because entries are removed from the dictionary inside the
            // loop.
            foreach (Logger l in LogChannels.Values.ToArray())
            {
                l.Dispose();
                LogChannels.Remove(l.Name);
            }
        }

        /// <summary>
        /// Channel Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Log Level Cap
        /// </summary>
        public eLogLevel Level { get; set; } = eLogLevel.All;

        private static readonly Dictionary<string, Logger> LogChannels = new Dictionary<string, Logger>();

        protected readonly List<LogEvent> EventList = new List<LogEvent>();

        /// <summary>
        /// Max event retention.
        /// </summary>
        public int MaxEvent = 10000;

        /// <summary>
        /// Log message recievers
        /// </summary>
        public readonly List<ILogListener> Listeners = new List<ILogListener>();

        #region Creator

        /// <summary>
        /// Protected, use GetChannel instead
        /// </summary>
        /// <param name="name"></param>
        /// <param name="listenTo"></param>
        /// <param name="oldEvents"></param>
        protected Logger(string name, ILogDispacher listenTo = null, bool oldEvents = false)
        {
            Name = name;
            // Throws on a duplicate name, so construction must go through GetChannel, which checks
            // first.
            LogChannels.Add(name, this);

            if (listenTo != null)
                listenTo.AddListener(this, oldEvents);

            // Every channel forwards to Main. For Main itself, the Main getter re-enters
            // GetChannel while "Main" is already registered, and AddListener then refuses the
            // self-reference.
            AddListener(Main);
            Main.Info(name + " channel Started");
        }
        /// <summary>
        /// Protected, use GetChannel instead
        /// </summary>
        /// <param name="name"></param>
        /// <param name="listenTo"></param>
        /// <param name="oldEvents"></param>
        protected Logger(string name, eLogLevel level, ILogDispacher listenTo = null, bool oldEvents = false) : this(name, listenTo, oldEvents)
        {
            Level = level;
        }

        #endregion

        #region Log Event
        public void Event(eLogLevel level, string message)
        {
            // Logging failures are swallowed so a logging error never reaches the caller.
            try {
                AddEvent(new LogEvent(this, level, message));
            } catch { }
        }

        /// <summary>
        /// Notify a single listener, for events
        /// </summary>
        /// <param name="listener">Listener</param>
        /// <param name="ev">Event to invoke at listenear with</param>
        internal void NotifyListener(ILogListener listener, LogEvent ev)
        {
            // Listener Level acts as a cap: an event passes when its level does not exceed the
            // listener's level.
            if (listener != null && listener.Level >= ev.Level)
                listener.AddEvent(ev);
        }

        /// <summary>
        /// Notify a listener Array
        /// </summary>
        /// <param name="list">iListeners to notify</param>
        /// <param name="ev">Event to notify with</param>
        internal void NotifyListeners(ILogListener[] list, LogEvent ev)
        {
            foreach (ILogListener l in list)
            {
                NotifyListener(l, ev);
            }
        }

        /// <summary>
        /// Notify all listeners
        /// </summary>
        /// <param name="ev">Event to dispatch</param>
        public void NotifyListeners(LogEvent ev)
        {
            ILogListener[] list = null;
            // Copies the listeners under lock and notifies outside it, so a listener can add or
            // remove listeners during notification.
            lock (Listeners)
            {
                list = Listeners.ToArray();
            }

            NotifyListeners(list, ev);
        }

        /// <summary>
        /// Add Event
        /// </summary>
        /// <param name="ev">Event to add</param>
        public virtual void AddEvent(LogEvent ev)
        {

            lock (EventList)
            {
                // Events above this channel's cap are dropped before they are stored or forwarded.
                if (Level < ev.Level) return;

                // Trimming happens once the list holds MaxEvent+1 items and removes 100 of the
                // oldest; with 10000 it drops to 9901 before the new event is added.
                if(EventList.Count > MaxEvent) {
                    for (int i = 0; i < 100 && EventList.Count > 0; i++)
                        EventList.RemoveAt(0);
                }

                EventList.Add(ev);

                // Listeners are notified while EventList is locked, so events are forwarded in the
                // same order they are stored.
                NotifyListeners(ev);
            }
        }

        /// <summary>
        /// Remove Event
        /// </summary>
        /// <param name="ev">Event to remove</param>
        /// <returns>if there was one</returns>
        protected bool RemoveEvent(LogEvent ev)
        {
            lock (EventList)
            {
                return EventList.Remove(ev);
            }
        }

        #endregion

        #region Listener listing

        /// <summary>
        /// Checking for listener recurstion
        /// </summary>
        /// <param name="item">Item to check with</param>
        /// <returns>if this listener is valid</returns>
        public bool CheckListenerBeforeAdd(ILogListener item)
        {
            lock (Listeners)
            {
                foreach (ILogListener l in Listeners)
                {
                    // Check for duple
                    if (l == item)
                        return false;

                    // Check for Tree recursion
                    if (l is ILogDispacher)
                    {
                        ILogDispacher p = l as ILogDispacher;
                        // Searches the whole listener tree below this channel, so an item already
                        // reachable anywhere there is refused, which prevents cycles.
                        if (!p.CheckListenerBeforeAdd(item))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Add a listener
        /// </summary>
        /// <param name="item">Listenear to add</param>
        /// <param name="oldEvent">Send old events to listener</param>
        /// <returns>Did it add,Recursive or Dupe</returns>
        public bool AddListener(ILogListener item, bool oldEvent =  false)
        {
            if (item == null)
                return false;

            //avoid self-call
            if (this == item)
                return false;

            lock (Listeners)
            {
                // Avoid dupe and recursion
                if (Listeners.Contains(item))
                    return false;

                if (item is ILogDispacher)
                {
                    ILogDispacher p = item as ILogDispacher;
                    // Refuses an item that already has this channel somewhere below it, so
                    // forwarding never loops back.
                    if (!p.CheckListenerBeforeAdd(this))
                        return false;
                }

                Listeners.Add(item);

                if (oldEvent)
                {
                    // Replays stored events only to the new listener, still filtered by its level.
                    foreach(LogEvent l in EventList.ToArray())
                    {
                        NotifyListener(item, l);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Remove a Listener
        /// </summary>
        /// <param name="item">Listener to remove</param>
        /// <returns></returns>
        public bool RemoveListener(ILogListener item)
        {
            lock (Listeners)
            {
                return Listeners.Remove(item);
            }
        }

        #endregion

        #region Log Events
        /// <summary>
        /// On Info event
        /// </summary>
        /// <param name="message">Event Message</param>
        public void Info(string message)
        {
            Event(eLogLevel.Info, message);
        }

        /// <summary>
        /// On Warning event
        /// </summary>
        /// <param name="message">Event Message</param>
        public void Warning(string message)
        {
            Event(eLogLevel.Warning, message);
        }

        /// <summary>
        /// On Exception
        /// </summary>
        /// <param name="message">Log message</param>
        /// <param name="ex">Exception</param>
        public void Exception(string message, Exception ex)
        {
            Critical(message + " Exception:" + ex.ToString());
        }

        /// <summary>
        /// On Error event (Highest Log Level)
        /// </summary>
        /// <param name="message">Event Message</param>
        public void Critical(string message)
        {
            Event(eLogLevel.Critical, message);
        }


        /// <summary>
        /// On debug event, for debug use
        /// </summary>
        /// <param name="message">Event Message</param>
        public void Debug(string message)
        {
            Event(eLogLevel.Debug, message);
        }
        #endregion

        #region Accesors
        public IEnumerable<LogEvent> GetEvents()
        {
            foreach (LogEvent ev in ToArray())
                yield return ev;
        }

        public LogEvent[] ToArray()
        {
            lock (EventList)
            {
                return EventList.ToArray();
            }
        }
        #endregion

        #region Dispose
        private bool disposedValue = false;

        public bool isDisposed { get => disposedValue;}

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // First detaches this channel from every other channel so it no longer
                    // receives their events.
                    foreach (Logger c in GetChannels())
                    {
                        c.RemoveListener(this);
                    }

                    // Logged before the listeners are removed so the stop message still reaches
                    // Main.
                    Info("Channel Stopped");

                    lock (Listeners)
                    {
                        foreach (ILogListener l in Listeners.ToArray())
                        {
                            // The lock is re-entrant on the same thread, so RemoveListener can
                            // take it again here.
                            RemoveListener(l);
                        }
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }

    /// <summary>
    /// Log Event
    /// </summary>
    public class LogEvent
    {
        //Source logger
        public Logger Source { get; private set; }
        // Event severeness
        public eLogLevel Level { get; private set; }
        // Event message
        public string Message { get; private set; }
        // Event timestamp
        public readonly DateTime Date = DateTime.Now;

        /// <summary>
        /// Internal use only to create Event
        /// </summary>
        /// <param name="source">Source logger</param>
        /// <param name="level">Event Loglevel</param>
        /// <param name="message">Event Message</param>
        internal LogEvent(Logger source, eLogLevel level, string message)
        {
            Source = source;
            Level = level;
            Message = message;
        }

        /// <summary>
        /// To string converting
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Date is captured when the event is created, not when it is formatted.
            return string.Format(Logger.LogFormat, Date, Level, Source.Name, Message);
        }

    }

}
