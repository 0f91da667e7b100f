/*
 * Singleton accepting move, move-end, skill and stop-skill calls; every method body is empty.
 */
using UnityEngine;

public class PlayerControl : Singleton<PlayerControl>
{
    public void Init()
    {
    }

    public void Move(Vector2 vector2)
    {
    }

    public void MoveEnd()
    {
    }

    public void Skill(int count)
    {
    }

    public void StopSkill()
    {
    }
}
