using UnityEngine;

public class MapCtr : MonoBehaviour
{
    public Transform PlayerBorn;
    public Transform[] EnemyBorns;

    private int count;

    public void Init()
    {
        count = EnemyBorns.Length - 1;
    }

    public Transform GetEnemyBornPoint()
    {
        int num = count;
        count--;
        if (count < 0)
        {
            count = EnemyBorns.Length - 1;
        }
        return EnemyBorns[num];
    }
}
