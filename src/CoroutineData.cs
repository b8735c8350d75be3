/*
 * Holds a start time and remaining duration; calcuateNewDuration subtracts time elapsed since
 * startTime.
 */
using UnityEngine;

public class CoroutineData {
    public float startTime;
    public float duration;

    public CoroutineData() {
        startTime = 0;
        duration = 0;
    }

    public void calcuateNewDuration() {
        duration -= Time.time - startTime;
    }
}
