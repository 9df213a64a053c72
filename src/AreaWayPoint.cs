/*
 * A patrol point that reads its ID from the parent Area's areaID and caches the sibling
 * AI_Interactive an AI runs on arrival.
 */
using GameS;
using UnityEngine;

public class AreaWayPoint : MonoBehaviour
{
    public  Vector3             position    => transform.position;
    [HideInInspector] public    int          ID;
    public  bool                isActive    = true;

    private void Start()
    {
        ID                  = GetComponentInParent<Area>().data.areaID;
        interactive         = GetComponent<AI_Interactive>();
    }

    internal AI_Interactive interactive;
}
