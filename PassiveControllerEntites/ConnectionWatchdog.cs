/*
 * Reports whether Refresh has been called recently. The constructor starts a background thread
 * that wakes every 100 ms. It clears IsConnected once 700 ms pass without a Refresh and sets
 * IsConnectionExpired after 3000 ms. Refresh sets both flags back and restamps the time. Each flag
 * has its own lock, and lastCheckLock also wraps the whole check and the whole Refresh, so the two
 * never interleave. Terminate ends the loop.
 */
using System;
using System.Threading;
namespace PassiveControllerEntites
{
    public class ConnectionWatchdog
    {
        private object lastCheckLock = new object(); // should not lock `this` as recommended by MSDN
        private object isConnectedLock = new object(); // should not lock `this` as recommended by MSDN
        private object isConnectionExpiredLock = new object(); // should not lock `this` as recommended by MSDN

        private System.DateTime lastCheck
        {
            get
            {
                lock (lastCheckLock)
                {
                    return _lastCheck;
                }
            }
            set
            {
                lock (lastCheckLock)
                {
                    _lastCheck = value;
                }
            }
        }
        public bool IsConnected
        {
            get
            {
                lock (isConnectedLock)
                {
                    return _isConnected;
                }
            }
            private set
            {
                lock (isConnectedLock)
                {
                    _isConnected = value;
                }
            }
        }
        public bool IsConnectionExpired
        {
            get
            {
                lock (isConnectionExpiredLock)
                {
                    return _isConnectionExpired;
                }
            }
            private set
            {
                lock (isConnectionExpiredLock)
                {
                    _isConnectionExpired = value;
                }
            }
        }

        /// <summary>
        /// Monitor locks are reentrant, so taking lastCheckLock again inside the lastCheck setter
        /// does not deadlock.
        /// </summary>
        public void Refresh()
        {
            lock (lastCheckLock) // the background check sees the flags and the timestamp change together
            {
                IsConnected = true;
                IsConnectionExpired = false;
                lastCheck = DateTime.Now;
            }
        }

        private System.DateTime _lastCheck;
        private bool _isConnected;
        private bool _isConnectionExpired;

        /// <summary>
        /// _lastCheck starts at DateTime.MinValue. The first check, about 100 ms after
        /// construction, therefore finds more than 3000 ms elapsed and sets IsConnectionExpired
        /// unless Refresh came first.
        /// </summary>
        public ConnectionWatchdog()
        {
            IsConnected = false;
            flagTerminationPending = false;
            Thread statusThread = new Thread(() =>
            {
                // A background thread does not keep the process alive on exit.
                Thread.CurrentThread.IsBackground = true;
                backgroundUpdator();
            });
            statusThread.Start();
        }

        private bool flagTerminationPending;

        private void backgroundUpdator()
        {
            while (!flagTerminationPending)
            {
                // Flags change up to one sleep late: after a Refresh at time 0, IsConnected goes
                // false at the first check past 700 ms, somewhere before about 800 ms.
                Thread.Sleep(100);
                lock (lastCheckLock)
                {
                    if (DateTime.Now.Subtract(_lastCheck).TotalMilliseconds > 700)
                        IsConnected = false;
                    if (DateTime.Now.Subtract(_lastCheck).TotalMilliseconds > 3000)
                        IsConnectionExpired = true;
                }
            }
            flagTerminationPending = false;
        }

        /// <summary>
        /// The loop sees the flag within about 100 ms and the thread ends. The flags then stay as
        /// they are until Refresh is called again, and no new thread is started.
        /// </summary>
        public void Terminate()
        {
            flagTerminationPending = true;
        }
    }
}
