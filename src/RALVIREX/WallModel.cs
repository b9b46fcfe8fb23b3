using UnityEngine;
using Ralvirex;
using Config;
using LorveRo.Message;

namespace Ralvirex
{
    /// <summary>
    /// 墙体时间数据实体
    /// </summary>
    public class WallModel
    {
        /// <summary>
        /// 动作ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 墙体速度
        /// </summary>
        public float speed { get; set; }
        /// <summary>
        /// 墙体类型
        /// </summary>
        public int type { get; set; }
        /// <summary>
        /// 墙体播放总时长
        /// </summary>
        public float duration { get; set; }
        /// <summary>
        /// 是否开始播放动画判定
        /// </summary>
        public bool checkFlag = false;
        /// <summary>
        /// 是否为复活点
        /// </summary>
        public bool isRevivePoint = false;
    }
}
