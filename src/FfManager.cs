/*
 * Holds a single static helper that returns an int's absolute value by negating negative input.
 */
namespace FfManager
{
    /// <summary>工具方法</summary>
    public static class FfManager
    {
        public static int Abs(int a)
        {
            return a < 0 ? -a : a;
        }
    }
}
