/*
 * A component that stores only an integer index for a team tab button.
 */
using UnityEngine;

public class TeamTabButton_Prefab:MonoBehaviour {
    public int index;
}
