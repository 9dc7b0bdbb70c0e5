/*
 * Lists four purchase states, implicitly numbered 0 to 3 in order.
 */
using UnityEngine;

public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}
