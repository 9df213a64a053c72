using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Pun;
using Photon.Realtime;

namespace GameS
{
    [System.Serializable]
    public class GameStats
    {
        public int damage;
        public int dogKicks;
        public int humanFalls;
    }

    // Online match: waits for every player to load the map, starts the map's first mission, ends when a player leaves.
    public class GameNetworkManager : GameManager
    {
        public static PlayerType playerRole;
        public GameStats gameStats = new GameStats();
        public GameObject[] proofs;
        public GameObject helicopter;
        private bool isStarted;
        private int loadedPlayers;

        protected override void Awake()
        {
            base.Awake();

            if (PhotonNetwork.CurrentRoom != null)
            {
                var props = PhotonNetwork.CurrentRoom.CustomProperties;
                if (props["Dog"] as string == PhotonNetwork.NickName)
                    playerRole = PlayerType.Dog;
                else if (props["Human"] as string == PhotonNetwork.NickName)
                    playerRole = PlayerType.Human;
            }
        }

        private void Start()
        {
            GameUIManager.Instance.OnAllPlayers_Waiting();
            photonView.RPC("RPC_PlayerLoaded", RpcTarget.AllBuffered);
        }

        // Each client tells the room that it has loaded the map.
        [PunRPC]
        private void RPC_PlayerLoaded()
        {
            loadedPlayers++;
        }

        private void Update()
        {
            if (!isStarted && PhotonNetwork.CurrentRoom.PlayerCount >= PhotonNetwork.CurrentRoom.MaxPlayers
                && loadedPlayers >= PhotonNetwork.CurrentRoom.PlayerCount)
                StartMatch();
        }

        private void StartMatch()
        {
            isStarted = true;
            GameUIManager.Instance.OnAllPlayers_Loaded();

            // This client plays its own role's copy; the other role's copy is the other client's.
            foreach (PlayerController player in FindObjectsOfType<PlayerController>())
            {
                if (player.playerType == playerRole)
                    player.photonView.RequestOwnership();
                else
                    player.Disable();
            }

            isGame = true;
            GameUIManager.Instance.InitUI(playerRole);
            AudioManager.Instance.PlayMusic(AudioManager.Instance.audioList.MP_gameMusicClip);

            switch (SceneManager.GetActiveScene().name)
            {
                case "NightGameScene MP":
                    MissionsManager.Instance.AcceptMission(MissionNames.Meeting_RIV);
                    break;
                case "VacationGameScene MP":
                    MissionsManager.Instance.AcceptMission(MissionNames.Collect_mushrooms_VAC);
                    break;
            }
        }

        public override void EndGame(GameEndCondition condition)
        {
            gameStats.damage = (int)Meeting_RIV_Mission.houseDamage;
            // The end is final: the missions stop tracking, so no timer ends the game again.
            MissionsManager.Instance.OnTracking = null;
            base.EndGame(condition);
        }

        public void EnableProof()
        {
            for (int i = 0; i < proofs.Length; i++)
                proofs[i].SetActive(true);
        }

        public void OnHelicopter_Call(bool isProof)
        {
            helicopter.SetActive(true);
        }

        public override void OnPlayerLeftRoom(Player otherPlayer)
        {
            // Only a running match ends; after the end screen a leaver changes nothing.
            if (isGame)
                EndGame(GameEndCondition.Player_Leave);
        }
    }
}
