/*
 * Holds the game's static constants: analytics identifiers, ID and chapter ranges, fixed gameplay
 * numbers, and a small currency-and-price pair. Other classes read these values directly, for
 * example Loading for the TalkingData IDs and AddPower for the power recovery period.
 */
using UnityEngine;
using LorveRo.UI;
using Ralvirex.UI;

namespace Ralvirex
{
    public static class TDConst
    {
        /// <summary>
        /// Passed with ChannelId to TalkingDataGA.OnStart in Loading.InitTD.
        /// </summary>
        public readonly static string AppId = "YOUR_TALKINGDATA_APP_ID";
        public readonly static string ChannelId = "CrossFort-Android.example";
    }
    //角色ID取值范围
    public static class ActionsIDRange
    {
         public readonly static int start = 101;
         public readonly static int end = 140;
     }
    //石像ID
    public static class WallsIDRange
    {
        public readonly static int start = 101;
        public readonly static int end = 110;
     }
    //章节
    public static class ChapterRange
    {
        public readonly static int start = 1;
        public readonly static int end = 15;
        }
    //金匪ID取值范围
    public static class GoldRobbersIDRange
         {
        public readonly static int start = 1;
        public readonly static int end = 1;
    }
    //固定数值
    public static class FixedValue
    {
        public readonly static int DefaultLove = 3;//初始红心数
        public readonly static int MaxRemainingTime = 5;//时间过期5秒后自动完成一个回合
        public readonly static int BasePowerLimit = 10;//初始体力上限为10
        /// <summary>
        /// In seconds. AddPower divides elapsed seconds by this, so 800 s away credits 2 points and
        /// carries 80 s into the next period.
        /// </summary>
        public readonly static int PowerRecoverTime = 360;//体力每6分钟自动恢复1点
        public readonly static string DefaultSkins = "1001";//默认皮肤
        public readonly static int DefaultWearSkin = 1001;//默认佩戴皮肤

    }

    //道具花费
    public class ItemCost
    {
        public CurrencyType type;
        /// <summary>
        /// The price is held as text rather than as a number.
        /// </summary>
        public string price;
    }


   


}
