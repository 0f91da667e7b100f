/// <summary>
/// 熔岩地砖
/// </summary>
public class LavaBuff : BaseBuff
{
    public int sCount = 1;
}
