/*
 * Holds one array of vertex positions in a public field.
 */
using UnityEngine;

public class VertexData {
  public Vector3[] permaVerts;
}
