/*
 * Tracks the player's realms, each a named set of tile indices with resource totals, and keeps
 * those totals and the on-screen bars in step with tile changes. Awake registers handlers on the
 * game event hub, and each handler receives a string payload. Selecting a realm makes it the
 * target for later tile adds and removes, and creates the realm if the name is new. Adding a tile
 * moves it out of every other realm and adjusts both realms' totals by the tile's BlocScriptable
 * values. It then triggers a frontier redraw and a goal check through UIManager. Limits come from
 * the sibling SceneController's level goals, and OnRecalcRealm rebuilds every total from the tile
 * lists.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RealmData
{
    public string realmName;
    public Sprite realmIcon;
    public int power;
    public int food;
    public int goods;
    public int people;
    public int gold;
    /// <summary>
    /// minPower and maxPower bound an allowed window for power. The other max fields act as
    /// targets, since CheckValidedGoal requires each resource to reach at least its max.
    /// </summary>
    public int minPower;
    public int maxPower;
    public int maxFood;
    public int maxGoods;
    public int maxPeople;
    public int maxGold;
    /// <summary>
    /// Tile indices owned by this realm. Adds skip indices already present, so an index is listed
    /// at most once.
    /// </summary>
    public List<int> tiles = new List<int>();
}

public class RealmController : MonoBehaviour
{
    public List<RealmData> realmsList = new List<RealmData>();

    /// <summary>
    /// Target of OnAddTile and OnRemoveTile; while it is null, tile events change no realm.
    /// </summary>
    public RealmData selectedRealm;

    /// <summary>
    /// Read from the same GameObject in Awake; it supplies the level goal limits.
    /// </summary>
    private SceneController sceneController;

    public event EventHandler OnRealmListChanged;

    private void Awake()
    {
        // Payloads arrive as strings: realm names for the realm events, decimal tile indices for
        // the tile events.
        GameManager.instance.events.StartListening(JAEvents.OnAddRealm, OnAddRealm);
        GameManager.instance.events.StartListening(JAEvents.OnSelectRealm, OnSelectRealm);
        GameManager.instance.events.StartListening(JAEvents.OnAddTile, OnAddTile);
        GameManager.instance.events.StartListening(JAEvents.OnRemoveTile, OnRemoveTile);
        sceneController = GetComponent<SceneController>();
    }

    private void OnDestroy()
    {
        GameManager.instance.events.StopListening(JAEvents.OnAddRealm, OnAddRealm);
        GameManager.instance.events.StopListening(JAEvents.OnSelectRealm, OnSelectRealm);
        GameManager.instance.events.StopListening(JAEvents.OnAddTile, OnAddTile);
        GameManager.instance.events.StopListening(JAEvents.OnRemoveTile, OnRemoveTile);
    }

    /// <summary>
    /// Maps a realm name and a lowercase resource key to the matching level goal field; any other
    /// realm or key yields 0. A max of 0 means UpdateRealmsList creates no bar for that resource,
    /// and its goal passes once the total is at least 0.
    /// </summary>
    private int GetMaxResource(string realmName, string resourceName)
    {
        if (realmName == "Citrouille")
        {
            if(resourceName == "food")
            {
                return sceneController.GetLevelGoals.citrouilleFood;
            }
            if (resourceName == "goods")
            {
                return sceneController.GetLevelGoals.citrouilleGoods;
            }
            if (resourceName == "gold")
            {
                return sceneController.GetLevelGoals.citrouilleGold;
            }
            if (resourceName == "people")
            {
                return sceneController.GetLevelGoals.citrouillePeople;
            }
        }
        if (realmName == "Navet")
        {
            if (resourceName == "food")
            {
                return sceneController.GetLevelGoals.radisFood;
            }
            if (resourceName == "goods")
            {
                return sceneController.GetLevelGoals.radisGoods;
            }
            if (resourceName == "gold")
            {
                return sceneController.GetLevelGoals.radisGold;
            }
            if (resourceName == "people")
            {
                return sceneController.GetLevelGoals.radisPeople;
            }
        }
        if (realmName == "Poireau")
        {
            if (resourceName == "food")
            {
                return sceneController.GetLevelGoals.poireauFood;
            }
            if (resourceName == "goods")
            {
                return sceneController.GetLevelGoals.poireauGoods;
            }
            if (resourceName == "gold")
            {
                return sceneController.GetLevelGoals.poireauGold;
            }
            if (resourceName == "people")
            {
                return sceneController.GetLevelGoals.poireauPeople;
            }
        }
        return 0;
    }

    /// <summary>
    /// Rebuilds every realm's totals from scratch by zeroing them and summing each tile's values,
    /// then refreshes that realm's bars. Limits are refreshed from the current level goals for
    /// realms that have tiles.
    /// </summary>
    public void OnRecalcRealm()
    {
        foreach(RealmData realmData in realmsList)
        {
            realmData.power = 0;
            realmData.food = 0;
            realmData.goods = 0;
            realmData.people = 0;
            realmData.gold = 0;
            foreach (int tile in realmData.tiles)
            {
                BlocScriptable script = GameManager.instance.activeScene.GetBlocScriptableFromIndex(tile);
                realmData.power += script.power;
                realmData.food += script.food;
                realmData.goods += script.goods;
                realmData.gold += script.gold;
                realmData.people += script.people;
                realmData.minPower = sceneController.GetLevelGoals.minPower;
                realmData.maxPower = sceneController.GetLevelGoals.maxPower;
                realmData.maxFood = GetMaxResource(realmData.realmName, "food");
                realmData.maxGoods = GetMaxResource(realmData.realmName, "goods");
                realmData.maxGold = GetMaxResource(realmData.realmName, "gold");
                realmData.maxPeople = GetMaxResource(realmData.realmName, "people");
            }

            // UpdateResources reinitializes any bar whose max differs, so changed goals reach the
            // UI here.
            UIManager.MyInstance.UpdateResources(realmData);
            UIManager.MyInstance.UpdateRealmsProgression(realmData, true);
        }
    }

    private void OnAddRealm(string realmName)
    {
        // A new realm starts with no tiles and zero totals, with limits taken from the current
        // level goals.
        RealmData newRealm = new RealmData
        {
            realmName = realmName,
            realmIcon = AssetsManager.MyInstance.GetRealmIcon(realmName),
            power = 0,
            food = 0,
            goods = 0,
            people = 0,
            gold = 0,
            minPower = sceneController.GetLevelGoals.minPower,
            maxPower = sceneController.GetLevelGoals.maxPower,
            maxFood = GetMaxResource(realmName, "food"),
            maxGoods = GetMaxResource(realmName, "goods"),
            maxGold = GetMaxResource(realmName, "gold"),
            maxPeople = GetMaxResource(realmName, "people"),
            tiles = new List<int>()
        };
        realmsList.Add(newRealm);
        // Creates the realm's list entry and its resource bars. The entry is named after the
        // realm, and later Find calls rely on that name.
        UIManager.MyInstance.UpdateRealmsList(newRealm);
    }

    /// <summary>
    /// Selecting an unknown name creates the realm and selects it.
    /// </summary>
    private void OnSelectRealm(string realmName)
    {
        // When realms exist, the matching one is selected and highlighted and every other is
        // dimmed. Names are compared exactly, case included.
        if (realmsList.Count > 0)
        {
            bool foundRealm = false;
            foreach (RealmData realmData in realmsList)
            {
                if (realmName == realmData.realmName)
                {
                    foundRealm = true;
                    selectedRealm = realmData;
                    UIManager.MyInstance.SelectRealm(realmData);
                }
                else
                {
                    UIManager.MyInstance.DeselectRealm(realmData);
                }
            }
            if (!foundRealm)
            {
                OnAddRealm(realmName);
                // OnAddRealm appends, so the last element is the realm just created.
                selectedRealm = realmsList[realmsList.Count - 1];
            }
        }
        else
        {
            OnAddRealm(realmName);
            selectedRealm = realmsList[realmsList.Count - 1];
        }

        OnRealmListChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnAddTile(string tileIndex)
    {
        // int.Parse throws FormatException on a non-numeric payload before any realm changes.
        int index = int.Parse(tileIndex);
        if (selectedRealm != null)
        {
            // The selected realm gains the tile and every other realm loses it, so a tile moves
            // rather than being shared. With tile 5 in A and B selected, A's totals drop by tile
            // 5's values and B's rise by the same amount.
            foreach (RealmData realm in realmsList)
            {
                if (selectedRealm == realm)
                {
                    // Re-adding a tile the realm already holds leaves totals and bars untouched.
                    if (!realm.tiles.Contains(index))
                    {
                        realm.tiles.Add(index);
                        BlocScriptable script = GameManager.instance.activeScene.GetBlocScriptableFromIndex(index);
                        realm.power += script.power;
                        realm.food += script.food;
                        realm.goods += script.goods;
                        realm.gold += script.gold;
                        realm.people += script.people;
                        UIManager.MyInstance.UpdateResources(realm);
                        UIManager.MyInstance.UpdateRealmsProgression(realm, true);
                    }
                }
                else
                {
                    RemoveTileFromRealm(index, realm);
                }
            }
            // Here the redraw and goal check run only when a realm is selected, unlike in
            // OnRemoveTile.
            GameManager.instance.events.TriggerEvent(JAEvents.OnRedrawFrontier, "");
            UIManager.MyInstance.CheckValidedGoal(realmsList);
        }
    }

    /// <summary>
    /// Removes the tile only from the selected realm; other realms keep theirs.
    /// </summary>
    private void OnRemoveTile(string tileIndex)
    {
        int index = int.Parse(tileIndex);
        if (selectedRealm != null)
        {
            foreach (RealmData realm in realmsList)
            {
                if (selectedRealm == realm)
                {
                    RemoveTileFromRealm(index, realm);
                }
            }
        }

        // These run even when no realm is selected.
        GameManager.instance.events.TriggerEvent(JAEvents.OnRedrawFrontier, "");
        UIManager.MyInstance.CheckValidedGoal(realmsList);
    }

    /// <summary>
    /// Subtracts the tile's values only if the realm holds it, so removing an absent index changes
    /// nothing. Passing false keeps UpdateRealmsProgression from creating new bars.
    /// </summary>
    private void RemoveTileFromRealm(int tileIndex, RealmData realm)
    {
        if (realm.tiles.Contains(tileIndex))
        {
            realm.tiles.Remove(tileIndex);
            BlocScriptable script = GameManager.instance.activeScene.GetBlocScriptableFromIndex(tileIndex);
            realm.power -= script.power;
            realm.food -= script.food;
            realm.goods -= script.goods;
            realm.gold -= script.gold;
            realm.people -= script.people;
            UIManager.MyInstance.UpdateResources(realm);
            UIManager.MyInstance.UpdateRealmsProgression(realm, false);
        }
    }
}
