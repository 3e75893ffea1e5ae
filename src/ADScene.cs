/*
 * Holds the scene keys passed with ad requests: video keys go to ShowVideoAd, while the banner key
 * and page_next go with banner and page requests. video_lottery and page_lottery share one string
 * value.
 */
using UnityEngine;

public class ADScene {
    public static string video_level = "weapon_up";
    public static string video_revive = "revive";
    public static string video_level_double_coin = "level_doublecoin";
    public static string video_lottery_double = "lottery_2re";
    public static string video_lottery = "lottery";
    public static string video_dollar = "level_dollar";
    public static string video_comment_dollar = "comment_dollar";
    public static string page_next = "next";
    public static string page_retry = "retry";
    public static string page_lottery = "lottery";
    public static string page_factory = "factory";
    public static string page_store = "store";
    public static string banner = "Fire_ba";
}
