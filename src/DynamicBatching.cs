/*
 * Entry point that splits the meshes under a root through a DynamicBatchingItem capped at 180
 * vertices per piece.
 */
using UnityEngine;

public static class DynamicBatching
{
	public static void Batch(GameObject root, bool markAsStaticAfterBatch = false)
	{
        DynamicBatchingItem item = new DynamicBatchingItem();
        item.root = root;
        item.maxVertices = 180;
        item.Batch(markAsStaticAfterBatch);
	}
	
	public static void BatchAndSave(GameObject root)
	{
	}
}
