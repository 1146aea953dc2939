/*
 * Upgrade control for one attribute of a car: type 1 uses ArmorLevel, 2 uses OperateLevel and 3
 * uses WeightLevel. init shows either the buy button with the next upgrade's cost or the max
 * marker. SetLevel lights one icon per level reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    public Button BuyPart;
    public Button FreePart;
    public Transform MaxPart;
    public Text Price;
    /// <summary>
    /// The 5 is only a capacity, so the five images SetLevel indexes have to come from the
    /// serialized list.
    /// </summary>
    public List<Image> LevelItems = new List<Image>(5);

    public void init(CarData data, int type)
    {
        CarAttribute attribute = CarDataManager.instance.GetCarAttribute(data.ID, type);
        // Listeners are cleared on every init, so handlers from an earlier setup do not remain on
        // the buttons.
        BuyPart.onClick.RemoveAllListeners();
        FreePart.onClick.RemoveAllListeners();

        // Any other type value leaves the buttons, price and level icons unchanged.
        if (type == 1)
        {
            // At or above MaxAttributeLevel only MaxPart shows, and below it the buy button shows.
            // FreePart is hidden in both cases.
            if (data.ArmorLevel >= CarDataManager.MaxAttributeLevel)
            {
                BuyPart.gameObject.SetActive(false);
                FreePart.gameObject.SetActive(false);
                MaxPart.gameObject.SetActive(true);
            }
            else
            {
                MaxPart.gameObject.SetActive(false);
                BuyPart.gameObject.SetActive(true);
                FreePart.gameObject.SetActive(false);
            }
            if (data.ArmorLevel < CarDataManager.MaxAttributeLevel)
                Price.text = attribute.Cost[data.ArmorLevel].ToString();
            SetLevel(data.ArmorLevel);
        }
        else if (type == 2)
        {
            if (data.OperateLevel >= CarDataManager.MaxAttributeLevel)
            {
                BuyPart.gameObject.SetActive(false);
                FreePart.gameObject.SetActive(false);
                MaxPart.gameObject.SetActive(true);
            }
            else
            {
                MaxPart.gameObject.SetActive(false);
                BuyPart.gameObject.SetActive(true);
                FreePart.gameObject.SetActive(false);
            }
            if (data.OperateLevel < CarDataManager.MaxAttributeLevel)
                Price.text = attribute.Cost[data.OperateLevel].ToString();
            SetLevel(data.OperateLevel);
        }
        else if (type == 3)
        {
            if (data.WeightLevel >= CarDataManager.MaxAttributeLevel)
            {
                BuyPart.gameObject.SetActive(false);
                FreePart.gameObject.SetActive(false);
                MaxPart.gameObject.SetActive(true);
            }
            else
            {
                MaxPart.gameObject.SetActive(false);
                BuyPart.gameObject.SetActive(true);
                FreePart.gameObject.SetActive(false);
            }
            if (data.WeightLevel < CarDataManager.MaxAttributeLevel)
                Price.text = attribute.Cost[data.WeightLevel].ToString();
            SetLevel(data.WeightLevel);
        }
    }
    private void SetLevel(int lv)
    {
        // Shows the first lv icons and hides the rest: lv 3 lights items 0–2, lv 0 lights none,
        // and lv 5 or more lights all five.
        for (int i = 0; i < 5; i++)
        {
            if (i < lv)
            {
                LevelItems[i].gameObject.SetActive(true);
            }
            else
            {
                LevelItems[i].gameObject.SetActive(false);
            }
        }
    }
}
