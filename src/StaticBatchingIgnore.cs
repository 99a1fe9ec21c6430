/*
 * Marker component: static batching skips meshes on this object or its descendants.
 */
using UnityEngine;

public class StaticBatchingIgnore : MonoBehaviour
{
}
