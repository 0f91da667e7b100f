/*
 * Trigger components that pass each entering collider, as a one-element object array, to an
 * attached handler; subclasses tag role or skill owners.
 */
using UnityEngine;

public class UnitTrigger : MonoBehaviour
{
    public eTriggerType TriggerType;
    public MsgHandler delMessage;
    private void OnTriggerEnter(Collider other)
    {
        delMessage?.Invoke(new object[] { other });
    }
}
public class RoleTrigger : UnitTrigger
{
    public Role Role;
}
public class SkillTrigger : UnitTrigger
{
}
