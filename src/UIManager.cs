/*
 * Builds and updates the resource panel and power bars for RealmController, and shows a next-level
 * button once every realm meets its goals. Each realm entry is created as a child named after the
 * realm, with resource children named Food, Goods, Gold or People. Later updates find these
 * objects again by those names through Transform.Find. Every created object is recorded so ReInit
 * can destroy them all at once, and the button's click advances the active scene's level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Cached by MyInstance; FindObjectOfType runs only while this is null.
    /// </summary>
    public static UIManager instance;
    /// <summary>
    /// Every object this class instantiates, kept for teardown in ReInit.
    /// </summary>
    private List<GameObject> instantiateGOList = new List<GameObject>();

    [SerializeField] private GameObject nextLevelBtn;

    // Resources list
    [SerializeField] private Transform realmsListUI;
    [SerializeField] private Transform realmPrefab;
    [SerializeField] private GameObject resourcePrefab;

    [SerializeField] private Transform realmsProgressionListUI;
    [SerializeField] private Transform realmProgressionPrefab;

    // Selected realm colors
    [SerializeField] private List<Color> realmColors;

    public static UIManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Destroys all tracked UI objects, which Unity removes at the end of the frame. The list is
    /// then replaced so new objects start a fresh record.
    /// </summary>
    public void ReInit()
    {
        for (int i = 0; i < instantiateGOList.Count; i++)
        {
            Destroy(instantiateGOList[i]);
        }
        instantiateGOList = new List<GameObject>();
    }

    /// <summary>
    /// Adds one realm entry plus a bar for each resource whose max is above 0; resources with a max
    /// of 0 get none.
    /// </summary>
    public void UpdateRealmsList(RealmData realmData)
    {
        Transform realm = Instantiate(realmPrefab, realmsListUI).transform;
        realm.gameObject.name = realmData.realmName;
        realm.GetComponent<Image>().sprite = realmData.realmIcon;
        instantiateGOList.Add(realm.gameObject);
        foreach (string resource in new string[] { "Food", "Goods", "Gold", "People" })
        {
            if ((resource == "Food" && realmData.maxFood > 0) || (resource == "Goods" && realmData.maxGoods > 0) || (resource == "Gold" && realmData.maxGold > 0) || (resource == "People" && realmData.maxPeople > 0))
            {
                CreateResourceUI(realmData, resource, realm);
            }
        }
    }

    private void CreateResourceUI(RealmData realmData, string resource, Transform parent)
    {
        // The prefab's Icon child receives a per-realm resource sprite. The resource key selects
        // which total and max start the bar.
        Transform resourceGameObject = Instantiate(resourcePrefab, parent).transform;
        resourceGameObject.name = resource;
        resourceGameObject.Find("Icon").GetComponent<Image>().sprite = AssetsManager.MyInstance.GetResourceIcon(realmData.realmName, resource);
        instantiateGOList.Add(resourceGameObject.gameObject);

        if (resource == "Food")
        {
            resourceGameObject.GetComponent<ResourceUI>().Initialize(realmData.food, realmData.maxFood);
        }
        if (resource == "Goods")
        {
            resourceGameObject.GetComponent<ResourceUI>().Initialize(realmData.goods, realmData.maxGoods);
        }
        if (resource == "Gold")
        {
            resourceGameObject.GetComponent<ResourceUI>().Initialize(realmData.gold, realmData.maxGold);
        }
        if (resource == "People")
        {
            resourceGameObject.GetComponent<ResourceUI>().Initialize(realmData.people, realmData.maxPeople);
        }
    }

    /// <summary>
    /// For each resource with a max above 0, creates the bar if missing, reinitializes it when its
    /// stored max no longer matches, then pushes the current total. If maxFood changes from 10 to
    /// 15, the Food bar is reinitialized to max 15 before SetValue. UpdateRealmsList must already
    /// have created the realm's entry.
    /// </summary>
    public void UpdateResources(RealmData realmData)
    {
        if (realmData.maxFood > 0)
        {
            if (!realmsListUI.Find(realmData.realmName).Find("Food"))
            {
                CreateResourceUI(realmData, "Food", realmsListUI.Find(realmData.realmName));
            }
            if (realmData.maxFood != realmsListUI.Find(realmData.realmName).Find("Food").GetComponent<ResourceUI>().MyMaxValue)
            {
                realmsListUI.Find(realmData.realmName).Find("Food").GetComponent<ResourceUI>().Initialize(realmData.food, realmData.maxFood);
            }
            realmsListUI.Find(realmData.realmName).Find("Food").GetComponent<ResourceUI>().SetValue(realmData.food);
        }

        if (realmData.maxGoods > 0)
        {
            if (!realmsListUI.Find(realmData.realmName).Find("Goods"))
            {
                CreateResourceUI(realmData, "Goods", realmsListUI.Find(realmData.realmName));
            }
            if (realmData.maxGoods != realmsListUI.Find(realmData.realmName).Find("Goods").GetComponent<ResourceUI>().MyMaxValue)
            {
                realmsListUI.Find(realmData.realmName).Find("Goods").GetComponent<ResourceUI>().Initialize(realmData.goods, realmData.maxGoods);
            }
            realmsListUI.Find(realmData.realmName).Find("Goods").GetComponent<ResourceUI>().SetValue(realmData.goods);
        }

        if (realmData.maxGold > 0)
        {
            if (!realmsListUI.Find(realmData.realmName).Find("Gold"))
            {
                CreateResourceUI(realmData, "Gold", realmsListUI.Find(realmData.realmName));
            }
            if (realmData.maxGold != realmsListUI.Find(realmData.realmName).Find("Gold").GetComponent<ResourceUI>().MyMaxValue)
            {
                realmsListUI.Find(realmData.realmName).Find("Gold").GetComponent<ResourceUI>().Initialize(realmData.gold, realmData.maxGold);
            }
            realmsListUI.Find(realmData.realmName).Find("Gold").GetComponent<ResourceUI>().SetValue(realmData.gold);
        }

        if (realmData.maxPeople > 0)
        {
            if (!realmsListUI.Find(realmData.realmName).Find("People"))
            {
                CreateResourceUI(realmData, "People", realmsListUI.Find(realmData.realmName));
            }
            if (realmData.maxPeople != realmsListUI.Find(realmData.realmName).Find("People").GetComponent<ResourceUI>().MyMaxValue)
            {
                realmsListUI.Find(realmData.realmName).Find("People").GetComponent<ResourceUI>().Initialize(realmData.people, realmData.maxPeople);
            }
            realmsListUI.Find(realmData.realmName).Find("People").GetComponent<ResourceUI>().SetValue(realmData.people);
        }
    }

    public void SelectRealm(RealmData realmData)
    {
        // Full alpha marks the selected realm; DeselectRealm uses 170 of 255 to dim the others.
        realmsListUI.Find(realmData.realmName).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void DeselectRealm(RealmData realmData)
    {
        realmsListUI.Find(realmData.realmName).GetComponent<Image>().color = new Color32(255, 255, 255, 170);
    }

    /// <summary>
    /// Walks every realm of the active scene's RealmController. When addrealm is true, any realm
    /// without a bar gets one named after it, started at its current power. Only the realm passed
    /// in has its value updated, and removals pass false so no bars are created then.
    /// </summary>
    public void UpdateRealmsProgression(RealmData realmData, bool addrealm = true)
    {
        foreach (RealmData realm in GameManager.instance.activeScene.GetComponent<RealmController>().realmsList)
        {
            if ((realmsProgressionListUI.Find(realm.realmName) == null) && addrealm)
            {
                Debug.LogError(realm.realmName);
                Transform realmProgression = Instantiate(realmProgressionPrefab, realmsProgressionListUI).transform;
                realmProgression.name = realm.realmName;
                instantiateGOList.Add(realmProgression.gameObject);
                realmProgression.GetComponent<RealmProgression>().background.sprite = AssetsManager.MyInstance.GetProgressBar(realm.realmName);
                realmProgression.GetComponent<RealmProgression>().icon.sprite = AssetsManager.MyInstance.GetProgressIcon(realm.realmName);
                realmProgression.GetComponent<RealmProgression>().Initialize(realm.power, realm.maxPower);
            }

            // Values above maxPower are not pushed, so the bar keeps its last value up to the cap.
            if (realm == realmData && realmData.power <= realmData.maxPower)
            {
                realmsProgressionListUI.Find(realm.realmName).GetComponent<RealmProgression>().SetValue(realmData.power);
            }
        }
    }

    /// <summary>
    /// Shows the button only when every realm has power within its min-max window and each resource
    /// total at or above its max. An empty list passes, since 0 realms equals 0 valid ones.
    /// </summary>
    public void CheckValidedGoal(List<RealmData> realmList)
    {
        List<RealmData> valided = new List<RealmData>();
        foreach (RealmData realm in realmList)
        {
            if ((realm.power >= realm.minPower && realm.power <= realm.maxPower) && (realm.food >= realm.maxFood) && 
                (realm.goods >= realm.maxGoods) && (realm.gold >= realm.maxGold) && (realm.people >= realm.maxPeople))
            {
                valided.Add(realm);
            }
            else
            {
                valided.Remove(realm);
            }
        }
        if (valided.Count == realmList.Count)
        {
            nextLevelBtn.SetActive(true);
            // Clearing listeners first keeps repeated checks from stacking several NextLevel calls
            // on one click.
            nextLevelBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            nextLevelBtn.GetComponent<Button>().onClick.AddListener(() => { NextLevel(); });
        }
        else
        {
            nextLevelBtn.SetActive(false);
        }
    }

    private void NextLevel()
    {
        // Hiding the button right away means a second click cannot advance again before the next
        // goal check.
        GameManager.instance.activeScene.AddLevel();
        nextLevelBtn.SetActive(false);
    }
}
