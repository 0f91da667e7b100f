/*
 * Boot object. It keeps the screen awake, initializes the resource, UI, pool and audio managers in
 * that order, creates GameCenter and survives scene loads. Each frame it forwards deltaTime to
 * AudioManager.
 */
using UnityEngine;

public class GameBase : MonoBehaviour
{
    void Awake()
    {
        ///防止windows端休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ///初始化管理器
        Singleton<ResourceManager>.Instance.InitializeManager(this);
        Singleton<UIManager>.Instance.InitializeManager(this);
        Singleton<PoolManager>.Instance.InitializeManager(this);
        Singleton<AudioManager>.Instance.InitializeManager(this);

        ///初始化数据中心
        GameCenter center = Singleton<GameCenter>.Instance;

        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        Singleton<AudioManager>.Instance.OnUpdate(Time.deltaTime);
    }
}
