/// <summary>
/// Passive that reflects damage: the stored delegate reads attacker and damage from the message,
/// and the attacker takes damage times Values[0] from a null source. OnAttacked ignores null
/// attackers, so reflected damage does not bounce back again.
/// </summary>
public class SharpSheild : PassiveSkill
{
    MsgHandler del;
    public override void OnBattleInit()
    {
        base.OnBattleInit();
        del = delegate(object[] msg)
        {
            OnAttacked((Role)msg[0], (float)msg[1]);
        };
        Role.DamageDel += del;
    }

    public override void OnSkillClear()
    {
        base.OnSkillClear();
        Role.DamageDel -= del;
    }

    private void OnAttacked(Role attacker, float dmg)
    {
        if(attacker == null)            
            return;
        attacker.OnDamage(null, dmg * float.Parse(Values[0]));
    }
}
