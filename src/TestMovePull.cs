using UnityEngine;

public class TestMovePull : MonoBehaviour
{
    public Vector3 direct;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Translate uses local space, so direct is per-second movement along the object's own
        // axes.
        transform.Translate(direct * Time.deltaTime);
    }
}
