/*
 * Coroutines that act after a delay, one setting Time.timeScale and one decrementing
 * Labyrinth.blockEndWholeRoundCounter; callers start them with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineControl : MonoBehaviour {

    public static CoroutineControl instance;

    void Awake() {
        instance = this;
    }
    #region time control
    public static IEnumerator TimeScale(float delayTime, float timeScale = 1.0f) {

        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 this wait never ends.
        yield return new WaitForSeconds(delayTime);
        Time.timeScale = timeScale;
    }
    #endregion
    public static IEnumerator UnblockEndWholeRound(float time) {

        yield return new WaitForSeconds(time);
        Labyrinth.blockEndWholeRoundCounter--;
    }
}
