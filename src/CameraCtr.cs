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
            // Closes FollowLerp x the frame time of the gap each frame, e.g. FollowLerp 5 at 30
            // frames a second closes 1/6.
            transform.position = Vector3.Lerp(transform.position, Node.position, FollowLerp * Time.deltaTime);
        }
    }

    public void Init(Vector3 pos)
    {
        transform.position = pos;
    }
}
