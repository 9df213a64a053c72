/*
 * Base for objects the player can use. It caches the required Outline and subscribes the
 * subclass's OnInteractive to the OnUse delegate in Start. Interactive hides the outline and
 * invokes OnUse with the acting object. Subclasses that override Start must call base.Start, or
 * uses have no handler.
 */
using GameS;
using Photon.Pun;
using UnityEngine;

[RequireComponent(typeof(Outline))]
[RequireComponent(typeof(Collider))]
public abstract class InteractiveObject : MonoBehaviourPun
{
    [HideInInspector]
    public  Vector3         hitPoint;
    public  bool            canSelect   = true;
    
    internal Outline        outline;
    
    public  delegate void   InteractiveEvent(GameObject actor);
    public  InteractiveEvent OnUse;

    private void Awake()
    {
        outline     = GetComponent<Outline>();
    }

    public virtual void Start()
    {
        OnUse       += OnInteractive;
    }

    /// <summary>
    /// Disabling the object always removes its highlight.
    /// </summary>
    public virtual void OnDisable()
    {
        ChangeOutline(false);
    }

    public void ChangeOutline(bool status)
    {
        if (status)                 outline.enabled = true;
        else                        outline.enabled = false;
    }
    
    private bool  IsSelected()               => PlayerInteractive.Instance.currentInteractiveObject == this;

    private bool  DistanceStatus(Vector3 point)
    {
        if (Camera.main == null || PlayerInteractive.Instance.currentInteractiveObject != gameObject) return false;

        bool status;
        // Out of range when the camera is farther from the point than the player's
        // outlineRayMaxDistance.
        if (Vector3.Distance(Camera.main.transform.position, point) > PlayerInteractive.Instance.data.outlineRayMaxDistance) status  = false;
        else                                                  status  = true;

        return status;
    }

    public void Interactive(GameObject actor)
    {
        ChangeOutline(false);
        OnUse.Invoke(actor);
    }
    
    public abstract void OnInteractive(GameObject actor);
}
