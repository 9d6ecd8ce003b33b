#region Using Statements
#endregion

namespace Blocks_On_A_Plane
{
#if WINDOWS || XBOX
    internal static class Program
    {
        private static void Main(string[] args)
        {
            using (BlocksOnAPlane game = new BlocksOnAPlane())
                game.Run();
        }
    }
#endif
}
