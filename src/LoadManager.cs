/*
 * Loading screen that loads the Battle scene asynchronously with activation held back, animating a
 * slider and a percent label meanwhile. StartCoro reads the GameCenter singleton and waits one
 * frame before starting the load. After the bar shows 100, a flag lets OnGUI fade the cover toward
 * white for a quarter second, then the scene is activated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
    public Slider loadbar;
    public Text loadpercent;
    public Image initcorver;

    float progress; //进度条实际数值
    float shownProgress; //进度条(视觉)实际数值
    bool colorchange; //初始封面是否渐变

    void Start()
    {
        StartCoroutine(StartCoro());
    }

    IEnumerator StartCoro()
    {
        var gc = Singleton<GameCenter>.Instance;
        yield return null;
        StartCoroutine(LoadLevel("Battle"));
    }

    IEnumerator LoadLevel(string str)
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(str); //传入加载场景名字
        shownProgress = 0;
        op.allowSceneActivation = false; //异步加载新场景，满足条件后才显示出来
        // Shown progress climbs at 100 per second, but only while behind the real value; the next
        // loop runs on to 100 without waiting on the load.
        do
        {
            progress = op.progress * 100f; //op.progress为0.9时，加载已经完成，其数值有0.1的误差;
            if (shownProgress < progress)
                shownProgress += 100 * Time.deltaTime; //如果系统算出的加载进度比视觉的进度快，则增加视觉进度
            yield return null;  //设置为生成器线程函数后，对应的wait指令也应该在生成器里，否则无法控制第二阶段的进度条
        } while (shownProgress < 90);

        do
        {
            shownProgress += 100 * Time.deltaTime; //没有到达操作节点，但视觉的进度已经到90%时，开始增加视觉进度
            if (shownProgress > 100)
                shownProgress = 100;
            yield return null;
        } while (shownProgress < 100);

        //满足进度条呈现100% 加载即将完成时
        float colorsec = 0.25f;
        colorchange = true;
        do
        {
            colorsec -= Time.deltaTime;
            yield return null;
        } while (colorsec > 0);
        op.allowSceneActivation = true; //激活加载的新场景
    }

    void OnGUI()
    {
        // Flooring moves the bar in whole-percent steps that match the label.
        loadbar.value = Mathf.FloorToInt(shownProgress) / 100f;
        loadpercent.text = Mathf.FloorToInt(shownProgress).ToString() + "%";
        if (colorchange)  //进度条加载完成渐显
        {
            initcorver.color = Color.Lerp(initcorver.color, Color.white, 4f * Time.deltaTime);
        }
    }
}
