/*
 * Implements ILoadingMediator by activating or deactivating this GameObject, logging each call.
 */
using UnityEngine;

public class LoadingMediator : MonoBehaviour, ILoadingMediator
{

    public void Show()
    {
        Debug.Log("Show");
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        Debug.Log("Hide");
        gameObject.SetActive(false);
    }
}
