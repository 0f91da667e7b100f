/*
 * Fills a role card from the role's config: the icon, a frame color picked by rarity, one star per
 * level, and an info button that sends the role to the detail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleCardItem : MonoBehaviour
{
    public Image iconImg;
    public Image frameImg;
    public Button infoBtn;

    public Transform starGroup;

    private Role m_role;

    public void Setup(Role role)
    {
        m_role = role;

        iconImg.sprite = AtlasManager.GetSprite(role.Config.GetData("Icon"));
        // Rare is 1-based, so Rare 3 uses RareColors[2].
        frameImg.color = BattleMono.Instance.RareColors[int.Parse(role.Config.GetData("Rare")) - 1];
        int level = int.Parse(role.Config.GetData("Level"));
        for (int i = 0; i < starGroup.childCount; i++)
        {
            starGroup.GetChild(i).gameObject.SetActive(i < level);
        }

        // Clearing first keeps a reused card from sending several messages per click.
        infoBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.AddListener(() =>
        {
            Singleton<MsgManager>.Instance.SendMessage(MsgDefine.SHOW_ROLE_DETAIL, m_role);
        });
    }
}
