/*
 * Destroys its own GameObject after about one second of scaled frame time, counting down in
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipMessageUI : MonoBehaviour
{
    public Text msgTxt;

    private float m_lifeTime = 1f;

    private void Update()
    {
        if(m_lifeTime > 0)
        {
            m_lifeTime -= Time.deltaTime;
            if(m_lifeTime <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
