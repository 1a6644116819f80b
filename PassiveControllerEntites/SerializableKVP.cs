/*
 * Mutable key and value pair with a parameterless constructor and public setters, which
 * KeyValuePair lacks, so serializers that need those can round-trip it. It can be built from a
 * KeyValuePair or from a key and a value.
 */
using System.Collections.Generic;

namespace PassiveControllerEntites
{
    [System.Serializable]
    public class SerializableKVP<K, V>
    {
        public K Key { get; set; }
        public V Value { get; set; }
        public SerializableKVP(KeyValuePair<K, V> kvp)
        {
            Key = kvp.Key;
            Value = kvp.Value;
        }
        public SerializableKVP()
        {
        }
        public SerializableKVP(K Key, V Value)
        {
            this.Key = Key;
            this.Value = Value;
        }
    }
}
