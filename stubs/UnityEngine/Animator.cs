// Stand-in for the Unity engine (UnityEngine): Animator (state per layer, parameters, layer weights, StateMachineBehaviour exits) and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly List<KeyValuePair<string, StateMachineBehaviour>> behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();

        public void AddBehaviour(string state, StateMachineBehaviour behaviour) => behaviours.Add(new KeyValuePair<string, StateMachineBehaviour>(state, behaviour));
        public string GetState(int layer = 0) => states.TryGetValue(layer, out string s) ? s : null;

        /// <summary>
        /// The state changes at once and OnStateExit runs inside this call, whereas Unity applies
        /// Play on the animator's next update and raises behaviour callbacks there.
        /// </summary>
        public void Play(string stateName, int layer = 0)
        {
            string left = GetState(layer);
            states[layer] = stateName;
            if (left == null || left == stateName) return;
            foreach (var b in behaviours.ToArray())
                if (b.Key == left) b.Value.OnStateExit(this, default, layer);
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// An unknown parameter name reads as false here without the warning Unity logs.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1f : 0f;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
