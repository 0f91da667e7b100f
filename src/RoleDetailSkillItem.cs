/*
 * One skill slot in the role detail panel: Setup enables the button and shows the icon named in
 * the skill config, and Clear disables and hides a slot with no skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleDetailSkillItem : MonoBehaviour
{
    public Button button;
    public GameObject infoGroup;
    public Image iconImg;
    public Image selectImg;

    public void Setup(Config cfg)
    {
        button.enabled = true;
        infoGroup.SetActive(true);
        iconImg.sprite = AtlasManager.GetSprite(cfg.GetData("Icon"));
    }

    public void Clear()
    {
        button.enabled = false;
        infoGroup.SetActive(false);
    }
}
