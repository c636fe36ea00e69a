/*
 * Mirrors this component's enabled state onto another object: enabling it shows OnOff_Object and
 * disabling it hides it, or the reverse when OnOff_Inverse is set.
 */
using UnityEngine;

public class OnOffObjectWhenActive : MonoBehaviour {
    // Game object to on/off
    public GameObject OnOff_Object;
    public bool OnOff_Inverse;

    // MonoBehaviour
    void OnEnable() {
        // With no target assigned, both handlers log an error and return without changing any
        // object.
        if (null == OnOff_Object) {
            Debug.LogError("Error... OnOffObjectWhenActive::OnEnable()... OnOff_Object is null...");
            return;
        }
        if (false == OnOff_Inverse) {
            OnOff_Object.SetActive(true);
        } else {
            OnOff_Object.SetActive(false);
        }
    }

    void OnDisable() {
        if (null == OnOff_Object) {
            Debug.LogError("Error... OnOffObjectWhenActive::OnEnable()... OnOff_Object is null...");
            return;
        }
        if (false == OnOff_Inverse) {
            OnOff_Object.SetActive(false);
        } else {
            OnOff_Object.SetActive(true);
        }
    }
}
