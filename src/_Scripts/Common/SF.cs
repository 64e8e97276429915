/*
 * Static screen-space helpers with no shared state. The pick functions cast a ray from a camera
 * through a pixel position and return the collider objects it hits. getRelativeVector and
 * getAbsoluteVector convert between the main camera's pixels and a fixed 640x960 layout space
 * whose y axis runs downward from the top. There is also a rectangle test and a small inclusive
 * integer range type.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Support Function
/// 로직에 상관없는 전역으로 사용되는 함수들
/// </summary>
public class SF
{
    //static function
    //레이터치로 GameObject를 검색함.
    public static GameObject PickObject(Camera camera, Vector2 screenPos)
    {
        // ScreenPointToRay starts the ray at the camera and passes it through the given pixel, so
        // the ray works for both perspective and orthographic cameras.
        Ray ray	= camera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        // Physics.Raycast reports only the nearest hit collider. When nothing is hit, the method
        // returns null.
        if (Physics.Raycast(ray, out hit)) {
            return hit.collider.gameObject; //raytouch로 select함.
        }
        return null;
    }

    public static GameObject PickObject(Camera camera, Vector2 screenPos, LayerMask mask)
    {
        Ray ray = camera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        // Same as the overload above, except that only colliders on layers in mask.value can be
        // hit. The distance is unlimited.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask.value)) {
            return hit.collider.gameObject; //raytouch로 select함.
        }
        return null;
    }

    public static GameObject[] PickObjects(Camera camera, Vector2 screenPos)
    {
        Ray ray	= camera.ScreenPointToRay(screenPos);
        // RaycastAll reports every collider along the ray, in no guaranteed order.
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
        if (hits.Length > 0)
        {
            GameObject[] objects;
            objects = new GameObject[hits.Length];
            int i = 0;
            foreach (var hit in hits)
            {
                objects[i] = hit.collider.gameObject;
                i++;
            }

            // Orders the results by each object's world z position, not by hit distance. For
            // example, an object at z 5 comes before one at z 10.
            var result = from go in objects
                         orderby go.transform.position.z
                         select go;

            return result.ToArray();
        }
        // When nothing is hit, the result is null rather than an empty array, so callers must
        // check for null.
        return null;
    }

    public static GameObject[] PickObjects(Camera camera, Vector2 screenPos, LayerMask mask)
    {
        Ray ray = camera.ScreenPointToRay(screenPos);
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, mask.value);
        if (hits.Length > 0)
        {
            GameObject[] objects;
            objects = new GameObject[hits.Length];
            int i = 0;
            foreach (var hit in hits)
            {
                objects[i] = hit.collider.gameObject;
                i++;
            }
            // This masked overload returns objects in RaycastAll's order, without the z sort.
            return objects;
        }
        return null;
    }

    public static GameObject PickObject(Vector2 screenPos)
    {
        // Uses the camera tagged MainCamera.
        return PickObject(Camera.main, screenPos);
    }

    /// <summary>
    /// 640X960 기준 좌표를 반환한다.
    /// </summary>
    public static Vector2 getRelativeVector(Vector2 vector)
    {
        // With no main camera there is nothing to convert against, so the origin is returned.
        if (Camera.main == null)
        {
            return new Vector2(0f, 0f);
        }

        // The viewport fraction is scaled to 640 wide, and y is flipped so that 0 is the top. For
        // example, viewport (0.5, 0.25) becomes (320, 720).
        vector.x = Camera.main.ScreenToViewportPoint(vector).x * 640f;
        vector.y = 960f - Camera.main.ScreenToViewportPoint(vector).y * 960f;
        // Pixels outside the camera's viewport are clamped onto the 0..640 by 0..960 area.
        if (vector.x < 0f)
        {
            vector.x = 0f;
        }
        if (vector.x > 640f)
        {
            vector.x = 640f;
        }
        if (vector.y < 0f)
        {
            vector.y = 0f;
        }
        if (vector.y > 960f)
        {
            vector.y = 960f;
        }
        return vector;
    }

    /// <summary>
    /// 640X960 좌표의 위치를 현재 카메라의 픽셀 좌표를 반환한다.
    /// </summary>
    public static Vector2 getAbsoluteVector(Vector2 vector)
    {
        if (Camera.main == null)
        {
            return new Vector2(0f, 0f);
        }

        Vector3 dVector = Vector3.zero;
        // Inverse of getRelativeVector: y is flipped back, then both axes are divided down to
        // viewport fractions. For example, (320, 720) becomes viewport (0.5, 0.25) and then camera
        // pixels. No clamping is applied.
        vector.y = 960f - vector.y;
        vector.y = vector.y / 960f;
        vector.x = vector.x / 640f;
        dVector.y = vector.y;
        dVector.x = vector.x;
        dVector = Camera.main.ViewportToScreenPoint(dVector);
        return new Vector2(dVector.x, dVector.y);
    }

    /// <summary>
    /// 원하는 사각형안에 있는지 체크
    /// </summary>
    /// <param name="rect"></param> 영역
    public static bool CheckInside(Rect rect, Vector2 vector)
    {
        // Rect.Contains counts the minimum edges as inside but excludes the maximum edges.
        if (rect.Contains(vector))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Inclusive integer range. For example, min 3 and max 7 give count 5. The count is fixed when
    /// constructed and does not follow later edits to min or max.
    /// </summary>
    public class MinMax
    {
        public int min;
        public int max;
        public int count;

        public MinMax(int min, int max)
        {
            this.min = min;
            this.max = max;
            this.count = this.max - this.min + 1;
        }
    }
}
