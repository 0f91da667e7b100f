using UnityEngine;

public class CameraCtr : MonoBehaviour
{
    public Camera Cam;
    public Transform Node;
    public float FollowLerp;

    void Update()
    {
        if (Node != null)
        {
            // Moves a fixed fraction of the gap each frame, e.g. FollowLerp 5 with a 0.02 fixed
            // step closes 10%.
            transform.position = Vector3.Lerp(transform.position, Node.position, FollowLerp * Time.fixedDeltaTime);
        }
    }

    public void Init(Vector3 pos)
    {
        transform.position = pos;
    }
}
