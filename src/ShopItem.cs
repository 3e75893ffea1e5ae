using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of one shop slot.
/// </summary>
public class ShopItem
{
    public Transform collection;
    public Image icon;
    public GameObject item_lock;
    public Text skill;
    public Image cost_icon;
    public GameObject chip;
    public Text cost;
}
