/*
 * On the first frame, fits the camera viewport to a centred 640x960 (2:3) area, adding side or top
 * bands as needed, then removes this component.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        float y = 0;
        y = (float)Screen.height / (float)Screen.width;
        // For example, 1024x768 gives y 0.75, z 0.8 and x 0.5, so the rect is (0.25, 0, 0.5, 1). A
        // ratio of exactly 1.5 leaves the rect unchanged.
        if (y < 1.5f) // Width screen
        {
            float z = Screen.height / 960.0f;
            float x = 640 * z / Screen.width;
            camera.rect = new Rect((1 - x) / 2, 0, x, 1.0f);
        }
        else if (y > 1.5f) // Height screen
        {
            float z = Screen.width / 640.0f;
            float x = 960 * z / Screen.height;
            camera.rect = new Rect(0, (1 - x) / 2, 1.0f, x);
        }

        Destroy(this);

    }
}
