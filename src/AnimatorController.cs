/*
 * Forwards play, bool and float calls to the Animator on the same object, which Awake caches, so
 * that Animator must already be there when Awake runs.
 */
using UnityEngine;

// Passes animation calls to the Animator beside it.
public class AnimatorController : MonoBehaviour
{
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Play(string state) => animator.Play(state);
    public void SetBool(string name, bool value) => animator.SetBool(name, value);
    public void SetFloat(string name, float value) => animator.SetFloat(name, value);
    public float GetFloat(string name) => animator.GetFloat(name);
}
