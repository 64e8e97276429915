/*
 * Fits the camera to a width-by-height area like the fixed 640x960 fit, but keeps the camera's
 * current rect y, and on wide screens its height too.
 */
using UnityEngine;

public class CameraAdjust_Dialog : MonoBehaviour {

    public float width = 640;
    public float height = 960;
    void Start()
    {
      
        float y = 0;
        y = (float)Screen.height / (float)Screen.width;
        if (y < 1.5f) // Width screen
        {
            // height cancels out, so z is Screen.height/960. With the default width of 640 the
            // result matches the fixed 640x960 fit.
            float z = height * Screen.height / 960.0f / height;
            float x = width * z / Screen.width;
            camera.rect = new Rect((1 - x) / 2, camera.rect.y, x, camera.rect.height);
        }
        else if (y > 1.5f) // Height screen
        {
            float z = width * Screen.width / 640.0f / width;
            float x = height * z / Screen.height;
			camera.rect = new Rect(0, camera.rect.y, 1.0f, x);
        }   

        Destroy(this);

    }
}
