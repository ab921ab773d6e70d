/*
 * Soil selector. Toggles whose index is below the model's open_soil_id are enabled and white; the
 * rest are disabled and greyed. GetValue reports the selected soil as a 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoilList : MonoBehaviour,IGetValueable
{
    public List<Toggle> toggleList;
    public List<Image> imageList;
    public CanvasGroup soilGroup;
    private void Start()
    {
        EnableOrDisable();
    }

    public int GetValue()
    {
        int count = toggleList.Count;
        for(int i = 0;i < count; i++) {
            Toggle toggle = toggleList[i];
            if (toggle.isOn) {
                // The first toggle that is on wins; for example, index 2 being on returns 3.
                return i + 1;
            }
        }
        // When no toggle is on, soil 1 is the default.
        return 1;
    }

    public void EnableOrDisable()
    {
        int currentSoilNumber = FenteLio.Model.GetInstance.UPDATE_INFO.open_soil_id;
        List<int> idList = new List<int>();
        // An open_soil_id of 3 gives ids 0, 1 and 2, so the first three toggles are usable.
        for (int i = 0; i < currentSoilNumber; i++) {
            idList.Add(i);
        }

        int count = toggleList.Count;
        for (int i = 0; i < count; i++) {
            // imageList is indexed in step with toggleList, so it needs at least as many entries.
            toggleList[i].interactable = idList.Contains(i);
            if (!toggleList[i].interactable) {
                imageList[i].color = new Color(96 / 255.0f, 96 / 255.0f, 96 / 255.0f, 1);
            }
            else {
                imageList[i].color = Color.white;
            }
            // The whole group is made interactive and raycast-blocking, whichever toggles are
            // locked.
            soilGroup.interactable = soilGroup.blocksRaycasts = true ;
        }
    }
}
