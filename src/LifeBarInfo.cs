/*
 * Life bar that follows a role's model. Setup reads the Role from param, resets the bars, builds
 * one division per 250 health, shows stars for the level and subscribes to health, power and
 * destroy events. ChangeHp and ChangePower update the bars from those events. OnUpdate keeps the
 * bar 80 units above the model and eases the follow bar behind health, and Remove drops every
 * subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LifeBarInfo : BattleInfoBase
{
    public Slider hpSlider; // health
    public Slider followSlider; // delayed health
    public Slider powerSlider;  // power bar

    public Transform divisionsGroup;    // health bar divisions
    public Transform starGroup; // stars

    Role Role;

    /// <summary>
    /// Health fraction from 0 to 1 that the follow bar eases toward.
    /// </summary>
    private float m_hpValue;
    /// <summary>
    /// Seconds left before the follow bar starts moving after a hit.
    /// </summary>
    private float m_waitTime = 0.2f;
    private float cacheSpeed = 4.0f;

    private List<GameObject> m_divisionList = new List<GameObject>();

    public override void Setup(RectTransform parent, Transform bindTrans, object param)
    {
        base.Setup(parent, bindTrans, param);
        Role = (Role)param;

        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, Role.Model.transform.position) + new Vector2(0.0f, 80.0f);
        
        // Reset the bars
        m_hpValue = 1.0f;
        hpSlider.value = 1.0f;
        followSlider.value = 1.0f;
        powerSlider.value = 0.0f;

        // Health bar divisions
        int hpCount = (int)Role.PropertyGroup.Propertys[PropertyType.Health] / 250 + 1;
        for (int i = 0; i < hpCount; i++)
        {
            if (i < m_divisionList.Count)
            {
                m_divisionList[i].SetActive(true);
            }
            else
            {
                GameObject go = Instantiate(ResourceManager.LoadPrefabSync("Prefab/UI/HpBar_Division") as GameObject, divisionsGroup);
                if (i == 0)
                {
                    // The first division is made fully transparent when it is created.
                    go.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                }
                m_divisionList.Add(go);
            }
        }
        for (int i = hpCount; i < m_divisionList.Count; i++)
        {
            m_divisionList[i].SetActive(false);
        }
        
        // Stars
        ShowStars();

        // Listen
        Role.PropertyGroup.ReceiveMessage(PropertyType.Health, ChangeHp);
        Role.PropertyGroup.ReceiveMessage(PropertyType.Power, ChangePower);
        // Destroying the role removes the bar, which BattleInfoUI then returns to its pool.
        Role.OnDestory += Remove;
    }

    public override void OnUpdate()
    {
        if (IsRemoved) return;

        // Follow the model
        if (Role.Model == null)
        {
            Remove();
            return;
        }
        transform.localPosition = UIUtils.TransPointWorldToUI(m_parent, Role.Model.transform.position) + new Vector2(0.0f, 80.0f);

        // Delayed update of the follow bar after damage
        if (m_waitTime > 0.0f)
        {
            m_waitTime -= Time.deltaTime;
        }
        else
        {
            // Each frame closes a fraction cacheSpeed * deltaTime of the gap, about 0.067 at 60
            // fps, so the bar eases out rather than moving at a fixed speed.
            followSlider.value = Mathf.Lerp(followSlider.value, m_hpValue, cacheSpeed * Time.deltaTime);
        }
    }

    public override void Remove()
    {
        base.Remove();

        // Stop listening
        Role.PropertyGroup.RemoveMessage(PropertyType.Health, ChangeHp);
        Role.PropertyGroup.RemoveMessage(PropertyType.Power, ChangePower);
        Role.OnDestory -= Remove;
    }

    private void ShowStars()
    {
        int level = int.Parse(Role.Config.GetData("Level"));
        for (int i = 0; i < starGroup.childCount; i++)
        {
            starGroup.GetChild(i).gameObject.SetActive(i < level);
        }
    }

    /// <summary>
    /// f is divided by the role's Health entry in Propertys to get the fraction.
    /// </summary>
    private void ChangeHp(float f)
    {
        m_hpValue = f / Role.PropertyGroup.Propertys[PropertyType.Health];
        hpSlider.value = m_hpValue;

        // Delay the follow bar
        if (m_waitTime <= 0.0f)
        {
            m_waitTime = 0.2f;
        }
    }

    private void ChangePower(float f)
    {
        powerSlider.value = f / Role.PropertyGroup.Propertys[PropertyType.Power];
    }
}
