/*
 * Shows one note at a time from the children of notesParent, pausing the game and showing the
 * cursor while it is open; the pause input closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;

namespace GameS
{
    public class NotesManager : MonoBehaviour
    {
        public static NotesManager Instance;

        private Animator animator;

        [SerializeField] public Transform notesParent;
        private Transform[] notes;

        private bool isNoteOpen;

        private void Awake()
        {
            Instance = this;
            animator = GetComponent<Animator>();

            // Caches the children once in Awake, so notes added to notesParent later cannot be
            // shown.
            InitNotes();
        }

        private void InitNotes()
        {
            notes = new Transform[notesParent.childCount];
            for (int i = 0; i < notesParent.childCount; ++i)
            {
                notes[i] = notesParent.GetChild(i);
            }
        }

        public void ShowNote(string noteName)
        {
            // Hides every note first so that only the requested one stays visible.
            for (int i = 0; i < notes.Length; ++i)
            {
                notes[i].gameObject.SetActive(false);
            }

            foreach (Transform note in notes)
            {
                // Matches by GameObject name and shows every child with that name. An unknown name
                // leaves all notes hidden, but the panel still opens and pauses the game.
                if (note.name == noteName)
                {
                    note.gameObject.SetActive(true);
                }
            }

           
            GameUIManager.Instance.ChangeCursorStatus(true);
            GameManager.Instance.isPause = true;
            animator.Play("GameUI_NoteShow");
            isNoteOpen = true;
        }

        public void HideNote()
        {
            GameUIManager.Instance.ChangeCursorStatus(false);
            GameManager.Instance.isPause = false;
            animator.Play("GameUI_NoteHide");
            isNoteOpen = false;
        }

        private void Update()
        {
            if (InputManager.Pause)
            {
                // Pause input closes only an open note; at other times it leaves the pause flag
                // alone.
                if (isNoteOpen)
                {
                    HideNote();
                }
            }
        }
    }
}
