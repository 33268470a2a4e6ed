/*
 * Looks up realm-specific sprites that are filled in through the Inspector, keyed by the realm
 * names "Citrouille", "Navet" and "Poireau". Each getter maps a realm name to a fixed slot of
 * realmSprites and returns one sprite field from that slot. GetResourceIcon first dispatches on a
 * resource name to the matching getter. Other scripts reach the component through the lazily found
 * MyInstance. Unknown realm or resource names return null rather than raising an error.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetsManager : MonoBehaviour
{
    #region SINGLETON_PATTERN

    static AssetsManager instance = null;

    /// <summary>
    /// Searches the loaded scenes only while the cached reference is null. Under Unity's null
    /// comparison a destroyed instance also counts as null, so it is searched for again. If no
    /// instance exists, the getter returns null and retries on the next call.
    /// </summary>
    public static AssetsManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AssetsManager>();
            }
            return instance;
        }
    }

    #endregion

    /// <summary>
    /// Serializable so each entry can be filled in the Inspector; one entry holds every sprite of
    /// one realm.
    /// </summary>
    [System.Serializable]
    public class RealmSprites
    {
        public Sprite realmIcon;
        public Sprite foodIcon;
        public Sprite goodsIcon;
        public Sprite peopleIcon;
        public Sprite goldIcon;
        public Sprite realmProgressIcon;
        public Sprite realmProgressBar;
    }

    /// <summary>
    /// The getters fix the slot order: 0 is Citrouille, 1 is Navet, 2 is Poireau. If the list has
    /// fewer than three entries, a valid name whose slot is missing throws an index exception
    /// instead of returning null.
    /// </summary>
    public List<RealmSprites> realmSprites = new List<RealmSprites>();

    public Sprite GetRealmIcon(string realmName)
    {
        // Matching is exact and case-sensitive, so "navet" falls to the default and returns null.
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].realmIcon;                

            case "Navet":
                return realmSprites[1].realmIcon;                

            case "Poireau":
                return realmSprites[2].realmIcon;                

            default:
                return null;
        }
    }

    /// <summary>
    /// Two-step lookup: the resource name picks the getter, and the realm name picks the slot. For
    /// example, ("Navet", "Gold") reaches GetGoldIcon, which returns realmSprites[1].goldIcon. An
    /// unknown resource name skips the switch and returns null below.
    /// </summary>
    public Sprite GetResourceIcon(string realmName, string resourceName)
    {
        switch (resourceName)
        {
            case "Food":
                return GetFoodIcon(realmName);
            case "Goods":
                return GetGoodsIcon(realmName);
            case "Gold":
                return GetGoldIcon(realmName);
            case "People":
                return GetPeopleIcon(realmName);
        }

        return null;
    }
    public Sprite GetFoodIcon(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].foodIcon;
            case "Navet":
                return realmSprites[1].foodIcon;
            case "Poireau":
                return realmSprites[2].foodIcon;
            default:
                return null;
        }
    }

    public Sprite GetGoodsIcon(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].goodsIcon;
            case "Navet":
                return realmSprites[1].goodsIcon;
            case "Poireau":
                return realmSprites[2].goodsIcon;
            default:
                return null;
        }
    }

    public Sprite GetGoldIcon(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].goldIcon;
            case "Navet":
                return realmSprites[1].goldIcon;
            case "Poireau":
                return realmSprites[2].goldIcon;
            default:
                return null;
        }
    }

    public Sprite GetPeopleIcon(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].peopleIcon;
            case "Navet":
                return realmSprites[1].peopleIcon;
            case "Poireau":
                return realmSprites[2].peopleIcon;
            default:
                return null;
        }
    }

    /// <summary>
    /// Uses the same realm-to-slot mapping as the other getters and returns the realm's progress
    /// bar sprite.
    /// </summary>
    public Sprite GetProgressBar(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].realmProgressBar;
            case "Navet":
                return realmSprites[1].realmProgressBar;
            case "Poireau":
                return realmSprites[2].realmProgressBar;
            default:
                return null;
        }
    }

    public Sprite GetProgressIcon(string realmName)
    {
        switch (realmName)
        {
            case "Citrouille":
                return realmSprites[0].realmProgressIcon;
            case "Navet":
                return realmSprites[1].realmProgressIcon;
            case "Poireau":
                return realmSprites[2].realmProgressIcon;
            default:
                return null;
        }
    }
}
