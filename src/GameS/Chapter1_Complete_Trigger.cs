/*
 * When an object tagged Player enters, stops the music, hides the game screen and the player,
 * plays the timeline, then deactivates itself so it fires once.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace GameS
{
    public class Chapter1_Complete_Trigger : MonoBehaviour
    {
        public PlayableDirector playableDirector;


        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                AudioManager.Instance.StopMusic();
                GameUIManager.Instance.data.gameScreen.SetActive(false);
                other.gameObject.SetActive(false);
                playableDirector.Play();
                gameObject.SetActive(false);
            }
        }

        
        /// <summary>
        /// Not called in this code; when invoked, it shows the cursor and loads the main menu
        /// scene.
        /// </summary>
        public void ChapterComplete()
        {
            GameUIManager.Instance.ChangeCursorStatus(true);
            Scene.LoadScene("MainMenuScene", false);
        }
    }
}
