/*
 * Adds an OnEnable hook that only tests Application.isPlaying and changes nothing.
 */
using UnityEngine;
public class GartatiaHide : MonoBehaviour {

    void OnEnable() {

        if (Application.isPlaying) {
        }
    }
}
