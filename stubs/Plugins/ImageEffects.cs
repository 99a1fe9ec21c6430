// Stand-in for the camera image effects Blur, GrayscaleEffect and ReflectionFx (no renderer here): their settings only.
using UnityEngine;

public class Blur : MonoBehaviour { public float blurSize; }
public class GrayscaleEffect : MonoBehaviour { public float strength; }
public class ReflectionFx : MonoBehaviour { public bool isActive = true; }
