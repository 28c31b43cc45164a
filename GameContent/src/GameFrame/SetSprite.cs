/*
 * On Start, loads a Sprite from Resources by spritePath and assigns it to the Image on the same
 * object, logging whether the load returned null. A null or empty path leaves the Image untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameFrame
{
    public class SetSprite : MonoBehaviour
    {
        public string spritePath;

        private void Start()
        {
            if (spritePath != null && spritePath != string.Empty)
            {
                Debug.Log("ss");
                var sprite = Resources.Load<Sprite>(spritePath);
                Debug.Log(sprite==null);
                GetComponent<Image>().sprite = sprite;
            }
        }
    }
}
