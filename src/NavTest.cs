/*
 * Steers this object toward target each frame, moving it forward at speed while turning it toward
 * the target. The turn rate grows by rotaPow per second and stops growing once it passes 15.
 */
using UnityEngine;

public class NavTest : MonoBehaviour
{

    public Transform target;
    public float speed;
    public float rotaSpeed;
    public float rotaPow;
    // Update is called once per frame
    public void Update()
    {
        if (target == null)
        {
            return;
        }

        // Movement stops within one unit of the target.
        if ((target.position - transform.position).magnitude < 1)
        {
            return;
        }

        if (rotaSpeed <= 15)
        {
            rotaSpeed += rotaPow * Time.deltaTime;
        }

        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        Quaternion newQuaternion = Quaternion.LookRotation((target.position - transform.position).normalized, transform.up);
        transform.rotation = Quaternion.LerpUnclamped(transform.rotation, newQuaternion, rotaSpeed * Time.deltaTime);
    }
}
