/*
 * Inspector-bound view of one store entry; Init copies a StoreData's name and currency amounts
 * into its texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    [Header("名称")]
    public Text Title;
    [Header("金币数量")]
    public Text Golds;
    [Header("钻石数量")]
    public Text Diamonds;
    [Header("商品图标")]
    public Image CommodityIcon;
    [Header("价格")]
    public Text Price;
    [Header("购买按钮")]
    public Button BuyButton;
    [Header("按钮名称")]
    public Text ButtonName;

    public void Init(StoreData data)
    {
        Title.text = data.Name;
        // A count of zero or less hides the amount's parent object, so an entry without gold shows
        // no gold row at all. The diamond branch below works the same way.
        if (data.Golds > 0)
        {
            Golds.text = data.Golds.ToString();
            Golds.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            Golds.transform.parent.gameObject.SetActive(false);
        }
        if (data.Diamonds > 0)
        {
            Diamonds.text = data.Diamonds.ToString();
            Diamonds.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            Diamonds.transform.parent.gameObject.SetActive(false);
        }
    }
}
