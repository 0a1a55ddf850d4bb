/*
 * Places the camera each frame after movement, height units above and distance units back along
 * world Z from the target. It then aims at the target.
 */
using UnityEngine;

public class TopDownCamera : MonoBehaviour
{ 
    public static TopDownCamera topDownCamera;

    public Transform target;
    public float height = 10.0f;
    public float distance = 20.0f;

    void Awake()
    {
        topDownCamera = this;
    }

    void LateUpdate()
   {
       // target must be assigned. LateUpdate runs after all Update calls, so the camera uses the
       // target's final position for the frame.
       Vector3 lookAt = target.position;
       Vector3 point = lookAt - Vector3.forward * distance + Vector3.up * height;
       transform.position = point;
       transform.LookAt(lookAt);
   }
}
