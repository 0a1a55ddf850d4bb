/*
 * On each left click, casts a ray from the main camera through the cursor. It moves this object to
 * the hit point, lifted off the surface along the surface normal. It then sends SetTarget with
 * this transform to an optional receiver.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    // This is a helper script which will reposition the transform to the
    // point where the user clicked with the mouse
    //
    // It's used for positioning the target shown in the 2DPlatformer and 3DPlatformer
    // demo scenes, but is probably not useful for much else

    // you can also use it to test A.I navigation system
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;                 // a distance to keep from the surface, along the normal
        public GameObject setTargetOn;              // helper to send the "SetTarget" message to

        private void Update()
        {
            // ray-cast into the scene, with the ray going from the camera through the mouse

            if (!Input.GetMouseButtonDown(0)) return;
            RaycastHit hitInfo;
            // A miss leaves the object where it is. A hit on flat ground at y 0, with the normal
            // pointing up and offset 1.5, puts it at y 1.5.
            if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo)) return;
            // if the ray hits something the transform is positioned at that point, offset from the surface by surfaceOffset
            transform.position = hitInfo.point + hitInfo.normal*surfaceOffset;

            // if there is a setTargetOn object set, then set it's target to this object
            if (setTargetOn != null)
            {
                // SendMessage by default requires a receiver, so an object with no SetTarget
                // method logs an error.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
