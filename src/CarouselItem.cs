/*
 * Renders one carousel slot from its PlanterInfo and routes its taps. SetPlanterInfo picks one of
 * three looks. An empty bed (target_type 0) gets the open button; an occupied planter (above 0)
 * gets the character sprite, shadow, ill marker or sleep object; a null or negative target_type is
 * drawn as a locked slot. CarouselUI gives each item a sleep object and assigns planterInfo before
 * calling SetPlanterInfo, which relies on both. Tapping the character stores the front planter's
 * list index as the current plant and switches to the my-page screen.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.UI;

public class CarouselItem : MonoBehaviour {

    public Button btn_base;
    public Button btn_character;
    public Button btn_open;
    public Image img_ill;
    public GameObject sleep;
    public Image img_shadow;
    public Text txt_open;
    public Text txt_open_desc;

    PlanterInfo _planterInfo;
    void Awake()
    {
        // The button fields are looked up by child path at Awake, replacing any values assigned in
        // the inspector.
        btn_base = transform.FindChild("btn_base").GetComponent<Button>();
        btn_character = transform.FindChild("characterPos/btn_character").GetComponent<Button>();
        btn_open = transform.FindChild("btn_open").GetComponent<Button>();
        btn_character.onClick.AddListener(OnCharacterClick);
        btn_open.onClick.AddListener(OnOpenClick);
    }
    /// <summary>
    /// A plain field wrapper: assigning it does not redraw the slot until SetPlanterInfo is called.
    /// </summary>
    public PlanterInfo planterInfo
    {
        get
        {
           return _planterInfo;
        }
        set
        {
            _planterInfo = value;
        }
    }

    public void SetPlanterInfo()
    {
        if (_planterInfo != null)
        {
            // The sleep object is moved next to the character button on each refresh and reset to
            // zero position and unit scale under that parent.
            sleep.transform.SetParent(btn_character.transform.parent);
            sleep.transform.localPosition = Vector3.zero;
            sleep.transform.localScale = Vector3.one;

            Button sleepButton = sleep.GetComponentInChildren<Button>(true);
            if (sleepButton != null)
            {
                // Listeners are cleared first, so repeated refreshes leave a single
                // OnCharacterClick on the sleep button.
                sleepButton.onClick.RemoveAllListeners();
                sleepButton.onClick.AddListener(OnCharacterClick);
            }
                
            // target_type 0 is an empty bed: the planter color and soil are shown, but no
            // character, shadow or status markers.
            if(_planterInfo.target_type ==0)
            {
                btn_open.gameObject.SetActive(true);
                btn_character.gameObject.SetActive(false);
                btn_base.GetComponent<Image>().sprite = MyPage.GetInstance().GetNormalPlanterSprite(_planterInfo.color);
                btn_base.transform.FindChild("img_soil").GetComponent<Image>().sprite = MyPage.GetInstance().GetSoilSprite(_planterInfo.m_soil_id);
                txt_open.text = "苗床";
                txt_open_desc.text = "このプランターには\nココネがいません";
                img_ill.gameObject.SetActive(false);
                sleep.gameObject.SetActive(false);
                img_shadow.gameObject.SetActive(false);
            }
            else if (_planterInfo.target_type > 0)
            {
                // Shadow scale defaults to target_type (type 2 gives 2x), with fixed overrides of
                // 1.6 for type 1 and 2.3 for type 3.
                img_shadow.transform.localScale = Vector3.one * _planterInfo.target_type;
                if (_planterInfo.target_type == 1)
                {
                    img_shadow.transform.localScale = Vector3.one * 1.6f;
                }
                else if (_planterInfo.target_type == 3)
                {
                    img_shadow.transform.localScale = Vector3.one * 2.3f;
                }
                img_shadow.gameObject.SetActive(true);
                btn_open.gameObject.SetActive(false);
                btn_character.gameObject.SetActive(true);
                btn_base.GetComponent<Image>().sprite = MyPage.GetInstance().GetNormalPlanterSprite(_planterInfo.color);
                
                btn_base.transform.FindChild("img_soil").GetComponent<Image>().sprite = MyPage.GetInstance().GetSoilSprite(_planterInfo.m_soil_id);
                
                // Status values not matched here leave the ill marker and sleep object as a
                // previous refresh set them.
                switch((CharacterStatus)_planterInfo.status)
                {
                    case CharacterStatus.Immortal:
                        img_ill.gameObject.SetActive(false);
                        sleep.gameObject.SetActive(false);
                        break;
                    case CharacterStatus.Ill:
                        img_ill.gameObject.SetActive(true);
                        sleep.gameObject.SetActive(false);
                        break;
                    // A sleeping planter hides the character and shadow and shows the sleep object
                    // instead.
                    case CharacterStatus.Sleep:
                        img_ill.gameObject.SetActive(false);
                        sleep.gameObject.SetActive(true);
                        img_shadow.gameObject.SetActive(false);
                        btn_character.gameObject.SetActive(false);
                        if(_planterInfo.target_type ==3)
                        {
                            btn_character.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 350);
                        }
                       
                        break;
                }
                
                img_ill.transform.localScale = Vector3.one;
                // Ill planters above type 1 use the ill action illustration; all other planters
                // use the static sprite for their status.
                if(_planterInfo.status == (int)CharacterStatus.Ill && _planterInfo.target_type >1)
                {
                    btn_character.GetComponent<Image>().sprite = MyPage.GetInstance().GetIllustrationByAction(_planterInfo.target_type, _planterInfo.target_id, CharacterAcitonType.Ill);
                }
                else
                {
                    btn_character.GetComponent<Image>().sprite = MyPage.GetInstance().GetStaticCharaSprite(_planterInfo.target_type, _planterInfo.target_id, _planterInfo.status);
                }
                // Size is reset to the sprite's native size before scaling, so the 1.6 factor does
                // not compound across refreshes.
                btn_character.GetComponent<Image>().SetNativeSize();
                RectTransform characterRect = btn_character.GetComponent<RectTransform>();
                if (_planterInfo.target_type > 1)
                {
                    characterRect.sizeDelta = characterRect.sizeDelta * 1.6f;
                }
                
                // Raises the character by half its height: a 200-unit-tall type 2 sprite becomes
                // 320 tall and sits at y = 160.
                characterRect.anchoredPosition = new Vector2(0, characterRect.sizeDelta.y / 2);
               
                // Fixed positions for type 3 override the computed one; for target_id 5 the ill
                // check runs last, so an ill one ends at 208.9 rather than 322.
                if(_planterInfo.target_type==3 && (CharacterStatus)_planterInfo.status == CharacterStatus.Sleep)
                {
                    characterRect.anchoredPosition = new Vector2(0, 350);
                }
                if (_planterInfo.target_type == 3 && _planterInfo.target_id == 5 && _planterInfo.status !=(int)CharacterStatus.Sleep)
                {
                    characterRect.anchoredPosition = new Vector2(0, 322);
                }
                if (_planterInfo.target_type == 3 && _planterInfo.target_id == 5 && _planterInfo.status == (int)CharacterStatus.Ill)
                {
                    characterRect.anchoredPosition = new Vector2(0, 208.9f);
                }

                // The ill marker is offset from the character's anchor by half the character's
                // size plus half its own size, placing it up and to the right.
                RectTransform rect = img_ill.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(characterRect.sizeDelta.x / 2, characterRect.sizeDelta.y / 2) +
                                                 new Vector2(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2);  
            }
            else
            {
                // A negative target_type is drawn as a locked slot, the same as a missing planter
                // below.
                img_ill.gameObject.SetActive(false);
                sleep.gameObject.SetActive(false);
                img_shadow.gameObject.SetActive(false);
                btn_open.gameObject.SetActive(true);
                btn_character.gameObject.SetActive(false);
                btn_base.GetComponent<Image>().sprite = MyPage.GetInstance().GetNormalPlanterSprite(0);
                btn_base.transform.FindChild("img_soil").GetComponent<Image>().sprite = MyPage.GetInstance().GetSoilSprite(0);
                txt_open.text = "解放";
                txt_open_desc.text = "このプランターは\nまだ未開放です";
            }  
        }
        else
        {
            // No planter for this slot: the default planter and soil sprites are shown with the
            // locked-slot texts.
            img_ill.gameObject.SetActive(false);
            sleep.gameObject.SetActive(false);
            img_shadow.gameObject.SetActive(false);
            btn_open.gameObject.SetActive(true);
            btn_character.gameObject.SetActive(false);
            btn_base.GetComponent<Image>().sprite = MyPage.GetInstance().GetNormalPlanterSprite(0);
            btn_base.transform.FindChild("img_soil").GetComponent<Image>().sprite = MyPage.GetInstance().GetSoilSprite(0);
            txt_open.text = "解放";
            txt_open_desc.text = "このプランターは\nまだ未開放です";
        }
    }

    void OnOpenClick()
    {
        Debug.Log("OnOpenClick");
        
        // A null planter or a negative target_type means the slot is not opened yet, so the shop is
        // shown; otherwise the bed screen.
        if (planterInfo == null || planterInfo.target_type < 0)//ショップへ
        {
            MyPage.GetInstance().ShowPage<Shop>(false).Goto(2);
        }
        else//苗床へ
        {
            MyPage.GetInstance().ShowPage<Naedoko>(false);
        }
    }

    void OnCharacterClick()
    {
        // Uses the carousel's front planter rather than this item's own field; its planter_list
        // position becomes CurrentPlantID, which CarouselUI.OnEnable uses to bring that slot to
        // the front.
        PlanterInfo plantInfo = MyPage.GetInstance().GetPage<CarouselUI>().GetCurrentPlanter();
        int index = Model.GetInstance.UPDATE_INFO.planter_list.IndexOf(plantInfo);
        Debug.Log(index);
        Model.GetInstance.UPDATE_INFO.player_info.CurrentPlantID = index;
        MyPage.GetInstance().LoadCharacter(plantInfo.target_type, plantInfo.target_id);
        MyPage.GetInstance().ShowPage<common.mypage.mypage.MyPage>(false);
    }
}
