/*
 * Shows the player's sol from the model, and the add handler opens the shop page at entry 0.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteLio;

public class CoinButton : MonoBehaviour {
    public Text sol;
    public Button addButton;

    public void SetData () {
        sol.text = Model.GetInstance.UPDATE_INFO.player.sol.ToString();
    }

    public void AddHandler () {
        Debug.Log("Add Sol");
        SingleMonoBehaviour<MyPage>.GetInstance()
           .ShowPage<Shop>(false)
           .Goto(0);
    }
}
