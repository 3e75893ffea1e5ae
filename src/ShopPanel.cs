/*
 * Shows shop_data_list as pages of up to four items on two panels that take turns. Page n is drawn
 * on panel_(n % 2 + 1), and a swipe slides the other panel in after refreshing the neighbouring
 * page. shop_dict maps panel_slot keys to each slot's UI parts. A click on a slot does one of
 * three things: it equips an owned role item, pays coins or items for it, or does nothing.
 * shop_data_list must hold at least one page before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ShopPanel : MonoBehaviour {

    /// <summary>
    /// Static and shared by every ShopPanel; each entry is one page, and its sd_list holds that
    /// page's items in slot order.
    /// </summary>
    public static List<ShopData> shop_data_list = new List<ShopData>();
    /// <summary>
    /// Looked up by each item's icon and cost_icon strings; a missing key throws
    /// KeyNotFoundException on refresh or purchase.
    /// </summary>
    public static Dictionary<string, Sprite> icon_dict = new Dictionary<string, Sprite>();
    List<Transform> page_list = new List<Transform>();
    Dictionary<string, ShopItem> shop_dict = new Dictionary<string, ShopItem>();
    Vector2 input_pos;//记录每一次touch按下的位置
    float slider_distance;//滑动距离大于这个值，切换翻页
    /// <summary>
    /// Index into shop_data_list of the page on screen; it changes only when a slide finishes,
    /// wrapping from the last page to 0 and from 0 to the last.
    /// </summary>
    int page_index;
    int page_max;
    /// <summary>
    /// One page width along x, taken from item_bar; a panel at +page_width sits just right of view,
    /// and one at -page_width just left.
    /// </summary>
    Vector2 page_width;
    bool isCanClick = true;
    Text heart_text;
    // Use this for initialization
    void Start () {
        // A swipe must move more than a fifth of the screen width, e.g. 216 pixels on a screen
        // 1080 pixels wide.
        slider_distance = Screen.width * 0.2f;
        page_width = new Vector2(transform.Find("item_bar").GetComponent<RectTransform>().sizeDelta.x, 0);
        page_max = shop_data_list.Count;
        transform.Find("Image/Text").GetComponent<Text>().text = GameLanguage.GetWords(14);
        heart_text = transform.Find("heart/Text").GetComponent<Text>();
        heart_text.text = PlayerInfo.GetItemCount(10102) + "";
        InitItemsPanel();
    }

    void OnEnable()
    {
        // slider_distance is set only in Start, so this refresh runs on re-enables only, after the
        // panels exist.
        if(slider_distance > 0)
        {
            heart_text.text = PlayerInfo.GetItemCount(10102) + "";
            RefreshPage(page_index);
        }
       
    }

    void InitItemsPanel()
    {
        page_list.Add(transform.Find("item_bar/panel_1"));
        page_list.Add(transform.Find("item_bar/panel_2"));

        for(int i = 1; i < 5; i++)
        {
            ShopItem single_left_item = new ShopItem();
            ShopItem single_right_item = new ShopItem();
            single_left_item.collection = page_list[0].Find("collection_" + i);
            single_right_item.collection = page_list[1].Find("collection_" + i);
            single_left_item.icon = single_left_item.collection.Find("icon").GetComponent<Image>();
            single_right_item.icon = single_right_item.collection.Find("icon").GetComponent<Image>();
            single_left_item.item_lock = single_left_item.collection.Find("lock").gameObject;
            single_right_item.item_lock = single_right_item.collection.Find("lock").gameObject;
            single_left_item.skill = single_left_item.collection.Find("skill").GetComponent<Text>();
            single_right_item.skill = single_right_item.collection.Find("skill").GetComponent<Text>();
            single_left_item.cost_icon = single_left_item.collection.Find("cost_icon").GetComponent<Image>();
            single_right_item.cost_icon = single_right_item.collection.Find("cost_icon").GetComponent<Image>();
            single_left_item.chip = single_left_item.cost_icon.transform.Find("Image").gameObject;
            single_right_item.chip = single_right_item.cost_icon.transform.Find("Image").gameObject;
            single_left_item.cost = single_left_item.collection.Find("cost").GetComponent<Text>();
            single_right_item.cost = single_right_item.collection.Find("cost").GetComponent<Text>();
            // Copied into a local so each listener keeps its own 0-based slot; all iterations of a
            // for loop share the loop variable i.
            int index = i - 1;
            // Left panel slots report panel 1 and right ones panel 2, which matches index % 2 + 1
            // in RefreshPage.
            single_left_item.collection.GetComponent<Button>().onClick.AddListener(() => {
                BuyOrSelectItem(index,1);
            });
            single_right_item.collection.GetComponent<Button>().onClick.AddListener(() => {
                BuyOrSelectItem(index, 2);
            });
            shop_dict.Add(1 + "_" + i, single_left_item);
            shop_dict.Add(2 + "_" + i, single_right_item);
        }

        RefreshPage(page_index);
       
      

    }

    
	// Update is called once per frame
	void Update () {
        // The press is recorded only while UIManager allows clicks, and with touches only on the
        // first touch's Began phase; with no touches, a mouse press alone counts.
        if (UIManager.instance.isClick && Input.GetMouseButtonDown(0) && (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Began))
        {
            input_pos = Input.mousePosition;
        }


        // The release is compared with the last recorded press: a move left beyond slider_distance
        // goes forward, a move right goes back, and shorter moves do nothing.
        if (Input.GetMouseButtonUp(0) && (Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            if (input_pos.x-Input.mousePosition.x > slider_distance)
            {
                NextPage();
            }
            else if (Input.mousePosition.x - input_pos.x > slider_distance)
            {
                PrevPage();
            }
        }
	}

    public void NextPage()
    {
        if (!isCanClick)
        {
            return;
        }
        // i is the panel showing page_index and 1 - i the other one; for example, on page 3
        // page_list[1] is shown and page_list[0] slides in.
        int i = page_index % 2;
        isCanClick = false;
        //当前页 i 滑向左页   i+1 滑向当前
        page_list[1 - i].localPosition = page_width;
        page_list[1 - i].gameObject.SetActive(true);
        RefreshPage((page_index + 1) % page_max);
        // page_index and the click lock change only when the incoming panel arrives, so until then
        // BuyOrSelectItem still reads the previous page.
        page_list[1 - i].DOLocalMove(Vector2.zero, 0.4f).OnComplete(()=> {
            isCanClick = true;
            page_list[i].gameObject.SetActive(false);
            page_index++;
            if (page_index >= page_max)
            {
                page_index = 0;
            }
            
        });
        page_list[i].DOLocalMove(-page_width, 0.4f);
        
    }

    public void PrevPage()
    {
        if (!isCanClick)
        {
            return;
        }
        int i = page_index % 2;

        isCanClick = false;
        //当前页 滑向右页 
        page_list[1 - i].localPosition = -page_width;
        page_list[1 - i].gameObject.SetActive(true);
        // Adding page_max before the modulo keeps the index non-negative: on page 0 of 3, (0 + 3 -
        // 1) % 3 gives 2.
        RefreshPage((page_index + page_max - 1) % page_max);
        page_list[1 - i].DOLocalMove(Vector2.zero, 0.4f).OnComplete(() =>
        {
            isCanClick = true;
            page_list[i].gameObject.SetActive(false);
            page_index--;
            if (page_index < 0)
            {
                page_index = page_max - 1;
            }
           
           
        });
        page_list[i].DOLocalMove(page_width, 0.4f);
    }

    public void RefreshPage(int index)
    {
        // Fills the panel chosen by index % 2 + 1 from page index, and hides any slot past the
        // page's item count.
        ShopData data = shop_data_list[index];
        for (int i = 0; i < 4; i++)
        {
            // This new ShopItem is a placeholder; every case of the switch replaces it with slot i
            // + 1 of the chosen panel.
            ShopItem item = new ShopItem();
            switch(i)
            {
                case 0:
                    item = shop_dict[index % 2 + 1 + "_" + 1];
                    break;
                case 1:
                    item = shop_dict[index % 2 + 1 + "_" + 2];
                    break;
                case 2:
                    item = shop_dict[index % 2 + 1 + "_" + 3];
                    break;
                case 3:
                    item = shop_dict[index % 2 + 1 + "_" + 4];
                    break;
            }

            if (i < data.sd_list.Count)
            {
                Config_Shop sdata = data.sd_list[i];
                item.collection.gameObject.SetActive(true);
                item.icon.sprite = icon_dict[sdata.icon];
                // && binds tighter than ||, so item 10103 always shows as owned; other items show
                // as owned when held, except 10118, which always takes the buy branch.
                if (sdata.item_id == 10103 || PlayerInfo.GetItemCount(sdata.item_id) > 0 && sdata.item_id != 10118)
                {
                    item.item_lock.SetActive(false);
                    item.cost_icon.gameObject.SetActive(false);
                    // Owned slots show word 44 on the current bullet and word 43 elsewhere;
                    // BuyOrSelectItem finds the equipped slot by comparing label text with word
                    // 44.
                    if (PlayerInfo.current_bullet == sdata.item_id)
                    {
                        item.cost.text = GameLanguage.GetWords(44);
                    }
                    else
                    {
                        item.cost.text = GameLanguage.GetWords(43);
                    }
                }
                else
                {
                    item.cost_icon.gameObject.SetActive(true);
                    if (sdata.skill_content != 0)
                    {
                        item.skill.text = GameLanguage.GetWords(sdata.skill_content);
                    }
                    else
                    {
                        item.skill.text = string.Empty;
                    }
                    item.cost_icon.sprite = icon_dict[sdata.cost_icon];
                    item.chip.SetActive(sdata.is_clip == 1);
                    item.item_lock.SetActive(sdata.is_one == 1);

                    if (sdata.is_clip == 1)
                    {
                        // Chip items show held/needed, e.g. 3/10, where held is
                        // PlayerInfo.item_list at cost_type and needed is cost_count.
                        item.cost.text = PlayerInfo.item_list[sdata.cost_type]  +"/"+ sdata.cost_count;
                    }
                    else
                    {
                        item.cost.text = sdata.cost_count + "";
                    }
                }

            }
            else
            {
                item.collection.gameObject.SetActive(false);
            }
        }



    }

    public void BuyOrSelectItem(int index,int panel)
    {
        // The item comes from page_index; panel only selects which slot labels get updated.
        ShopData data = shop_data_list[page_index];
        // Unlike RefreshPage's owned test, a held 10118 counts as owned here.
        if(PlayerInfo.GetItemCount(data.sd_list[index].item_id)>0 || data.sd_list[index].item_id == 10103)
        {
            if(data.sd_list[index].is_role == 1)
            {
                //role
                for(int i =1;i< 5;i++)
                {
                    if(shop_dict[panel + "_" + i].cost.text == GameLanguage.GetWords(44))
                    {
                        shop_dict[panel + "_" + i].cost.text = GameLanguage.GetWords(43);
                        break;
                    }
                }
                
                PlayerInfo.SaveCurrentBullet(data.sd_list[index].item_id);
                shop_dict[panel+"_"+(index+1)].cost.text = GameLanguage.GetWords(44);
                return;
            }
            // A one-time item that is owned is not sold again.
            if (data.sd_list[index].is_one == 1)
            {
                return;
            }
        }
        // Cost type 10101 is checked against current_coin; when this test fails, the branch below
        // checks the held count of cost_type instead.
        if (data.sd_list[index].cost_type == 10101 && PlayerInfo.current_coin >= data.sd_list[index].cost_count)
        {
            UIManager.instance.ShowGetItemPanel(data.sd_list[index].item_id, icon_dict[data.sd_list[index].icon], 1, false, false);
            PlayerInfo.SaveItem(data.sd_list[index].item_id, 1);
            PlayerInfo.ChangeCurrentCoin(-data.sd_list[index].cost_count);
            UIManager.instance.ShowCoin();
            
            if (data.sd_list[index].is_one == 1)
            {
                shop_dict[panel + "_" + (index + 1)].cost_icon.gameObject.SetActive(false);
                shop_dict[panel + "_" + (index + 1)].item_lock.SetActive(false);
                shop_dict[panel + "_" + (index + 1)].cost.text = GameLanguage.GetWords(43);
            }
            if (data.sd_list[index].is_role == 1)
            {
                PlayerInfo.SaveCurrentBullet(data.sd_list[index].item_id);
                for (int i = 1; i < 5; i++)
                {
                    if (shop_dict[panel + "_" + i].cost.text == GameLanguage.GetWords(44))
                    {
                        shop_dict[panel + "_" + i].cost.text = GameLanguage.GetWords(43);
                        break;
                    }
                }
                shop_dict[panel + "_" + (index + 1)].cost.text = GameLanguage.GetWords(44);
            }
        }
        else if (PlayerInfo.GetItemCount(data.sd_list[index].cost_type) >= data.sd_list[index].cost_count)
        {
            UIManager.instance.ShowGetItemPanel(data.sd_list[index].item_id, icon_dict[data.sd_list[index].icon], 1, false, false);
            PlayerInfo.SaveItem(data.sd_list[index].item_id, 1);
            // Pays by saving a negative count of the cost item; e.g. cost_count 10 saves -10.
            PlayerInfo.SaveItem(data.sd_list[index].cost_type, -data.sd_list[index].cost_count);
            if (data.sd_list[index].is_one == 1)
            {
                shop_dict[panel + "_" + (index + 1)].cost_icon.gameObject.SetActive(false);
                shop_dict[panel + "_" + (index + 1)].item_lock.SetActive(false);
                shop_dict[panel + "_" + (index + 1)].cost.text = GameLanguage.GetWords(43);
            }
            if(data.sd_list[index].is_role == 1)
            {
                PlayerInfo.SaveCurrentBullet(data.sd_list[index].item_id);
                for (int i = 1; i < 5; i++)
                {
                    if (shop_dict[panel + "_" + i].cost.text == GameLanguage.GetWords(44))
                    {
                        shop_dict[panel + "_" + i].cost.text = GameLanguage.GetWords(43);
                        break;
                    }
                }
                shop_dict[panel + "_" + (index + 1)].cost.text = GameLanguage.GetWords(44);
            }else if (data.sd_list[index].is_one != 1)
            {
                // Repeatable items refresh held/needed after paying, e.g. 12/10 becomes 2/10.
                shop_dict[panel + "_" + (index + 1)].cost.text = PlayerInfo.GetItemCount(data.sd_list[index].cost_type) + "/" + data.sd_list[index].cost_count;
            }
        }
    }



}
