/*
 * Reported disconnect reasons: version mismatch, incorrect password, or unknown.
 */
using UnityEngine;

public enum DisconnectReason {
	versionMismatch,
    passwordIncorrect,
	unknown
}
