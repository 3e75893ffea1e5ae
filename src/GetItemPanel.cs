/*
 * Shows one awarded item with a spinning light and, when offered, a button that plays a rewarded
 * video to grant the count again. Init must run before ShowAward, because it finds the labels and
 * buttons and records where the return button starts. The light spins endlessly while the panel is
 * enabled, and OnDisable stops it and resets its rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetItemPanel : MonoBehaviour {

    Transform item_light;
    Image icon;
    GameObject suipian;
    Text count_text;
    int item_count;
    int id;
    GameObject btn_double;
    Transform btn_return;
    Vector2 home_pos;
    int count;
    public void Init() {
        icon = transform.Find("item/icon").GetComponent<Image>();
        count_text = transform.Find("item/Text").GetComponent<Text>();
        suipian = transform.Find("item/Image").gameObject;
        btn_double = transform.Find("btn_double").gameObject;
        btn_return = transform.Find("btn_return");
        btn_double.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(20);
        btn_return.transform.Find("Text").GetComponent<Text>().text = GameLanguage.GetWords(49);
        home_pos = btn_return.transform.position;
            
      
    }
	// Use this for initialization
	void Start () {
        item_light = transform.Find("item/light");
        LightRotate();
	}


    public void ShowAward(int item_id, Sprite sprite, int count,bool isSuipian,bool isDouble)
    {
        icon.sprite = sprite;
        suipian.SetActive(isSuipian);
        count_text.text = "X "+count;
        item_count = count;
        id = item_id;
        btn_double.SetActive(isDouble);
        // With the double offer, the return button goes back to its recorded spot at zero scale;
        // the 1 s DOScaleX to 0 only delays its 0.3 s grow, so it appears after a second.
        if (isDouble)
        {
            btn_return.transform.position = home_pos;
            btn_return.transform.localScale = Vector2.zero;
            btn_return.transform.DOScaleX(0, 1).OnComplete(() => {
                btn_return.transform.DOScale(new Vector2(1, 1), 0.3f);
            });
        }
        else
        {
            // Without the double offer, the return button is centred horizontally at the double
            // button's height.
            btn_return.transform.localPosition = new Vector2(0, btn_double.transform.localPosition.y);
        }
      

    }

    public void LightRotate()
    {
        // Turns the light -720 degrees in 3 s at constant speed, then calls itself on completion,
        // so it spins until DOKill stops it.
        item_light.transform.DORotate(new Vector3(0, 0, -720), 3,RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(()=> {
            LightRotate();
        });
    }

    void OnEnable()
    {
        if (item_light != null)
        {
            LightRotate();
        }
    }

    void OnDisable()
    {
        item_light.DOKill();
        item_light.transform.DORotate(new Vector3(0, 0, 0),0,RotateMode.Fast );
    }

    public void OnPassDoubleClick()
    {
        // On success, saves item_count more of the item and changes the label to twice the count,
        // e.g. X 3 becomes X 6, then lifts the return button to the double button's height.
        SDKManager.instance.ShowVideoAd(ADScene.video_lottery_double, () => {
            PlayerInfo.SaveItem(id, item_count);
            UIManager.instance.ShowCoin();
            count_text.transform.DOScale(new Vector2(1.5f, 1.5f), 0.3f).OnComplete(() => {
                count_text.text = "X " + item_count * 2;
                count_text.transform.DOScale(new Vector2(1, 1), 0.3f);
            });

            btn_return.transform.DOKill();
            btn_return.transform.DOMoveY(btn_double.transform.position.y,0.3f);
            btn_return.transform.DOScale(new Vector2(1, 1), 0.3f);
        });
        
    }
}
