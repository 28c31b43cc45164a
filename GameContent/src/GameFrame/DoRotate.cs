/*
 * Spins its object around the z axis at speed degrees per second while active. The static
 * ShowRotate and HideRotate toggle the one instance that Awake registered.
 */
using UnityEngine;

namespace GameFrame
{
    // The busy spinner in the canvas (shown while a purchase runs).
    public class DoRotate : MonoBehaviour
    {
        static DoRotate instance;
        public float speed = 360f;

        void Awake()
        {
            instance = this;
            // The object must be active for Awake to run, so it hides itself right after
            // registering.
            gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 angles = transform.localEulerAngles;
            transform.localEulerAngles = new Vector3(angles.x, angles.y, angles.z - speed * Time.deltaTime);
        }

        public static void ShowRotate()
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(true);
            }
        }

        public static void HideRotate()
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }
    }
}
