/*
 * Contract for objects that expose a read-write InZone flag.
 */
using UnityEngine;

namespace GameS
{
    public interface IDamageObject
    {
        bool InZone { get; set; }
    }
}
