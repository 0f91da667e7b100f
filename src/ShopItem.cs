/*
 * Displays one shop slot from BattleData.Shops. An empty code hides everything; otherwise a
 * temporary Role is initialised from the role config to fill the name, icon, price and skill
 * labels. The price is the role's Rare value, and its colour follows the player's gold through a
 * REFRESH_PLAYER_COIN subscription kept for the object's lifetime. The buy and detail buttons are
 * rebound on each Setup, so they act on the current slot index and role.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ShopItem : MonoBehaviour
{
    public Text nameTxt;
    public Image headImg;
    public Image coinImg;
    public Text coinTxt;
    public Button buyBtn,nodeBtn;
    public Transform skillGroup;
    public Text tmplFateTxt;

    private Config m_curRole;
    /// <summary>
    /// Pool of skill labels cloned from tmplFateTxt. It is kept between Setup calls and reused in
    /// order, with unused entries hidden.
    /// </summary>
    private List<Text> m_fateList = new List<Text>();

    private void Start()
    {
        Singleton<MsgManager>.Instance.AddObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
    }

    private void OnDestroy()
    {
        Singleton<MsgManager>.Instance.RemoveObserver(MsgDefine.REFRESH_PLAYER_COIN, ObserverRefreshCoin);
    }

    public void Setup(int index)
    {
        var roleCode = Singleton<BattleCenter>.Instance.BattleData.Shops[index];
        // The template itself stays hidden; only its clones are shown.
        tmplFateTxt.gameObject.SetActive(false);
        if (string.IsNullOrEmpty(roleCode))
        {
            nameTxt.gameObject.SetActive(false);
            nodeBtn.gameObject.SetActive(false);
            coinImg.gameObject.SetActive(false);
            coinTxt.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            nodeBtn.interactable = false;
            nodeBtn.onClick.RemoveAllListeners();
            for(var i = 0; i < m_fateList.Count; i++)
            {
                m_fateList[i].gameObject.SetActive(false);
            }
            // Clearing the config stops ObserverRefreshCoin from recolouring an empty slot.
            m_curRole = null;
        }
        else
        {
            // The role is built to read its Config and is captured by the nodeBtn listener for the
            // detail view.
            Role role = new Role();
            role.OnInit(Singleton<GameCenter>.Instance.GetConfig("role", roleCode));
            var config = role.Config;
            m_curRole = config;
            coinImg.gameObject.SetActive(true);
            coinTxt.gameObject.SetActive(true);
            var rare = int.Parse(config.GetData("Rare"));
            nameTxt.gameObject.SetActive(true);
            nameTxt.text = TextManager.GetText(config.GetData("Name"));
            nodeBtn.gameObject.SetActive(true);
            headImg.sprite = AtlasManager.GetSprite(config.GetData("Icon"));
            // The price shown is the Rare number itself; Rare 3 shows 3, the same value compared
            // against gold.
            coinTxt.text = rare.ToString();
            // Colours the new price for the current gold straight away instead of waiting for a
            // coin message.
            ObserverRefreshCoin(null);
            buyBtn.gameObject.SetActive(true);
            nodeBtn.interactable = true;
            //监听
            buyBtn.onClick.RemoveAllListeners();
            buyBtn.onClick.AddListener(() =>
            {
                Singleton<BattleCenter>.Instance.BuyGrid(index, headImg.transform.position);
            });
            nodeBtn.onClick.RemoveAllListeners();
            nodeBtn.onClick.AddListener(() =>
            {
                Singleton<MsgManager>.Instance.SendMessage(MsgDefine.SHOW_ROLE_DETAIL, role);
            });
            //技能
            var count = 0;
            // Entries equal to "0" are skipped. Example: "a;0;b" fills pool labels 0 and 1 and
            // hides any later ones.
            var skillTypes = config.GetData("Skill").Split(';');
            for(var i = 0; i < skillTypes.Length; i++)
            {
                if (skillTypes[i] == "0")
                {
                    continue;
                }
                var skillCfg = Singleton<GameCenter>.Instance.GetConfig("skill", skillTypes[i]);
                Text fate = null;
                if (count < m_fateList.Count)
                {
                    fate = m_fateList[count];
                }
                else
                {
                    // worldPositionStays is false so the clone takes the group's layout instead of
                    // keeping the template's world position.
                    fate = Instantiate(tmplFateTxt);
                    fate.transform.SetParent(skillGroup, false);
                    m_fateList.Add(fate);
                }
                fate.gameObject.SetActive(true);
                fate.text = TextManager.GetText(skillCfg.GetData("Name"));
                count++;
            }
            for(var i = count; i < m_fateList.Count; i++)
            {
                m_fateList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The price colour is set with the slot and on each RefreshPlayerCoin: red when gold is below
    /// the price.
    /// </summary>
    public void ObserverRefreshCoin(object[] data)
    {
        if(m_curRole != null)
        {
            var rare = int.Parse(m_curRole.GetData("Rare"));
            if(Singleton<BattleCenter>.Instance.BattleData.Gold >= rare)
            {
                coinTxt.color = Color.white;
            }
            else
            {
                coinTxt.color = Color.red;
            }
        }
    }
}
