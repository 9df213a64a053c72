/*
 * Runs in LoadingScene. It stops the music, destroys any existing [Game_UI] object, additively
 * loads the Game_UI scene, and loads the next level. Offline it loads Scene.SceneToLoad
 * asynchronously; in a Photon session it loads the map named in the room's Map custom property
 * through PhotonNetwork.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameS
{
    public class SceneLoader : MonoBehaviourPun
    {
        private AsyncOperation operation;

        public Text progressText;

        private void Awake()
        {
            AudioManager.Instance.StopMusic();
        }

        private void Start()
        {
            if (GameObject.Find("[Game_UI]"))
            {
                Destroy(GameObject.Find("[Game_UI]"));
            }

            if (Scene.isGameUI)
            {
                SceneManager.LoadSceneAsync("Game_UI", LoadSceneMode.Additive);
            }
            
            if (!Scene.IsPhoton)
            {
                StartCoroutine(ILevelLoader());
            }
            else
            {
                SceneManager.LoadSceneAsync("Game_UI", LoadSceneMode.Additive);
                PhotonNetwork.LoadLevel(PhotonLevel());
            }
        }

        private string PhotonLevel()
        {
            return PhotonNetwork.CurrentRoom.CustomProperties["Map"].ToString();
        }

        IEnumerator ILevelLoader()
        {
            operation = SceneManager.LoadSceneAsync(Scene.SceneToLoad);

            // Yields one frame at a time until the load reports done.
            while (!operation.isDone)
            {
                yield return null;
            }
        }
    }
}
