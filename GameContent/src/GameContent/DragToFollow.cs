/*
 * Lets the user drag this object with the mouse or a single touch. A press whose 2D raycast hits
 * this transform starts following. Each frame while following, both this object and followTar move
 * to the pointer's world position, keeping followTar's Z.
 */
using UnityEngine;

namespace GameContent
{
    public class DragToFollow : MonoBehaviour
    {
        public Camera cam;
        public Transform followTar;
        public bool following;
        // Start is called before the first frame update
        void Start()
        {
            if ( cam == null )
                cam = Camera.main;
        }

        // Update is called once per frame
        void Update()
        {
            if ( Input.GetMouseButtonDown( 0 ) )
            {
                Vector2 pos = cam.ScreenToWorldPoint( Input.mousePosition );
                // A short 0.1-unit ray from the pointer works as a point test against the collider
                // under it.
                RaycastHit2D hit = Physics2D.Raycast( pos, Vector2.up, 0.1f );
                if ( hit && hit.transform == transform )
                {
                    following = true;
                }
            }
            else if ( Input.GetMouseButtonUp(0) || Input.touchCount > 1 )
            {
                following = false;
            }

            if ( following == true )
            {
                Vector3 pos = cam.ScreenToWorldPoint( Input.mousePosition );
                Vector3 tarPos = new Vector3( pos.x, pos.y, followTar.position.z );
                transform.position = tarPos;
                followTar.position = tarPos;
            }
        }

        private void OnDisable()
        {
            following = false;
        }
    }
}
