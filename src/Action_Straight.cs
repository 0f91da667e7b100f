/*
 * Moves its object straight along Direction at Speed until Range units are covered, invokes
 * StopAction once, then counts down Delay seconds and destroys the object.
 */
using System;
using UnityEngine;
public class Action_Straight : MonoBehaviour
{
    [HideInInspector]
    public float Range;

    [HideInInspector]
    public float Speed;

    [HideInInspector]
    public float Delay;

    [HideInInspector]
    public Vector3 Direction;

    public Action StopAction;

    void Update()
    {
        // Range is the distance still to travel, and the last step is not clamped: 0.5 left at 0.8
        // per frame moves 0.8 and leaves -0.3.
        if (Range > 0)
        {
            var deltaPos = Speed * Time.deltaTime;
            transform.position += Direction * deltaPos;
            Range -= deltaPos;
            if (Range <= 0)
            {
                StopAction?.Invoke();
            }
        }
        else if (Delay > 0)
        {
            Delay -= Time.deltaTime;
            if (Delay <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
