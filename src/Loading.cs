using UnityEngine;

/// <summary>
/// Base of the loading overlays.
/// </summary>
public class Loading : MonoBehaviour
{
}
