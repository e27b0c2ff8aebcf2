using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lawn items the shop level sells for collected votes. That level is not part of this code:
/// it saves "ShopUnlocked_" + item when it unlocks an item and "ShopReveal_" + item until the
/// title screen has shown the new item.
/// </summary>
public static class ShopManager
{
    public enum ShopItemID
    {
        Sofa,
        Bath,
        PiggyBank,
        Pinata,
        Gnome,
        Dog,
        Fountain,
        Car,
        Jet
    }

    // Price in votes, by ShopItemID.
    static readonly int[] prices = { 50, 100, 150, 200, 300, 400, 500, 750, 1000 };

    public static bool HasUnlockedItem(ShopItemID item)
    {
        return PlayerPrefs.GetInt("ShopUnlocked_" + item) == 1;
    }

    public static bool CanAffordItem()
    {
        foreach (ShopItemID item in Enum.GetValues(typeof(ShopItemID))) {
            if (!HasUnlockedItem(item) && prices[(int)item] <= GameStateManager.GetVotesCollected()) {
                return true;
            }
        }
        return false;
    }

    public static List<ShopItemID> GetUnlockedItemsToReveal()
    {
        var items = new List<ShopItemID>();
        foreach (ShopItemID item in Enum.GetValues(typeof(ShopItemID))) {
            if (PlayerPrefs.GetInt("ShopReveal_" + item) == 1) {
                items.Add(item);
            }
        }
        return items;
    }

    public static void ClearUnlockedItemsToReveal()
    {
        foreach (ShopItemID item in Enum.GetValues(typeof(ShopItemID))) {
            PlayerPrefs.DeleteKey("ShopReveal_" + item);
        }
    }
}
