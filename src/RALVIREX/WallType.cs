/*
 * Wall kind codes. The values are sparse (101, 102, 201, 301), so they cannot serve as a running
 * index.
 */
namespace Ralvirex
{
    public enum WallType : int
    {
        Normal = 101,
        GlodBlame = 102,
        Change = 201,
        Disturb = 301,
    }
}
