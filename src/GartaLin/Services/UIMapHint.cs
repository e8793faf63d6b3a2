using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Services
{
    /// <summary>
    /// The hint over map and castle items: placed at a position with a header and a text, hidden
    /// (object inactive) otherwise.
    /// </summary>
    public class UIMapHint : MonoBehaviour
    {
        public static UIMapHint instance;

        public Text headerText;
        public Text text;

        public void Awake()
        {
            instance = this;
            gameObject.SetActive(false);
        }

        public void ShowHint(Vector3 position, string header, string description)
        {
            transform.position = position;
            headerText.text = header;
            text.text = description;
            gameObject.SetActive(true);
        }

        public void HideHint()
        {
            gameObject.SetActive(false);
        }
    }
}
