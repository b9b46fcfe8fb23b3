/*
 * Distinguishes game currency (1) from real-world currency (2).
 */
namespace Ralvirex
{
    public enum CurrencyType
    {
        Game = 1,   //游戏货币
        Real = 2,   //现实货币
    }
}
