/*
 * Steps the rotation by degree updatePerSecond times a second, skipping steps while timeScale is
 * zero.
 */
using UnityEngine;

public class AutoRotation : iMonoBehaviour
{
    #region Member

    public int updatePerSecond = 0;
    public Vector3 degree = Vector3.zero;
    private int updateCursor = 0;

    #endregion Member

    #region Method

    void Update()
    {
        // The parity of elapsed steps flips every 1/updatePerSecond seconds, so 4 gives a step
        // every 0.25 s; at 0 it never flips and nothing rotates.
        int tUpdateCursor = ((int)(Time.timeSinceLevelLoad * updatePerSecond)) % 2;

        if (Time.timeScale > 0 && updateCursor != tUpdateCursor)
        {
            transform.Rotate(new Vector3(degree.x, degree.y, degree.z));
            updateCursor = tUpdateCursor;
        }
    }

    #endregion Method
}
