/*
 * Four states for a timeout countdown: disabled, counting, timed out, waiting.
 */
using UnityEngine;

public enum CannonTimeoutState {
    Disable,
    Counting,
    Timeout,
	Waiting
}
