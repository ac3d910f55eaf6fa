/*
 * Holds the camera that renders the map into a texture and editor actions that snap the renderer
 * to the world grid and correct the camera offset.
 */
using UnityEngine;

public class MapRenderer : AObject
{
    public Camera renderCamera;

    //getters
    public Texture mapTexture { get { return renderCamera.targetTexture; } }

    void Start()
    {
        
    }

    [ContextMenu("Set location in the World")]
    void SetWorldLocation()
    {
        World world = World.Find();
        position = world.GetPosition(world.GetLocationInWorld(position));
    }

    [ContextMenu("Correct Camera Location")]
    void CorrectCameraLocation()
    {
        Transform t = renderCamera.transform;

        Vector3 pos = t.localPosition;
        // A camera pitched down by x degrees at height y centres its view y * tan(90 - x) ahead;
        // for x 60 and y 10 that is about 5.77, so z becomes -5.77 and the view centre lands over
        // the local origin.
        pos.z = -Mathf.Tan(Mathf.Deg2Rad * (90 - t.rotation.eulerAngles.x)) * pos.y;
        t.localPosition = pos;
    }
}
