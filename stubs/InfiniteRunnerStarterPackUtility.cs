// Stand-in for the starter pack's utility class: only the recursive activation the game calls.
using UnityEngine;

public static class InfiniteRunnerStarterPackUtility {
    public static void ActiveRecursively(Transform obj, bool active) {
        obj.gameObject.SetActive(active);
        foreach (Transform child in obj) {
            ActiveRecursively(child, active);
        }
    }
}
