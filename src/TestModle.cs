using UnityEngine;

public class TestModle : MonoBehaviour
{
    /// <summary>
    /// 入射向量
    /// </summary>
    public Vector3 test1;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            // Each M press flips the Y component, e.g. (1,-2,0) becomes (1,2,0).
            test1 = Vector3.Reflect(test1, Vector3.up);
        }

    }
}
