/*
 * Prepares a solo mission when the menu starts: it plays the menu music, picks a random human and
 * dog config, and stores their names and house 0 in the static MissionData, which LevelManager
 * reads when setting up the level. Accepting loads the night scene; returning goes to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameS
{
    public class MissionMenuManager : MonoBehaviour
    {
        public MissionMenuManagerData data;


        void Start()
        {
            AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.missionSelectMusicClip);

            InitMission();
        }



        void InitMission()
        {
            ObjectConfig humanConfig = data.objectsBase.humanConfigs[Random.Range(0, data.objectsBase.humanConfigs.Length)];
            ObjectConfig dogConfig = data.objectsBase.dogConfigs[Random.Range(0, data.objectsBase.dogConfigs.Length)];

            MissionData.humanObjectName = humanConfig.name;
            MissionData.dogObjectName = dogConfig.name;

            MissionData.houseID = 0;
        }

        public void OnClick_AcceptMission()
        {
            Scene.LoadScene("NightGameScene", true);
        }

        public void OnClick_ReturnToMenu()
        {
            Scene.LoadScene("MainMenuScene", false);
        }
    }
}
