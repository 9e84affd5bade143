/*
 * Callback type that is handed one GameObject and returns nothing.
 */
using UnityEngine;

public delegate void DelegateSpinNotification(GameObject obj);
