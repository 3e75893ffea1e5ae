/*
 * Runs a panel that shows an amount from GameManager, the player's dollar total and a countdown,
 * and lets the player watch a video ad to add that amount. Start finds the children and pops the
 * background in with DOTween. OnEnable repeats the pop-in on later activations. OnButtonClick
 * plays the ad, credits the amount, flies the icon to the dollar bar and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelneLor;

public class GameGetDollar : MonoBehaviour
{
    private Transform bg;
    private Text dollar_1;
    private Text dollar_2;
    private Text timer;
    private Transform redeem;
    private Transform dollar_icon;
    /// <summary>
    /// The icon's place on the panel, where OnEnable puts it back.
    /// </summary>
    private Vector2 start_pos;
    /// <summary>
    /// The icon's place on the dollar bar. It is read before the pop-in callback moves the icon
    /// onto the panel, and the icon flies back here after the reward.
    /// </summary>
    private Vector2 pos;
    /// <summary>
    /// Blocks further taps from the first tap until either ad callback runs.
    /// </summary>
    private bool isClick = true;

    private void Start()
    {
        bg = transform.Find("bg");
        bg.localScale = Vector2.zero;
        bg.DOScale(new Vector2(1f, 1f), 0.3f);
        redeem = transform.Find("bg/redeem");
        dollar_1 = transform.Find("bg/Text").GetComponent<Text>();
        dollar_2 = transform.Find("dollar_bar/Text").GetComponent<Text>();
        timer = transform.Find("dollar_bar/timer").GetComponent<Text>();
        dollar_icon = transform.Find("dollar_bar/icon");
        pos = dollar_icon.position;
        start_pos = transform.Find("bg/Image").position;
        bg.localScale = Vector2.zero;
        bg.DOScale(new Vector2(1f, 1f), 0.3f).OnComplete(() => {
            dollar_icon.position = transform.Find("bg/Image").position;
            dollar_icon.localScale = new Vector2(1f, 1f);
        });
        Show();
    }

    private void Update()
    {
        // 604800 is seven days in seconds. For example diff 90061 shows 25:01:01; hours are not
        // capped at 24. When time has run out, diff stays at 0 and the text shows 0:00:00.
        int diff = Mathf.Max(0, 604800 - ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time));
        int hour = diff / 3600;
        int min = (diff - hour * 3600) / 60;
        diff = diff % 60;
        timer.text = hour + ":" + (min < 10 ? "0" + min : min + string.Empty) + ":" + (diff < 10 ? "0" + diff : diff + string.Empty);
    }

    private void OnEnable()
    {
        // redeem is set in Start, and the first OnEnable comes before Start, so this skips the
        // first enable. Later enables replay the pop-in and refresh the texts.
        if(redeem != null)
        {
            bg.localScale = Vector2.zero;
            bg.DOScale(new Vector2(1f, 1f), 0.3f).OnComplete(() => {
                dollar_icon.position = start_pos;
                dollar_icon.localScale = new Vector2(1f, 1f);
            });
            Show();
        }
    }

    public void OnButtonClick()
    {
        if (isClick)
        {
            isClick = false;
            MediaManager.instance.PlayAudio("tap");
            // The button grows to 1.1 and back before the ad is requested.
            redeem.DOScale(new Vector2(1.1f,1.1f),0.1f).OnComplete(()=> {
                redeem.DOScale(new Vector2(1f, 1f), 0.1f);
                // The first callback credits the reward and animates it. The second only
                // re-enables tapping.
                SDKManager.instance.ShowVideoAd(ADScene.video_dollar, () =>
                {
                    redeem.gameObject.SetActive(false);
                    // Credits GameManager.instance.dollar, the same amount Show puts in bg/Text.
                    PlayerInfo.SetDollar(GameManager.instance.dollar);
                    dollar_icon.DOMove(pos, 1f);
                    dollar_icon.DOScale(new Vector2(0.6f, 0.6f), 1f).OnComplete(()=> {
                        dollar_2.transform.DOScale(new Vector2(1.5f, 1.5f), 0.3f).OnComplete(()=> {
                            dollar_2.text = "$" + PlayerInfo.dollar;
                            dollar_2.transform.DOScale(new Vector2(1f, 1f), 0.3f).OnComplete(()=> {
                                ClosePanel();
                            });
                        });
                    });
                    // Runs as soon as the tweens start, not when they end. The chain (1 s move and
                    // scale, then 0.3 s up and 0.3 s down on the total) ends in ClosePanel.
                    isClick = true;
                }, () => {
                    isClick = true;
                });
            });
        }
    }

    /// <summary>
    /// Fills the amount, the total and the same countdown that Update computes, so the text is
    /// right before the first Update.
    /// </summary>
    private void Show()
    {
        dollar_1.text = "$" + GameManager.instance.dollar;
        dollar_2.text = "$" + PlayerInfo.dollar;
        int diff = Mathf.Max(0, 604800 - ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time));
        int hour = diff / 3600;
        int min = (diff - hour * 3600) / 60;
        diff = diff % 60;
        timer.text = hour + ":" + (min < 10 ? "0" + min : min + string.Empty) + ":" + (diff < 10 ? "0" + diff : diff + string.Empty);
    }

    public void ClosePanel()
    {
        UIManager.instance.ResetGame();
    }
}
