namespace Ralvirex
{
    public enum TopType
    {
        /// <summary>
        /// These are the same values as ItemsID's power, gold and love.
        /// </summary>
        Power = 100001, //体力
        Gold = 100002,  //金币
        Love = 100003,  //得分
    }
}
