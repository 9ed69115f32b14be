/*
 * Queues log events handed over by dispatchers and appends them to a text file on a background
 * thread. AddEvent filters by Level, trims the queue and starts a worker when none is running.
 * DoWork snapshots the queue, writes each event as a line and removes it, then clears the thread
 * field so the next event starts a fresh worker. Dispose detaches from every Logger channel, waits
 * briefly for the worker and empties the queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ILogListener = RevitApiDLL.ILogListener;

namespace RevitApiDLL {
    public class FileLogger : ILogListener, IDisposable {
        public eLogLevel Level { get; set; } = eLogLevel.All;
        private string FileName;
        private readonly List<LogEvent> EventList = new List<LogEvent>();
        private Thread myThread = null;

        /// <summary>
        /// With no dispatchers given, the logger attaches to Logger.Main; otherwise it attaches
        /// only to the given ones.
        /// </summary>
        public FileLogger(string filename, params ILogDispacher[] disp) {
            FileName = filename;
            if (disp.Length == 0) {
                Logger.Main.AddListener(this, false);
            } else {
                foreach (var d in disp) {
                    d.AddListener(this, false);
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected bool RemoveEvent(LogEvent ev) {
            return EventList.Remove(ev);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddEvent(LogEvent ev) {
            // A disposed logger detaches itself from the event's source and drops the event.
            if (isDisposed) {
                ev.Source.RemoveListener(this);
                return;
            }

            // Events whose Level compares greater than this logger's Level are skipped.
            if (Level < ev.Level) return;
            // Past 10000 queued events the 100 oldest are dropped before adding; e.g. 10001 queued
            // becomes 9901.
            if (EventList.Count > 10000)
                for (var i = 0; i < 100 && EventList.Count > 0; i++)
                    EventList.RemoveAt(0);
            lock (EventList) {
                EventList.Add(ev);
                // Only one worker is started at a time, and DoWork's finally clears this field
                // under the same lock.
                if (myThread == null) {
                    myThread = new Thread(DoWork);
                    myThread.Start();
                }
            }
        }

        public void DoWork() {
            try {
                // Runs at most 100 passes, and each pass reopens the file in append mode.
                for (var i = 0; i < 100 && EventList.Count > 0; i++) {
                    // Copied under the lock AddEvent and RemoveEvent hold, so an event added meanwhile
                    // cannot break the copy.
                    LogEvent[] arr; lock (this) arr = EventList.ToArray();
                    using (TextWriter tw = new StreamWriter(FileName, true)) {
                        foreach (var ev in arr)
                            if (ev != null) {
                                tw.WriteLine(ev.ToString());
                                // Only written events are removed, so events queued during the
                                // write wait for the next pass.
                                RemoveEvent(ev);
                            }

                        tw.Flush();
                    }
                }
            } catch (Exception ex) {
                // A write failure is shown to the user and shuts this logger down.
                MessageBox.Show("Logger:" + FileName + " Exception:" + ex, "Logger terminated!", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Dispose();
            } finally {
                lock (EventList) {
                    myThread = null;
                }
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;
        public bool isDisposed => disposedValue;
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    foreach (var l in Logger.GetChannels()) {
                        l.RemoveListener(this);
                    }
                    
                    lock (EventList) {
                        if (myThread != null) myThread.Join(1000);
                    }
                    EventList.Clear();
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
        }
        public void Close(){
            Dispose();
        }
        #endregion
    }
}
