using PassiveControllerEntites;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ParameterManager
{
    /// <summary>
    /// Holds the parameter set keyed by register address, plus the read and write queues the comms
    /// loop drains. The dictionaries and queues are concurrent; the two mutexes only guard swapping
    /// the RatingNames array and the CurrentTable string.
    /// </summary>
    public class ConcurrentParameterTable
    {
        // Parameter Storage
        private readonly object paramMutex;
        private readonly object infoMutex;
        private ConcurrentDictionary<int, Parameter> Parameters;
        private ConcurrentQueue<int> ParamsToReadSlow;
        private ConcurrentQueue<int> ParamsToReadFast;
        private ConcurrentQueue<int> ParamsToWrite;
        /// <summary>
        /// Per-address flag set while a read request is outstanding; GetOrAdd adds it as false for
        /// each parameter.
        /// </summary>
        private ConcurrentDictionary<int, bool> ParamsPendingRead;
        private readonly bool enableFastQueue;

        private LookUpTable lookUpTable;
        private string[] _ratingNames; // Contains the list of ratings that can be applied to the inverter.
        private string _currentTable; // The parameter table that the unit is currently using.

        public string[] RatingNames
        {
            get { lock (paramMutex) { return _ratingNames; } }
            set { lock (paramMutex) { _ratingNames = value; } }
        }

        public string CurrentTable
        {
            get { lock (infoMutex) { return _currentTable; } }
            set { lock (infoMutex) { _currentTable = value; } }
        }

        public int Length { get => Parameters.Count; }
        /// <summary>
        /// Counts only addresses whose flag is true, not every entry.
        /// </summary>
        public int PendingReadCount { get => ParamsPendingRead.Count(kv => kv.Value); }

        public ConcurrentParameterTable()
        {
            paramMutex = new object();
            infoMutex = new object();

            CurrentTable = "";
            Parameters = new ConcurrentDictionary<int, Parameter>();
            ParamsToReadSlow = new ConcurrentQueue<int>();
            ParamsToReadFast = new ConcurrentQueue<int>();
            ParamsToWrite = new ConcurrentQueue<int>();
            ParamsPendingRead = new ConcurrentDictionary<int, bool>();
            lookUpTable = new LookUpTable();
            RatingNames = new string[0];
        }

        /// <summary>
        /// path is a folder prefix and must end with a separator: "X/Default/" reads
        /// "X/Default/ParameterTable.xml". Either file may fail to load. Failures are logged and
        /// leave an empty table or no ratings instead of throwing.
        /// </summary>
        public ConcurrentParameterTable(string path)
        {
            paramMutex = new object();
            infoMutex = new object();

            CurrentTable = "";
            Parameters = new ConcurrentDictionary<int, Parameter>();
            ParamsToReadSlow = new ConcurrentQueue<int>();
            ParamsToReadFast = new ConcurrentQueue<int>();
            ParamsToWrite = new ConcurrentQueue<int>();
            ParamsPendingRead = new ConcurrentDictionary<int, bool>();
            lookUpTable = new LookUpTable(); // stays empty if Rating.xml doesn't load
            RatingNames = new string[0];

            // Load a parameter file
            loadParameterTable(path + "ParameterTable.xml");
            LoadLookUpTable(path + "Rating.xml");
        }

        #region "Indexers"

        public Parameter this[int address]
        {
            get
            {
                // Throws KeyNotFoundException for an address not in the table; StorePacketData
                // relies on that to skip unknown registers.
                return Parameters[address];
            }
            set
            {
                // Replacing an entry does not update its chain data or its pending-read flag.
                Parameters[address] = value;
            }
        }

        #endregion

        #region "IO Functions"

        // Creates a table from a local parameter file
        public void loadParameterTable(string path)
        {
            try
            {
                // Set before loading so a failure can clear it. It stays as the full path only
                // when every step succeeds.
                CurrentTable = Path.GetFullPath(path);

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Parameter>));
                List<Parameter> list;
                using (FileStream reader = new FileStream(path, FileMode.Open))
                {
                    XmlReader xmlReader = XmlReader.Create(reader);
                    list = (List<Parameter>)xmlSerializer.Deserialize(xmlReader);
                }

                // Entries added before an exception stay in the table even though CurrentTable is
                // cleared. A repeated address keeps its first entry.
                foreach (Parameter parameter in list)
                {
                    GetOrAdd(parameter);
                }
                // Chains need the complete address set, so they are formed only after every
                // parameter has been added.
                formChains();
            }

            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                CurrentTable = ""; // Didn't load successfully
            }
        }

        public void writeParameterTable(string path)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<Parameter>));
                // Write the XML Values
                using (MemoryStream stream = new MemoryStream())
                {
                    // Sorted by address so the saved file has a stable order. Only IOException is
                    // logged here; other exceptions pass through unlogged.
                    xmlSerializer.Serialize(stream, Parameters.Values.OrderBy(p => p.Address).ToList());
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(path);
                }
            }

            catch (System.IO.IOException ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        // Creates the look up table for the ratings from a local file Rating.xml
        public void LoadLookUpTable(string path)
        {
            try
            {
                // Load the XML Values
                XmlSerializer tableXMLSerializer = new XmlSerializer(typeof(List<SerializableKVP<string, List<SerializableKVP<int, int>>>>));
                using (FileStream tableReader = new FileStream(path, FileMode.Open))
                {
                    XmlReader xmlReader = XmlReader.Create(tableReader);
                    // The table is replaced before deserializing. A file that opens but fails to
                    // parse therefore leaves an empty table while RatingNames keeps its old list.
                    lookUpTable = new LookUpTable();
                    lookUpTable.RestoreTablesFromList((List<SerializableKVP<string, List<SerializableKVP<int, int>>>>)tableXMLSerializer.Deserialize(xmlReader));
                }
                RatingNames = lookUpTable.getAllRatings();
            }

            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                // Didn't load successfully
            }
        }

        public void LoadLookUpTable(LookUpTable lookUpTable)
        {
            // RatingNames is not refreshed from the new table here.
            this.lookUpTable = lookUpTable;
        }

        #endregion

        #region "Getters/Setters"

        public void WriteLookUpTable(string path)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                XmlSerializer tableXMLSerializer = new XmlSerializer(typeof(List<SerializableKVP<string, List<SerializableKVP<int, int>>>>));

                using (MemoryStream stream = new MemoryStream())
                {
                    tableXMLSerializer.Serialize(stream, lookUpTable.GetXMLSerializableData());
                    stream.Position = 0;
                    xmlDocument.Load(stream);
                    xmlDocument.Save(path);
                }
            }
            catch (System.IO.IOException ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns address to value for every parameter and also stores that value as each
        /// parameter's Requested. A rating without an entry for an address falls back to that
        /// parameter's Default. On KeyNotFoundException the result is empty, but Requested values
        /// already set remain.
        /// </summary>
        public Dictionary<int, int> LoadWriteValueSet(string rating)
        {
            try
            {
                Dictionary<int, int> toWrite = new Dictionary<int, int>();
                foreach (int key in Parameters.Keys)
                {
                    if (lookUpTable.Contains(rating, key))
                    {
                        Parameters[key].Requested = lookUpTable.GetParameter(rating, key);
                    }
                    else
                    {
                        // Every parameter should have a default value in the event that it is not present in the parameter set for a given rating
                        Parameters[key].Requested = Parameters[key].Default.Value;
                    }
                    toWrite[key] = Parameters[key].Requested.Value;
                }
                return toWrite;
            }
            catch (System.Collections.Generic.KeyNotFoundException ex)
            {
                System.Console.WriteLine(ex.StackTrace);
                return new Dictionary<int, int>();
            }
        }

        #endregion

        #region "Interface Functions"

        public List<int> GetParamAddresses()
        {
            return Parameters.Keys.ToList();
        }

        // Used for creating a parameter table.
        public void GetOrAdd(Parameter param)
        {
            // ConcurrentDictionary.GetOrAdd keeps an existing entry, so a later parameter at the
            // same address is dropped and its pending flag is not reset.
            Parameters.GetOrAdd(param.Address, param);
            ParamsPendingRead.GetOrAdd(param.Address, false); // Start with the assumption that all parameters are either settled or have just been initialized.
        }

        /// <summary>
        /// Marks all parameters in the Parameter table as ready for reading.
        /// </summary>
        public void EnqueueReadAllParams()
        {
            foreach (int key in Parameters.Keys)
            {
                EnqueueReadParam(key, false);
            }
        }

        /// <summary>
        /// Marks a particular parameter as ready for reading by queueing the head of its chain, unless that head is already queued.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fastRead"></param>
        public void EnqueueReadParam(int address, bool fastRead)
        {
            // The fast queue is used only when the caller asks for it and enableFastQueue is also
            // true.
            bool fastReadMode = fastRead && enableFastQueue;

            // The chain head is queued instead of the address, so one read request covers the
            // whole chain. A head already waiting is not queued twice; the Contains test scans the
            // queue. An address not in the table throws KeyNotFoundException.
            if ((fastReadMode && !ParamsToReadFast.Contains(Parameters[address].ChainHead)) ||
                (!fastReadMode && !ParamsToReadSlow.Contains(Parameters[address].ChainHead)))
            {
                if (fastReadMode)
                {
                    ParamsToReadFast.Enqueue(Parameters[address].ChainHead);
                }
                else
                {
                    ParamsToReadSlow.Enqueue(Parameters[address].ChainHead);
                }
            }
        }

        /// <summary>
        /// Fast reads are served before any slow ones.
        /// </summary>
        public Parameter DequeueReadParam()
        {
            int address = -1;
            if (!ParamsToReadFast.IsEmpty)
            {
                ParamsToReadFast.TryDequeue(out address);
            }
            else if (!ParamsToReadSlow.IsEmpty)
            {
                ParamsToReadSlow.TryDequeue(out address);
            }
            // -1 means both queues were empty; an address of 0 also returns null.
            if (address > 0) return Parameters[address];
            else return null;
        }

        public bool HasParamsToRead()
        {
            return (!ParamsToReadSlow.IsEmpty || !ParamsToReadFast.IsEmpty);
        }

        /// <summary>
        /// Marks a particular parameter as ready for writing.
        /// </summary>
        /// <param name="address"></param>
        public void EnqueueWriteParam(int address, int value)
        {
            if (Parameters.ContainsKey(address))
            {
                Parameters[address].Requested = value;
                // Requested is updated even when the address is already queued, so the write sends
                // whichever value was requested last.
                if (!ParamsToWrite.Contains(address)) ParamsToWrite.Enqueue(address);
            }
            else
            {
                System.Console.WriteLine("Attempted to write the address {0}, but the parameter could not be found.", address);
            }
        }

        /// <summary> 
        /// Marks every writable parameter whose requested value differs from its current value as ready for writing.
        /// </summary>
        public void EnqueueWriteAllParams()
        {
            foreach (int key in Parameters.Keys)
            {
                // Requested is nullable, and a parameter with no requested value is never queued.
                if (Parameters[key].IsWritable && (Parameters[key].Requested != null) && (Parameters[key].Value != Parameters[key].Requested.Value) && !ParamsToWrite.Contains(key))
                {
                    ParamsToWrite.Enqueue(key);
                }
            }
        }

        public Parameter DequeueWriteParam()
        {
            int address;
            // On an empty queue TryDequeue leaves address at 0, which returns null.
            ParamsToWrite.TryDequeue(out address);
            if (address > 0) return Parameters[address];
            else return null;
        }

        public bool HasParamsToWrite()
        {
            return !ParamsToWrite.IsEmpty;
        }

        /// <summary>
        /// Flags a parameter as currently awaiting a response. The response should be cleared by a call to unmarkParamPendingRead. Should only be used in response to reading.
        /// </summary>
        /// <param name="address"></param>
        public void MarkParamPendingRead(int address)
        {
            ParamsPendingRead[address] = true;
        }

        /// <summary>
        /// unflags a parameter as currently awaiting a response. This should be the response to having a parameter that is flagged as such. Preferably, you should always mark a parameter before trying to unmark it.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="IsSuccess"></param>
        public void UnmarkParamPendingRead(int address, bool IsSuccess)
        {
            // 1 marks a successful read and -1 a failed one.
            Parameters[address].IsLastReadSuccessful = IsSuccess ? 1 : -1;
            ParamsPendingRead[address] = false;
        }

        /// <summary>
        /// Iterates all parameters awaiting a response. Increments their cycle count.
        /// </summary>
        public void IncrementCycleCount()
        {
            foreach (int address in ParamsPendingRead.Keys)
            {
                if (ParamsPendingRead[address])
                    Parameters[address].CycleCount += 1;
            }
        }

        public Dictionary<int, Parameter> ExportTable()
        {
            // A new dictionary holding the same Parameter objects. Callers therefore see later
            // value updates, and changes they make reach the table.
            return Parameters.ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        public Dictionary<int, Parameter> ExportFeedbacks()
        {
            Dictionary<int, Parameter> retval = new Dictionary<int, Parameter>();
            foreach (Parameter p in Parameters.Values)
            {
                if (!p.IsWritable) retval.Add(p.Address, p);
            }
            return retval;
        }

        public Dictionary<int, Parameter> ExportSetpoints()
        {
            Dictionary<int, Parameter> retval = new Dictionary<int, Parameter>();
            foreach (Parameter p in Parameters.Values)
            {
                if (p.IsWritable) retval.Add(p.Address, p);
            }
            return retval;
        }

        /// <summary>
        /// Groups consecutive addresses into chains. Each parameter gets ChainHead, the first
        /// address of its run, and ChainLength, the run's size. Addresses 10, 11, 12, 20 give head
        /// 10 and length 3 for the first three, and head 20 and length 1 for the last. Read
        /// requests use these to fetch a whole run at once.
        /// </summary>
        void formChains()
        {
            // iterate through the parameters
            List<int> addresses = GetParamAddresses();
            addresses.Sort();
            int lastAddress = -1, chainLength = 0, chainHead = -1;
            foreach (int address in addresses)
            {
                if (address == lastAddress)
                    throw new System.Exception("Multiple parameters with same address");

                // On the first pass chainLength is 0, so the loop below assigns nothing before the
                // first chain starts.
                if (lastAddress + 1 != address)  // we just found the first address in a new chain
                {
                    // The previous chain is complete, so assign its parameters their chainLength member
                    for (int addr = chainHead; addr < chainHead + chainLength; addr++)
                        Parameters[addr].ChainLength = chainLength;

                    chainHead = address;
                    chainLength = 1;
                }
                else
                {
                    chainLength++;
                }

                Parameters[address].ChainHead = chainHead;
                lastAddress = address;
            }
            // The last chain is complete, so assign its parameters their chainLength member
            for (int addr = chainHead; addr < chainHead + chainLength; addr++)
                Parameters[addr].ChainLength = chainLength;
        }

        #endregion


    }
}
