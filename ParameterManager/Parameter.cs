/*
 * Keeps one controller parameter's address, current and requested values, read status and place in
 * its chain of addresses. Every property goes through one lock per instance, so each single get or
 * set is atomic, but a sequence of calls is not. ConcurrentParameterTable fills ChainHead and
 * ChainLength when it forms chains. It also sets IsLastReadSuccessful and raises CycleCount as
 * reads are marked and unmarked.
 */
using System;

namespace ParameterManager
{
    [Serializable]
    public class Parameter
    {
        //Needed for Serialization
        public Parameter()
        {
            Address = 0;
            Value = 0;
            Requested = null;
            Description = string.Empty;
            CycleCount = 0;
            IsWritable = false;
            IsLastReadSuccessful = 0;
            IsValueAsRequested = false;
            IsPinned = false;
            Default = null;
            // Address is still 0 here, so ChainHead starts at 0 until chains are formed.
            ChainHead = Address;
            ChainLength = 1;
        }

        /// <summary>
        /// Default is not assigned here, so it stays null. ChainHead starts as the address itself
        /// and ChainLength as 1 until chains are formed.
        /// </summary>
        public Parameter(int address, string description, bool isWritable)
        {
            Address = address;
            Value = 0;
            Requested = null;
            Description = description;
            CycleCount = 0;
            IsWritable = isWritable;
            IsLastReadSuccessful = 0;
            IsValueAsRequested = false;
            IsPinned = false;
            ChainHead = Address;
            ChainLength = 1;
        }

        private int _Address;
        private int _Value;
        /// <summary>
        /// Null means no value has been requested; EnqueueWriteAllParams skips such parameters.
        /// </summary>
        private int? _Requested;
        private string _Description;
        private int _AccessLevel;
        private int _CycleCount;
        private bool _IsWritable;
        /// <summary>
        /// Holds 0 before any read completes, then 1 for success or -1 for failure, as set by
        /// UnmarkParamPendingRead.
        /// </summary>
        private int _IsLastReasSuccessful;
        private bool _IsValueAsRequested;
        private bool _IsPinned;
        private int? _Default;

        private int _ChainHead;
        private int _ChainLength;

        private object paramLock = new object();

        public int Address
        {
            get { lock (paramLock) { return _Address; } }
            set { lock (paramLock) { _Address = value; } }
        }

        public int Value
        {
            get { lock (paramLock) { return _Value; } }
            set { lock (paramLock) { _Value = value; } }
        }

        public int? Requested
        {
            get { lock (paramLock) { return _Requested; } }
            set { lock (paramLock) { _Requested = value; } }
        }

        public string Description
        {
            get { lock (paramLock) { return _Description; } }
            set { lock (paramLock) { _Description = value; } }
        }

        public int AccessLevel
        {
            get { lock (paramLock) { return _AccessLevel; } }
            set { lock (paramLock) { _AccessLevel = value; } }
        }

        public int CycleCount
        {
            get { lock (paramLock) { return _CycleCount; } }
            set { lock (paramLock) { _CycleCount = value; } }
        }

        public bool IsWritable
        {
            get { lock (paramLock) { return _IsWritable; } }
            set { lock (paramLock) { _IsWritable = value; } }
        }

        public int IsLastReadSuccessful
        {
            get { lock (paramLock) { return _IsLastReasSuccessful; } }
            set { lock (paramLock) { _IsLastReasSuccessful = value; } }
        }

        public bool IsValueAsRequested
        {
            get { lock (paramLock) { return _IsValueAsRequested; } }
            // The assigned value is not stored. When the last read succeeded, the flag is
            // recomputed as Value equals Requested, and a null Requested gives false; otherwise
            // the flag keeps its previous state. For example, Value 5 and Requested 5 after a
            // successful read give true.
            set { lock (paramLock) { if (_IsLastReasSuccessful == 1) _IsValueAsRequested = (_Value == _Requested); } }
        }

        public bool IsPinned
        {
            get { lock (paramLock) { return _IsPinned; } }
            set { lock (paramLock) { _IsPinned = value; } }
        }

        public int? Default
        {
            get { lock (paramLock) { return _Default; } }
            set { lock (paramLock) { _Default = value; } }
        }

        /// <summary>
        /// Set by formChains to the lowest address in this parameter's run of consecutive
        /// addresses. For addresses 10, 11, 12 and 20, the first three get head 10 and length 3,
        /// and 20 gets head 20 and length 1.
        /// </summary>
        public int ChainHead
        {
            get { lock (paramLock) { return _ChainHead; } }
            set { lock (paramLock) { _ChainHead = value; } }
        }

        public int ChainLength
        {
            get { lock (paramLock) { return _ChainLength; } }
            set { lock (paramLock) { _ChainLength = value; } }
        }
    }
}
