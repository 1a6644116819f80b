/*
 * Gate lets any number of threads Enter while unlocked and counts them. Lock waits until every
 * occupant has called Exit, then refuses further entries until Unlock. Exit pulses the monitor so
 * a waiting Lock can recheck the count. ItemCounter is a plain address and count pair used by
 * ArbitraryParameters.WaitingOn.
 */
using System.Threading;

namespace PassiveControllerEntites
{
    public class Gate
    {
        readonly object mutex = new object();
        private bool isLocked;
        private int occupantCount; // number of threads using this gate

        #region Publicly accessible
        public bool IsLocked
        {
            get
            {
                lock (mutex)
                {
                    return isLocked;
                }
            }
            // Setting true here locks at once without waiting for occupants to leave, unlike Lock.
            set
            {
                lock (mutex)
                {
                    isLocked = value;
                }
            }
        }
        public Gate()
        {
            isLocked = false;
            occupantCount = 0;
        }

        public bool Enter()
        {
            lock (mutex)
            {
                if (isLocked)
                    return false;
                occupantCount++;
                return true;
            }
        }

        public bool Exit()
        {
            lock (mutex)
            {
                // An Exit without a matching Enter returns false and leaves the count at zero.
                if (occupantCount > 0)
                {
                    occupantCount--;
                    Monitor.PulseAll(mutex);
                    return true;
                }
                else
                    return false;
            }
        }

        public bool Lock()
        {
            lock (mutex)
            {
                if (isLocked)
                    return false;
                // Monitor.Wait releases mutex so Exit can run; Enter also still succeeds during
                // the wait, because isLocked is not set until the count reaches zero.
                while (occupantCount > 0) { Monitor.Wait(mutex); } // wait for occupants to leave
                if (isLocked)
                    return false; // another thread locked the gate while this one waited
                isLocked = true;
                return true;
            }
        }

        public bool Unlock()
        {
            lock (mutex)
            {
                if (!isLocked)
                    return false;
                isLocked = false;
                return true;
            }
        }

        #endregion
    }

    public class ItemCounter
    {
        public int Address { get; set; }
        public int Count { get; set; }

        public ItemCounter()
        {

        }
    }
}
