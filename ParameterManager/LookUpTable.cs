/*
 * Holds parameter values for each rating: each rating name maps to its own RatingParameterTable of
 * address-to-value pairs. AddParameter creates ratings on demand. Callers check Contains before
 * GetParameter, as LoadWriteValueSet does, falling back to a parameter's Default when the pair is
 * absent. For XML storage the tables are flattened into nested SerializableKVP lists by
 * GetXMLSerializableData and rebuilt by RestoreTablesFromList. The dictionary has no locking of
 * its own.
 */
using PassiveControllerEntites;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParameterManager
{
    [Serializable]
    public class LookUpTable
    {
        // Storage
        Dictionary<string, RatingParameterTable> ratingTables;

        public LookUpTable()
        {
            ratingTables = new Dictionary<string, RatingParameterTable>();
        }

        /// <summary>
        /// Returns false for a name already present, so the existing table and its values are kept.
        /// </summary>
        public bool AddRating(string ratingName)
        {
            if (ratingTables.ContainsKey(ratingName))
            {
                return false;
            }
            else
            {
                ratingTables.Add(ratingName, new RatingParameterTable());
                return true;
            }
        }
        /// <summary>
        /// A missing rating is created first, so this never fails on the rating. The result is
        /// false only when the address already exists in that rating, and then the first stored
        /// value stays.
        /// </summary>
        public bool AddParameter(string ratingName, int address, int value)
        {
            if (!ratingTables.ContainsKey(ratingName))
            {
                AddRating(ratingName);
            }
            RatingParameterTable rpt;
            ratingTables.TryGetValue(ratingName, out rpt);
            return rpt.AddParameter(address, value);
        }

        /// <summary>
        /// A missing rating throws KeyNotFoundException here, and a missing address throws the same
        /// exception from RatingParameterTable, so callers check Contains first.
        /// </summary>
        public int GetParameter(string ratingName, int address)
        {
            if (!ratingTables.ContainsKey(ratingName))
            {
                throw new KeyNotFoundException("The rating " + ratingName + " was not found in the dictionary");
            }
            else
            {
                RatingParameterTable rpt;
                ratingTables.TryGetValue(ratingName, out rpt);
                return rpt.GetParameter(address);
            }
        }

        public bool Contains(string ratingName, int address)
        {
            if (ratingTables.ContainsKey(ratingName))
            {
                RatingParameterTable rpt;
                ratingTables.TryGetValue(ratingName, out rpt);
                if (rpt.Contains(address)) return true;
            }
            return false;
        }

        public string[] getAllRatings()
        {
            return ratingTables.Keys.ToArray();
        }

        // XML Serializers
        public List<SerializableKVP<string, List<SerializableKVP<int, int>>>> GetXMLSerializableData()
        {
            // Build a list of SerilizableKVP objects
            List<SerializableKVP<string, List<SerializableKVP<int, int>>>> retval = new List<SerializableKVP<string, List<SerializableKVP<int, int>>>>();

            foreach (KeyValuePair<string, RatingParameterTable> ratingKVP in ratingTables.ToList())
            {
                SerializableKVP<string, List<SerializableKVP<int, int>>> newRatingKVP = new SerializableKVP<string, List<SerializableKVP<int, int>>>(ratingKVP.Key, ratingKVP.Value.GetXMLSerializableData());
                retval.Add(newRatingKVP);
            }
            return retval;
        }

        /// <summary>
        /// Clearing first makes this a full replacement. If a rating name repeats in the list, its
        /// entries merge into one table, and for a repeated address the first value read wins: (5,
        /// 100) then (5, 200) leaves 100.
        /// </summary>
        public void RestoreTablesFromList(List<SerializableKVP<string, List<SerializableKVP<int, int>>>> tables)
        {
            ratingTables.Clear();
            foreach (SerializableKVP<string, List<SerializableKVP<int, int>>> ratingKVP in tables)
            {
                AddRating(ratingKVP.Key);
                foreach (SerializableKVP<int, int> valueKVP in ratingKVP.Value)
                {
                    AddParameter(ratingKVP.Key, valueKVP.Key, valueKVP.Value);
                }
            }
        }
    }
}
