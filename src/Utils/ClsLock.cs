namespace ElraRex.Utils
{
    /// <summary>
    /// 按名称登记的锁对象（MySqlHelper.RWL 的值类型）
    /// </summary>
    public class ClsLock
    {
    }
}
