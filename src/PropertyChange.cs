/// <summary>
/// 属性状态
/// </summary>
public class PropertyChange : BaseBuff
{
    /// <summary>
    /// 数据
    /// </summary>
    private Int2FloatPair m_data;

    /// <summary>
    /// OnInit
    /// </summary>
    /// <param name="role"></param>
    public override void InitBuff(Role role)
    {
        base.InitBuff(role);
        m_data = new Int2FloatPair(Config.GetData("Values"));
        role.PropertyGroup.AddProperty((PropertyType)m_data.key, m_data.value);
    }

    /// <summary>
    /// OnClear
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        Role.PropertyGroup.RemoveProperty((PropertyType)m_data.key, m_data.value);
    }
}
