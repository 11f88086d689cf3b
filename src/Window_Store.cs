/*
 * Runs the store window. Init caches the names of the ProductName enum. Each open rebuilds the two
 * product labels with prices from IAPManager. Buttons send a purchase or a restore request by
 * product name.
 */
using UnityEngine;
using UnityEngine.UI;

/* Window_Store - 购物界面
 */
public class Window_Store : WindowBase
{
    string[] m_ProductNames;

    public override void Init()
    {
        base.Init();
        // Enum.GetNames returns names in order of underlying value, not declaration order, so
        // index 0 is donthomework_getallhints (value 0) and index 1 is donthomework_removead
        // (value 1).
        m_ProductNames = System.Enum.GetNames(typeof(ProductName));
    }

    public override void OnOpen()
    {
        base.OnOpen();
        RefreshPrice();
    }

    /// <summary>
    /// 刷新购物界面
    /// </summary>
    public void RefreshPrice()
    {
        RefreshLanguage();
        // Label 0 gets the price of product index 0 and label 1 the price of index 1, so label
        // order must follow ProductName's value order.
        m_LnaguageTexts[0].text += " <color=orange> " + IAPManager.Instance.GetProdectPrice(m_ProductNames[0]) + "</color>";
        m_LnaguageTexts[1].text += " <color=orange> " + IAPManager.Instance.GetProdectPrice(m_ProductNames[1]) + "</color>";
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="index"></param>
    public void Btn_Purchase(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        // The index comes from the button and must be 0 or 1, since the enum has two names.
        IAPManager.Instance.BuyProduct(m_ProductNames[index]);
    }

    /// <summary>
    /// 恢复购物
    /// </summary>
    public void Btn_RestorePurchase()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_uiclick);

        IAPManager.Instance.RestoreTransaction();
    }
}
