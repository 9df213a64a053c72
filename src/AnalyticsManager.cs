/*
 * Sends one Unity Analytics custom event, named after the active scene, each time a scene finishes
 * loading after Start subscribes.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AnalyticsManager : MonoBehaviour
{
    private void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoadedCustomEvent;
    }
    
    void OnSceneLoadedCustomEvent(Scene scene, LoadSceneMode mode)
    {
        Analytics.CustomEvent(SceneManager.GetActiveScene().name);
    }
    
}
