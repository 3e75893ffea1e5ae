/*
 * Shows the player's dollar balance in two labels, plus a countdown of the seven days after
 * PlayerInfo.create_time, with a pop-in and pop-out scale tween on bg. Start looks up the child
 * objects, then fills them. OnEnable repeats the pop-in and refresh on later activations, and
 * Update redraws the countdown every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using WelneLor;

public class GetDollarPanel : MonoBehaviour {
    public Transform bg;
    public Text timer;
    public Text dollar_1;
    public Text dollar_2;
    public Transform redeem;
    void Start() {
        bg = transform.Find("bg");
        bg.localScale = Vector2.zero;
        bg.DOScale(new Vector2(1, 1), 0.3f);
        redeem = transform.Find("bg/redeem");
        dollar_1 = transform.Find("bg/Text").GetComponent<Text>();
        dollar_2 = transform.Find("dollar_bar/Text").GetComponent<Text>();
        timer = transform.Find("dollar_bar/timer").GetComponent<Text>();
        Show();
    }
    
    void Update() {
        // Seconds left = 604800 minus the seconds since create_time, and never below 0. For
        // example, 518399 left shows 143:59:59, and the hour field is not capped at 24.
        int seconds = Mathf.Max(0, 7*24*3600-((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time ));
        int hours = seconds / 3600;
        int min = (seconds - hours * 3600) / 60;
        seconds = seconds % 60;
        timer.text = hours + ":" + (min<10? "0"+min: min + "") + ":" + (seconds<10?"0"+seconds: seconds + "");
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so redeem is null on the first enable unless it is set in
        // the Inspector; this check leaves the first pop-in and fill to Start.
        if(redeem != null)
        {
            bg.localScale = Vector2.zero;
            bg.DOScale(new Vector2(1, 1), 0.3f);
            Show();
        }
    }

    public void OnButtonClick()
    {
        MediaManager.instance.PlayAudio("get");
        // Pulses redeem to 110% and back, 0.1 s each way; the click does nothing beyond this sound
        // and pulse.
        redeem.DOScale(new Vector2(1.1f, 1.1f), 0.1f).OnComplete(() => {
            redeem.DOScale(new Vector2(1, 1), 0.1f);
        });
    }

    void Show()
    {
        dollar_1.text = "$" + PlayerInfo.dollar;
        dollar_2.text = "$" + PlayerInfo.dollar;
        // Same countdown formula as Update, so the label is filled at the moment the balance is
        // shown.
        int seconds = Mathf.Max(0, 7 * 24 * 3600 - ((int)TimeTools.GetCurrentTimestamp(false) - PlayerInfo.create_time));
        int hours = seconds / 3600;
        int min = (seconds - hours * 3600) / 60;
        seconds = seconds % 60;
        timer.text = hours + ":" + (min < 10 ? "0" + min : min + "") + ":" + (seconds < 10 ? "0" + seconds : seconds + "");
    }

    public void ClosePanel()
    {
        // Deactivates only after the 0.3 s shrink completes; the next OnEnable sets the scale back
        // to zero and grows it again.
        bg.DOScale(Vector2.zero,0.3f).OnComplete(()=> {
            gameObject.SetActive(false);
        });
       
    }
}
