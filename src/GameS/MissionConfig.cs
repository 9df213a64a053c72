/*
 * Asset, creatable from the Missions menu, that pairs a mission name with its human and dog text.
 */
using UnityEngine;


namespace GameS
{
    [CreateAssetMenu(fileName = "MissionConfig", menuName = "Missions/Mission Config")]
    public class MissionConfig : ScriptableObject
    {
        public MissionNames missionName;

        public string textHuman;
        public string textDog;

        public void GetTextFromJson()
        {

        }
    }
}
