using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Lerp always starts from zero; at 60 fps t is about 0.0017, giving roughly (0.017, 0.017,
        // 0.017).
        transform.position = Vector3.Lerp(Vector3.zero, new Vector3(10, 10, 10), 0.1f * Time.deltaTime); 
    }
}
