// Stand-in for Photon PUN (ExitGames.Client.Photon): one process, one client, the server answering in-process.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }

        // A null value removes its key, as a property update does.
        internal void Merge(Hashtable other)
        {
            if (other == null) return;
            foreach (KeyValuePair<object, object> kv in other)
                if (kv.Value == null) Remove(kv.Key);
                else base[kv.Key] = kv.Value;
        }

        internal Hashtable Copy() { var copy = new Hashtable(); copy.Merge(this); return copy; }
    }
}
