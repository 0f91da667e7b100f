/// <summary>
/// 售卖格子拖拽投放句柄
/// </summary>
public class SellGridHandler : BaseGridHandler
{
}
