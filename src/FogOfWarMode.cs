/*
 * Clears to a solid colour on the first frame, then, unless isDynamic, clears only depth so
 * earlier images stay on screen.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FogOfWarMode : MonoBehaviour
{
    Camera _camera;
    public bool isDynamic = false;
    void Start()
    {
        _camera = GetComponent<Camera>();
        _camera.clearFlags = CameraClearFlags.SolidColor;
    }

    void OnPostRender()
    {
        if (isDynamic == false)
            _camera.clearFlags = CameraClearFlags.Depth;
    }
}
