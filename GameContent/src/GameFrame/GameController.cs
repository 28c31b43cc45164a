/*
 * Routes mouse input to IClickable components and manages the views. On a press it raycasts for
 * the Clickable object under the pointer and keeps it in clickTrans, so a held drag keeps going to
 * that object. On release it raycasts again, so PressUp reaches whatever is under the pointer at
 * that moment. Load instantiates a Resources prefab under the main or secondary root and reapplies
 * saved visibility marks. The static helpers need Awake to have set gameController first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFrame
{
    // Delivers taps to the IClickables on the Clickable layer and loads the rooms (main) and
    // close-up views (secondary) from Resources.
    public class GameController : MonoBehaviour
    {
        public static GameController gameController;
        public static int level = 1;
        public Camera cam;
        public Transform mainRoot;
        public Transform secondaryRoot;
        /// <summary>
        /// Emptied whenever the secondary views are cleaned.
        /// </summary>
        public List<GameObject> deleteList = new List<GameObject>();
        public Transform clickTrans;
        public bool isFree = true;

        void Awake()
        {
            gameController = this;
            if (cam == null)
            {
                // Falls back to the camera tagged MainCamera when none is assigned.
                cam = Camera.main;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Kept so Pressing keeps going to the pressed object even after the pointer leaves
                // it.
                clickTrans = ShootRay();
                Vector3 pos = InputPosition();
                foreach (var c in GetClickables(clickTrans))
                {
                    c.PressDown(pos);
                }
            }
            else if (Input.GetMouseButton(0))
            {
                Vector3 pos = InputPosition();
                foreach (var c in GetClickables(clickTrans))
                {
                    c.Pressing(pos);
                }
            }
            // A press and a release may come in the same frame.
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 pos = InputPosition();
                foreach (var c in GetClickables(ShootRay()))
                {
                    c.PressUp(pos);
                }
                // Cleared so a later hold without a new press reaches nothing.
                clickTrans = null;
            }
        }

        static IClickable[] GetClickables(Transform tr)
        {
            if (tr == null)
            {
                // An empty array lets callers loop without a null check.
                return new IClickable[0];
            }
            return tr.gameObject.GetComponents<IClickable>();
        }

        static Vector3 InputPosition()
        {
            // Only the x and y of this point matter to the 2D raycast.
            return gameController.cam.ScreenToWorldPoint(Input.mousePosition);
        }

        // The Clickable object under the pointer, or null.
        public static Transform ShootRay()
        {
            // A zero direction tests just the point itself. The mask keeps only the Clickable
            // layer; if that were layer 8, the mask would be 256.
            RaycastHit2D hit = Physics2D.Raycast(InputPosition(), Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Clickable"));
            if (hit)
            {
                return hit.transform;
            }
            return null;
        }

        public static void LoadMain(string folderPath, string assetName)
        {
            Load(folderPath, assetName, gameController.mainRoot);
        }

        public static void LoadSecondary(string folderPath, string assetName)
        {
            Load(folderPath, assetName, gameController.secondaryRoot);
        }

        static GameObject Load(string folderPath, string assetName, Transform root)
        {
            GameObject prefab = Resources.Load<GameObject>(folderPath + "/" + assetName);
            if (prefab == null)
            {
                // A missing prefab only logs; it returns null and leaves the root unchanged.
                Debug.Log("No view at Resources/" + folderPath + "/" + assetName);
                return null;
            }
            GameObject go = Instantiate(prefab, root, false);
            // What was taken, solved or shown before stays so.
            GameSave.OpenHideObjs(go.transform);
            return go;
        }

        public static void CleanMains()
        {
            DestroyChildren(gameController.mainRoot);
        }

        public static void CleanSecondary()
        {
            DestroyChildren(gameController.secondaryRoot);
            gameController.deleteList.Clear();
            // Leaving a close-up shows the rooms again, which HideMains may have hidden.
            gameController.mainRoot.gameObject.SetActive(true);
        }

        public static void HideMains()
        {
            gameController.mainRoot.gameObject.SetActive(false);
        }

        static void DestroyChildren(Transform root)
        {
            for (int i = root.childCount - 1; i >= 0; i--)
            {
                // Destroy acts at frame end, so a view loaded in the same frame sits beside the
                // old children until then.
                Destroy(root.GetChild(i).gameObject);
            }
        }

        public static void SetBussy()
        {
            if (gameController != null)
            {
                gameController.isFree = false;
            }
        }

        public static void SetFree()
        {
            if (gameController != null)
            {
                gameController.isFree = true;
            }
        }

        public static void SetFreeDelay(float time)
        {
            if (gameController != null)
            {
                // Each call starts its own coroutine, so a SetBussy after it is still undone when
                // the delay ends.
                gameController.StartCoroutine(gameController.FreeDelay(time));
            }
        }

        IEnumerator FreeDelay(float time)
        {
            yield return new WaitForSeconds(time);
            isFree = true;
        }
    }
}
