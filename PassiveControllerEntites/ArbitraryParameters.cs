/*
 * Loads a parameter list from a text file and sorts each listed address into a setpoint (500 and
 * above) or a feedback (below 500), keeping the names in two maps and a zeroed value per address
 * in ParamVals. Callers ask for reads with refreshParam or refreshAllParams and for writes with
 * writeParam. These calls only put addresses on the two concurrent queues, with write values held
 * in SPWriteVals, and nothing here dequeues them. The constructor parses the file once through
 * RereadParams, which can be called again to rebuild the maps.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using System;

namespace PassiveControllerEntites
{
    public class ArbitraryParameters
    {
        public ConcurrentDictionary<int, string> Setpoints { get; private set; }
        public ConcurrentDictionary<int, string> Feedbacks { get; private set; }
        /// <summary>
        /// RereadParams swaps in new ParamVals, Setpoints and Feedbacks instances, so a caller that
        /// kept a reference to an older dictionary no longer sees the current list.
        /// </summary>
        public ConcurrentDictionary<int, int> ParamVals { get; set; }
        public ConcurrentQueue<int> ParamsToRead { get; private set; }
        public ConcurrentQueue<int> ParamsToWrite { get; private set; }
        public ConcurrentDictionary<int, int> SPWriteVals { get; private set; }
        public List<ItemCounter> WaitingOn { get; private set; }
        public string location { get; set; }
        /// <summary>
        /// Equals 0x1F4, the first setpoint address in UiParameterMap; the test is &gt;=, so 500
        /// itself counts as a setpoint.
        /// </summary>
        private int setpointThreshold = 500;

        public ArbitraryParameters(string location)
        {
            this.location = location;
            ParamsToRead = new ConcurrentQueue<int>();
            Setpoints = new ConcurrentDictionary<int, string>();
            Feedbacks = new ConcurrentDictionary<int, string>();
            ParamsToWrite = new ConcurrentQueue<int>();
            SPWriteVals = new ConcurrentDictionary<int, int>();
            WaitingOn = new List<ItemCounter>();
            RereadParams();
        }

        /// <summary>
        /// SPWriteVals is not recreated here, so values queued for writing survive a reread, and
        /// GetOrAdd leaves them unchanged.
        /// </summary>
        public void RereadParams()
        {
            List<string> names = new List<string>();
            List<int> addresses = new List<int>();
            ParamVals = new ConcurrentDictionary<int, int>();
            Setpoints = new ConcurrentDictionary<int, string>();
            Feedbacks = new ConcurrentDictionary<int, string>();
            try
            {
                foreach (var line in File.ReadAllLines(location))
                {
                    // Only lines starting with a quoted number pass. For "507","RATED_CURRENT" the
                    // quotes are stripped and the split gives 507 and RATED_CURRENT; 507 >= 500
                    // makes it a setpoint. A matching line with no comma has no second field, so
                    // split_line[1] throws and the catch below runs.
                    if (Regex.IsMatch(line, "^\"\\d+\""))
                    {
                        var split_line = Regex.Split(line.Replace("\"", ""), ",");
                        int Addr = 0;
                        if (int.TryParse(split_line[0], out Addr))
                        {
                            names.Add(split_line[1]);
                            addresses.Add(Addr);
                            // On a repeated address each GetOrAdd keeps the first entry, so the
                            // first name and the zero value stand.
                            ParamVals.GetOrAdd(Addr, 0);

                            if (Addr >= setpointThreshold)
                            {
                                Setpoints.GetOrAdd(Addr, split_line[1]);
                                SPWriteVals.GetOrAdd(Addr, 0);
                            } else {
                                Feedbacks.GetOrAdd(Addr, split_line[1]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or a short line, empties Setpoints but
                // leaves Feedbacks and ParamVals holding whatever was parsed before the error.
                Console.WriteLine(e.StackTrace);
                Setpoints = new ConcurrentDictionary<int, string>();
            }
        }

        /// <summary>
        /// Returns false for an address in neither map. An address already waiting is not queued
        /// twice; Contains scans a snapshot of the queue.
        /// </summary>
        public bool refreshParam(int address)
        {
            if (!Setpoints.Keys.Contains(address) && !Feedbacks.Keys.Contains(address))
            {
                return false;
            }
            if (!ParamsToRead.Contains(address))
            {
                ParamsToRead.Enqueue(address);
            }
            return true;
        }

        /// <summary>
        /// Feedback addresses are refused. A second write before the queue is drained replaces the
        /// value but adds no entry: writeParam(507, 10) then writeParam(507, 20) leaves 20 in
        /// SPWriteVals and 507 queued once.
        /// </summary>
        public bool writeParam(int address, int value)
        {
            if (!Setpoints.Keys.Contains(address))
                return false;
            SPWriteVals.AddOrUpdate(address, value, (k, v) => v = value);
            if(!ParamsToWrite.Contains(address))
            {
                ParamsToWrite.Enqueue(address);
            }
            return true;
        }

        /// <summary>
        /// Queues all setpoints first, then all feedbacks, skipping addresses already waiting.
        /// </summary>
        public void refreshAllParams()
        {
            foreach (var address in Setpoints.Keys)
            {
                if (!ParamsToRead.Contains(address))
                    ParamsToRead.Enqueue(address);
            }
            foreach (var address in Feedbacks.Keys)
            {
                if (!ParamsToRead.Contains(address))
                    ParamsToRead.Enqueue(address);
            }
        }

        public int getPendingReadCount()
        {
            return ParamsToRead.Count;
        }

        /// <summary>
        /// Bumps the Count of every ItemCounter in WaitingOn; nothing here adds entries or resets
        /// counts.
        /// </summary>
        public void incrementWaitingOn()
        {
            foreach(var item in WaitingOn)
            {
                item.Count++;
            }
        }

    }
}
