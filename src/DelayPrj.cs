/*
 * Projectile handler that counts Delay down each frame and invokes Action once when it reaches
 * zero.
 */
using Battle.Projectile;
using UnityEngine;

public class DelayPrj : PrjHandlerBase
{
    public float Delay { get; set; }

    public override void Update()
    {
        if (Delay > 0)
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0)
            {
                Action.Invoke();
            }
        }
    }
}
