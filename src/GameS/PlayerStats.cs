/*
 * Takes each hit off health, stopping at zero (30 hit for 50 gives 0), and sends the result to the
 * HUD.
 */
using UnityEngine;

namespace GameS
{
    // Player health, 0..100, shown on the HUD.
    public class PlayerStats : MonoBehaviour
    {
        public int health = 100;

        public void Damage(int damage)
        {
            health = System.Math.Max(health - damage, 0);
            GameUIManager.Instance.OnHPIndicator_Update(health);
        }
    }
}
