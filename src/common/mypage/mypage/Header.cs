/*
 * Refreshes the header's status, coin, AP and log widgets from the model. SetIll passes the
 * opposite of isIll to the status widget's SetHeart and refreshes the log icon only when the plant
 * is not ill.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.UI;

namespace common.mypage.mypage {
    public class Header : MonoBehaviour {
        public CoinButton coinButton;
        public Ap ap;
        public PlantStatus plantStatus;
        public Button logButton;

        public void UpdateData () {
            plantStatus.SetData();
            coinButton.SetData();
            ap.SetApWithServerData();
            logButton.GetComponent<LogButton>().SetIcon();
        }

        public void SetIll(bool isIll) {
            var planterInfo = Model.GetInstance.UPDATE_INFO.planter_list[Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID];

            plantStatus.SetHeart(!isIll);

            if(!isIll) {
                logButton.GetComponent<LogButton>().SetIcon();
            }
        }
    }
}
