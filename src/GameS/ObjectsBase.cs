/*
 * Editor-created asset grouping ObjectConfig lists for the human and the dog.
 */
using UnityEngine;

namespace GameS
{
    [CreateAssetMenu(fileName = "ObjectsBase", menuName = "AI/Objects Base")]
    public class ObjectsBase : ScriptableObject
    {
        public ObjectConfig[] humanConfigs;
        public ObjectConfig[] dogConfigs;
    }
}
