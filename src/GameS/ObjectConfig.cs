/*
 * Editor-created asset holding a single name string.
 */
using UnityEngine;

namespace GameS
{
    [CreateAssetMenu(fileName = "Object Config", menuName = "AI/Object Config")]
    public class ObjectConfig : ScriptableObject
    {
        public string Name;
    }
}
