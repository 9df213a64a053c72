/*
 * Static state carried across scene loads. LoadScene records the target and whether to add the
 * game UI, then opens LoadingScene, whose SceneLoader reads them. PhotonLoadScene lets only the
 * master client start the networked load.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameS
{
    public class Scene
    {
        public static string SceneToLoad { get; set; }
        public static bool isGameUI { get; set; }
        public static bool IsPhoton { get; set; }

        public static void LoadScene(string sceneToLoad, bool allowGameUI = true)
        {
            SceneToLoad = sceneToLoad;
            isGameUI = allowGameUI;
            SceneManager.LoadScene("LoadingScene");
        }

        public static void PhotonLoadScene()
        {
            if (PhotonNetwork.IsMasterClient)
            {
                PhotonNetwork.LoadLevel("LoadingScene");
            }
        }
    }
}
