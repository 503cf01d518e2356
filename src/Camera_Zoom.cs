/*
 * Holds a static instance and a zoom factor; no code here sets them.
 */
using UnityEngine;

public class Camera_Zoom {
    public static Camera_Zoom instance;
    public float ZoomFactor;
}
