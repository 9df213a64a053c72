/*
 * Serializable holder for the mission menu's single ObjectsBase reference.
 */
using GameS;

namespace GameS
{
    // Data
    [System.Serializable]
    public struct MissionMenuManagerData
    {
        public ObjectsBase objectsBase;
    }
}
