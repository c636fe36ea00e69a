/*
 * Declares an empty component type with no fields or behaviour.
 */
using System.Security.Cryptography;
using UnityEngine;
using BRAVATIA.Event;

public class GUIManagerKiosk : MonoBehaviour {
}
