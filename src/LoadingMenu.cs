/*
 * An empty component class; it declares no members or behaviour.
 */
using UnityEngine;

public class LoadingMenu : MonoBehaviour {
}
