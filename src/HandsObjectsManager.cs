/*
 * Shows or finds hand-held props by matching child object names to PropType enum names.
 */
using UnityEngine;

public class HandsObjectsManager : MonoBehaviour
{
    public void EnableObject(PropType type)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Every child with a matching name is enabled and the others are left alone, so call
            // ClearHands first to show just one.
            if (transform.GetChild(i).name == type.ToString())
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public GameObject GetGameObject(PropType type)
    {
        GameObject gm = null;
        
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).name == type.ToString())
            {
                // The loop keeps scanning, so with duplicate names the last match wins. Returns
                // null if nothing matches.
                gm = transform.GetChild(i).gameObject;
            }
        }

        return gm;
    }
    
    public void ClearHands()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
