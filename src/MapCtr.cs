/*
 * Hands out enemy spawn points from the last EnemyBorns entry down to the first, then wraps
 * around; Init must run first.
 */
using UnityEngine;

public class MapCtr : MonoBehaviour
{
    public Transform PlayerBorn;
    public Transform[] EnemyBorns;

    private int m_nextIndex;

    public void Init()
    {
        m_nextIndex = EnemyBorns.Length - 1;
    }

    public Transform GetEnemyBornPoint()
    {
        int index = m_nextIndex;
        m_nextIndex--;
        if (m_nextIndex < 0)
        {
            m_nextIndex = EnemyBorns.Length - 1;
        }
        return EnemyBorns[index];
    }
}
