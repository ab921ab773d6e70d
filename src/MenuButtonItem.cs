/*
 * Holds a page path that menus pass to ShowPageByName.
 */
using UnityEngine;

public class MenuButtonItem : MonoBehaviour {

    public string path;

}
