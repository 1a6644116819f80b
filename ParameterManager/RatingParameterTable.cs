/*
 * Stores one rating's address-to-value pairs for LookUpTable, rejects duplicate addresses, and
 * exports the pairs as a SerializableKVP list for XML.
 */
using PassiveControllerEntites;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParameterManager
{
    [Serializable]
    public class RatingParameterTable
    {
        // Storage
        Dictionary<int, int> paramVals;

        public RatingParameterTable()
        {
            paramVals = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns false on a repeated address and keeps the value already stored.
        /// </summary>
        public bool AddParameter(int address, int value)
        {
            if(paramVals.ContainsKey(address))
            {
                return false;
            }
            paramVals.Add(address, value);
            return true;
        }

        // Throws exception if address isn't in dictionary
        public int GetParameter(int address)
        {
            if (!paramVals.ContainsKey(address))
            {
                throw new KeyNotFoundException("The address " + address + " was not found in the dictionary");
            }
            else
            {
                int recVal;
                paramVals.TryGetValue(address, out recVal);
                return recVal;
            }
        }

        public bool Contains(int address)
        {
            if (paramVals.ContainsKey(address)) return true;
            else return false;
        }

        public List<SerializableKVP<int, int>> GetXMLSerializableData()
        {
            // Build a list of SerilizableKVP objects
            List<SerializableKVP<int, int>> retval = new List<SerializableKVP<int, int>>();

            // ToList copies the pairs into a list before they are wrapped, so the loop does not
            // enumerate the dictionary directly.
            foreach (KeyValuePair<int, int> KVP in paramVals.ToList())
            {
                SerializableKVP<int, int> newKVP = new SerializableKVP<int, int>(KVP);
                retval.Add(newKVP);
            }
            return retval;
        }

    }
}
