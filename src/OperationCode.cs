namespace BtjjAndServer
{
    /// <summary>
    /// 与服务器共用的操作码. Code 1 is left free: ShijianManager.SendRequest sends a test operation
    /// with code 1, which must not reach the login component.
    /// </summary>
    public enum OperationCode : byte
    {
        Loging = 0,
        Register = 2,
        Wenjianchuanshu = 3,
    }
}
