using UnityEngine;
using UnityEngine.UI;

namespace GameS
{
    // Shows its key's localized text in the Text beside it.
    public class LocalizationComponent : MonoBehaviour
    {
        public string key;

        private void Start()
        {
            LoadText();
        }

        public void LoadText()
        {
            GetComponent<Text>().text = LocalizationManager.Instance.GetTextByKey(key);
        }
    }
}
