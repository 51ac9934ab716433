/*
 * Declares a Unity component class with no members of its own.
 */
using UnityEngine;

internal class GibSpawner : MonoBehaviour {
}
