/*
 * Fills the role detail panel from a role's config and computed properties, and lets the player
 * inspect one skill at a time. OnOpen wires each slot button to toggle between ShowSkill for that
 * slot and HideSkill. Setup must follow with a role, because ShowSkill reads m_Role. Slots hold
 * the power skill followed by the semicolon-separated ordinary skills, and m_curIndex holds the
 * open slot, or -1 when the description is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoleDetailUI : UIBase
{
    public RoleDetailSkillItem[] skillItems;
    public Image frameImg;
    public Image iconImg;
    public Text nameTxt;
    public Transform starParent;
    public Text healthTxt, attackTxt, armorTxt, mAttackTxt, mArmorTxt, attackSpeedTxt, attackRangeTxt, criticalTxt;
    public CanvasGroup skillCanvasGroup;
    public Text skillNameTxt;
    public Text skillDecTxt;
    public Text skillEffectTxt;

    private Role m_Role;
    private int m_curIndex = -1;

    public override void OnOpen()
    {
        base.OnOpen();
        int i = 0;
        foreach (var tmp in skillItems)
        {
            // Copied on each iteration so each lambda captures its own slot number rather than the
            // shared counter.
            int index = i;
            tmp.button.onClick.AddListener(
                () =>
                {
                    if(m_curIndex != index)
                    {
                        ShowSkill(index);
                    }
                    else
                    {
                        HideSkill();
                    }
                });
            i++;
        }
        Singleton<AudioManager>.Instance.PlayOnce("UI_CommonOpen");
    }

    public override void OnClose()
    {
        base.OnClose();
        Singleton<AudioManager>.Instance.PlayOnceSingle("UI_CommonClose", 0.2f);
    }

    public void Setup(Role role)
    {
        InitRoleDetail(role);
    }

    private void InitRoleDetail(Role role)
    {
        m_Role = role;
        // Rare is 1-based in the config, so Rare 1 picks RareColors[0].
        frameImg.color = BattleMono.Instance.RareColors[int.Parse(role.Config.GetData("Rare")) - 1];
        iconImg.sprite = AtlasManager.GetSprite(role.Config.GetData("Icon"));
        nameTxt.text = TextManager.GetText(role.Config.GetData("Name"));
        // Example: Level 2 with five star children shows the first two stars and hides the rest.
        var level = int.Parse(role.Config.GetData("Level"));
        for (var i = 0; i < starParent.childCount; i++)
        {
            if (i < level)
            {
                starParent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                starParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        healthTxt.text = role.GetProperty(PropertyType.Health).ToString();
        attackTxt.text = role.GetProperty(PropertyType.Attack).ToString();
        armorTxt.text = role.GetProperty(PropertyType.Armor).ToString();
        mAttackTxt.text = role.GetProperty(PropertyType.mAttack).ToString();
        mArmorTxt.text = role.GetProperty(PropertyType.mArmor).ToString();
        attackSpeedTxt.text = role.GetProperty(PropertyType.AttackSpeed).ToString();
        attackRangeTxt.text = role.GetProperty(PropertyType.AttackRange).ToString();
        // A value of 15 is shown as 15%.
        criticalTxt.text = role.GetProperty(PropertyType.Critical).ToString() + "%";
        //技能
        var skills = (role.Config.GetData("PowerSkill") + ";" + role.Config.GetData("Skill")).Split(';');
        for (var i = 0; i < skillItems.Length; i++)
        {
            if (i < skills.Length)
            {
                Config skillCfg = Singleton<GameCenter>.Instance.GetConfig("skill", skills[i]);
                skillItems[i].Setup(skillCfg);
            }
            else
            {
                skillItems[i].Clear();
            }
        }
        // Opens the first slot's description, so the panel starts with the power skill shown.
        ShowSkill(0);
    }

    private void ShowSkill(int index)
    {
        m_curIndex = index;
        // Fades in only when the group is inactive; switching between slots while it is visible
        // just swaps the text.
        if (!skillCanvasGroup.gameObject.activeInHierarchy)
        {
            skillCanvasGroup.gameObject.SetActive(true);
            skillCanvasGroup.DOFade(1,0.2f);
        }
        // Built in the same order as InitRoleDetail so index is the clicked slot's index.
        var skills = (m_Role.Config.GetData("PowerSkill") + ";" + m_Role.Config.GetData("Skill")).Split(';');
        Config skillCfg = Singleton<GameCenter>.Instance.GetConfig("skill", skills[index]);
        skillNameTxt.text = TextManager.GetText(skillCfg.GetData("Name"));
        skillDecTxt.text = TextManager.GetText(skillCfg.GetData("Desc"));
        var str = TextManager.GetText(skillCfg.GetData("EffectDesc"));
        // Config text stores line breaks as a literal backslash-n, which is turned into a real
        // newline here.
        str = str.Replace("\\n", "\n");
        skillEffectTxt.text = str;
        for(var i = 0; i < skillItems.Length; i++)
        {
            skillItems[i].selectImg.gameObject.SetActive(i == m_curIndex);
        }
    }

    private void HideSkill()
    {
        for (var i = 0; i < skillItems.Length; i++)
        {
            skillItems[i].selectImg.gameObject.SetActive(false);
        }
        if (skillCanvasGroup.gameObject.activeInHierarchy)
        {
            // The group stays active until the 0.2s fade ends, so a ShowSkill during the fade
            // skips its fade-in and is then hidden by this callback.
            skillCanvasGroup.DOFade(0, 0.2f).onComplete = () =>
            {
                skillCanvasGroup.gameObject.SetActive(false);
            };
        }
        m_curIndex = -1;
    }
}
