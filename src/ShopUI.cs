/*
 * Shop panel. Opening fills every ShopItem by its slot index and subscribes to REFRESH_SHOP_ITEM
 * so single slots can be redrawn; closing unsubscribes. The lock icon mirrors BattleData.Locked
 * and is re-read after setup, refresh and lock clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : UIBase
{
    public ShopItem[] shopItems;
    public Button refreshBtn;
    public Image lockImg;
    public Sprite lockSprite, unLockSprite;

    public override void OnOpen()
    {
        base.OnOpen();
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_SHOP_ITEM, ObserverRefreshShopItem);
        Setup();
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_SHOP_ITEM, ObserverRefreshShopItem);
        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    private void Setup()
    {
        for(var i = 0; i < shopItems.Length; i++)
        {
            shopItems[i].Setup(i);
        }
        lockImg.sprite = Singleton<BattleCenter>.Instance.BattleData.Locked ? lockSprite : unLockSprite;
    }

    private void ObserverRefreshShopItem(object[] msg)
    {
        var index = (int)msg[0];
        // Indices beyond the shown items are ignored, and msg[0] must be a boxed int or the cast
        // throws.
        if(index < shopItems.Length)
        {
            shopItems[index].Setup(index);
        }
    }

    public void OnClickRefresh()
    {
        Singleton<BattleCenter>.Instance.Btn_FreshShop();
        lockImg.sprite = Singleton<BattleCenter>.Instance.BattleData.Locked ? lockSprite : unLockSprite;
    }

    public void OnClickLock()
    {
        // The flag is flipped directly on BattleData, so the lock state persists beyond this
        // panel.
        Singleton<BattleCenter>.Instance.BattleData.Locked = !Singleton<BattleCenter>.Instance.BattleData.Locked;
        lockImg.sprite = Singleton<BattleCenter>.Instance.BattleData.Locked ? lockSprite : unLockSprite;
    }
}
