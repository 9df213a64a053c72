using UnityEngine;

namespace GameS
{
    /// <summary>
    /// Completes the basement step with no mission check, whenever it is used.
    /// </summary>
    public class Enter_basement_SIN_Mission_Interactive : InteractiveObject
    {
        public override void OnInteractive(GameObject actor)
        {
            Enter_basement_SIN_Mission.CompleteMission();
        }
    }
}
