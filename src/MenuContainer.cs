/*
 * At Start, shows the main menu and wires the callbacks that switch between it, the sub menu and
 * the settings panel, keeping one visible at a time. Toggle 2 leads to the sub menu and toggle 3
 * to settings. Each back action returns to the main menu and clears the toggle that led there.
 */
using UnityEngine;

public class MenuContainer : MonoBehaviour {

    public Menu menu;
    public SubMenu subMenu;
    public SubNextMenu subNextMenu;
    public Setting setting;
    public MenuToggles menuToggles;

    void Start() {
        SetActive (0);
        menuToggles.unityAction = isSubMenu => {
            if (isSubMenu) {
                SetActive (1);
            } else {
                SetActive (2);
            }
        };

        subMenu.unityAction = () => {
            SetActive (0);
            menuToggles.togglelist[2].isOn = false;
        };

        subNextMenu.unityAction = () => {
            SetActive (0);
            // The sub next menu is reached from the sub menu, so its back also clears toggle 2.
            menuToggles.togglelist[2].isOn = false;
        };

        setting.unityAction = () => {
            SetActive (0);
            menuToggles.togglelist[3].isOn = false;
        };
    }

    /// <summary>
    /// Ids 1 and 2 fall back to the main menu when their toggle is off; turning toggle 3 off makes
    /// SetActive(2) show menu 0.
    /// </summary>
    void SetActive(int id) {
        if (id == 0) {
            ShowMenu (0);
        } else if (id == 1) {
            if (menuToggles.togglelist[2].isOn) {
                ShowMenu (1);
            } else {
                ShowMenu (0);
            }
        } else if (id == 2) {
            if (menuToggles.togglelist[3].isOn) {
                ShowMenu (2);
            } else {
                ShowMenu (0);
            }
        }
    }

    void ShowMenu(int id) {
        switch (id) {
        case 0:
            menu.gameObject.SetActive (true);
            subMenu.gameObject.SetActive (false);
            subNextMenu.gameObject.SetActive (false);
            setting.gameObject.SetActive (false);
            break;

        case 1:
            menu.gameObject.SetActive (false);
            subMenu.gameObject.SetActive (true);
            subNextMenu.gameObject.SetActive (false);
            setting.gameObject.SetActive (false);
            break;

        case 2:
            menu.gameObject.SetActive (false);
            subMenu.gameObject.SetActive (false);
            subNextMenu.gameObject.SetActive (false);
            setting.gameObject.SetActive (true);
            break;
        }
    }
}
