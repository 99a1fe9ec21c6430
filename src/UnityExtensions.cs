/*
 * Exposes the running platform through a static property that returns Application.platform.
 */
using UnityEngine;

public static class UnityExtensions {
    public static RuntimePlatform platform {
        get {
            return Application.platform;
        }
    }
}
