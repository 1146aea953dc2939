/*
 * Fills one attribute row from the weapon's current level for that attribute, reading both a value
 * table and a cost table at that level, and wires the row's upgrade button. A click charges gold,
 * asks WeaponDataManager to raise the level and then calls init again, so the text, slider and
 * button show the new level. At the top level the button is swapped for the max marker.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the weapon screen showing a single upgradable attribute, selected by type 1 damage, 2
/// ammo, any other value reload.
/// </summary>
public class WeaponInfoItem : MonoBehaviour
{
    public Text Value;
    public Slider ValueSlider;
    public Text Price;
    public Button Upgrade;
    /// <summary>
    /// Shown instead of the upgrade button once the attribute's level reaches
    /// WeaponDataManager.MaxAttributeLevel.
    /// </summary>
    public Transform MaxItem;

    public void init(WeaponData data, int type)
    {
        WeaponAttribute weaponAttribute = WeaponDataManager.instance.GetWeaponAttribute(data.ID, type);
        // init runs again after every upgrade, so old listeners are cleared first; otherwise
        // handlers would stack and one click would upgrade several times.
        Upgrade.onClick.RemoveAllListeners();
        Upgrade.onClick.AddListener(() => OnUpgradeClick(data, type));
        // Only types 1, 2 and 3 fill the row; for any other type init only rewires the button.
        switch (type)
        {
            case 1:
                Value.text = weaponAttribute.Value[data.DamageLevel].ToString();
                // The slider's range ends at the top level's value: with values {10, 20, 30}, a
                // maximum level of 2 and a current level of 1, the bar shows 20 of 30.
                ValueSlider.maxValue = weaponAttribute.Value[WeaponDataManager.MaxAttributeLevel];
                ValueSlider.value = weaponAttribute.Value[data.DamageLevel];
                if(data.DamageLevel < WeaponDataManager.MaxAttributeLevel)
                {
                    Upgrade.gameObject.SetActive(true);
                    MaxItem.gameObject.SetActive(false);
                    // Cost is read at the current level, so it is the price of the next upgrade;
                    // it is only read below the maximum, where that entry is needed.
                    Price.text = weaponAttribute.Cost[data.DamageLevel].ToString();
                    // Upgrading stays disabled until the weapon itself has been bought.
                    Upgrade.interactable = data.isBuy;
                }
                else
                {
                    Upgrade.gameObject.SetActive(false);
                    MaxItem.gameObject.SetActive(true);
                }
                break;
            case 2:
                Value.text = weaponAttribute.Value[data.BulletLevel].ToString();
                ValueSlider.maxValue = weaponAttribute.Value[WeaponDataManager.MaxAttributeLevel];
                ValueSlider.value = weaponAttribute.Value[data.BulletLevel];
                if (data.BulletLevel < WeaponDataManager.MaxAttributeLevel)
                {
                    Upgrade.gameObject.SetActive(true);
                    MaxItem.gameObject.SetActive(false);
                    Price.text = weaponAttribute.Cost[data.BulletLevel].ToString();
                    Upgrade.interactable = data.isBuy;
                }
                else
                {
                    Upgrade.gameObject.SetActive(false);
                    MaxItem.gameObject.SetActive(true);
                }
                break;
            case 3:
                Value.text = weaponAttribute.Value[data.ReloadLevel].ToString();
                ValueSlider.maxValue = weaponAttribute.Value[data.ReloadLevel];
                ValueSlider.value = weaponAttribute.Value[WeaponDataManager.MaxAttributeLevel];
                if (data.ReloadLevel < WeaponDataManager.MaxAttributeLevel)
                {
                    Upgrade.gameObject.SetActive(true);
                    MaxItem.gameObject.SetActive(false);
                    Price.text = weaponAttribute.Cost[data.ReloadLevel].ToString();
                    Upgrade.interactable = data.isBuy;
                }
                else
                {
                    Upgrade.gameObject.SetActive(false);
                    MaxItem.gameObject.SetActive(true);
                }
                break;

        }
    }

    private void OnUpgradeClick(WeaponData data, int type)
    {
        GameAudioManager.Instance.Play(GameAudioManager.Instance.ClickClip);
        WeaponAttribute weaponAttribute = WeaponDataManager.instance.GetWeaponAttribute(data.ID, type);
        int currentCost = 0;
        switch (type)
        {
            case 1:
                // The price is read at the level before the upgrade, which is the same price init
                // displayed.
                currentCost = weaponAttribute.Cost[data.DamageLevel];
                break;
            case 2:
                currentCost = weaponAttribute.Cost[data.BulletLevel];
                break;
            // Type 3 and any unknown type both price the reload level.
            default:
                currentCost = weaponAttribute.Cost[data.ReloadLevel];
                break;
        }
        // Gold is checked and deducted before the level is raised, so a failed check leaves both
        // gold and level unchanged.
        if (GlobalData.instance.GameGold >= currentCost)
        {
            GlobalData.instance.GameGold -= currentCost;
            TopBar.instance.UpdateBar();
            PageLogManager.SendLog(PageLog.UpgradeWeapon);
            WeaponDataManager.instance.AttributeUpgrade(data.ID, type);
            // Re-running init reloads the attribute and redraws the row at the new level,
            // switching to the max marker if that level was reached.
            init(data, type);
        }
        else
        {
            // Only the shortfall is passed: a cost of 500 with 320 gold gives 180. Gold shortages
            // pass 0 here, while WeaponPage passes 1 with a diamond shortfall.
            Singleton<UiManager>.Instance.ShowLackOfMoney(0, currentCost - GlobalData.instance.GameGold);
        }
    }
}
