/*
 * Two internal states, init and waitPkg; init is the default value.
 */
using UnityEngine;

internal enum DelayState {
    init,
    waitPkg
}
