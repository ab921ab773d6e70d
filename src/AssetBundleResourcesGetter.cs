using UnityEngine;

/// <summary>
/// Inspector slot on the shared object; it holds no behaviour of its own.
/// </summary>
public class AssetBundleResourcesGetter : MonoBehaviour
{
}
