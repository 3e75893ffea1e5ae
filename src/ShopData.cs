using System.Collections.Generic;

/// <summary>
/// One shop page: up to four rows of the shop table.
/// </summary>
public class ShopData
{
    public List<Config_Shop> sd_list;
}
