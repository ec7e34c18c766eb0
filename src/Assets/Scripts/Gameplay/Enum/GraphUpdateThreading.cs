/*
 * Three threading choices with implicit values 0, 1 and 2, in order.
 */
using UnityEngine;

public enum GraphUpdateThreading {
	UnityThread,
	SeparateThread,
	SeparateAndUnityInit,
}
