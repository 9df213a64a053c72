using UnityEngine;

namespace GameS
{
    // Offline game: starts the SIN chain and puts a grabbed player back at its start pose.
    public class GameSingleManager : GameManager
    {
        public GameObject player;
        private Vector3 playerStartPos;
        private Quaternion playerStartRot;

        private void Start()
        {
            playerStartPos = player.transform.position;
            playerStartRot = player.transform.rotation;

            isGame = true;
            // The game tells the local player by its role, offline as well.
            GameNetworkManager.playerRole = player.GetComponent<PlayerController>().playerType;
            LevelManager.Instance.SpawnPlayers();
            // Offline InitUI shows the dog screen whatever type is passed.
            GameUIManager.Instance.InitUI(PlayerType.Dog);
            AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.gameMusicClip);
            MissionsManager.Instance.AcceptMission(MissionNames.Infiltrate_the_house_SIN);
        }

        public void ResetPositions()
        {
            player.transform.position = playerStartPos;
            player.transform.rotation = playerStartRot;
            // The grabbing AI hides the player's root object.
            player.transform.root.gameObject.SetActive(true);
        }
    }
}
