using Ralvirex.UI;

namespace Ralvirex
{
    //消息类型参考
    public enum MessageType :int
    {
        /// <summary>
        /// Implicit values from 0: PlayAction is 0 and CountDownAni is 14, so insert only at the
        /// end.
        /// </summary>
        PlayAction,                        //播放动作
        InitHero,                          //初始化role
        MainInterfaceAni,                  //主界面动画
        Score,                             //得分
        PlayNPCAni_Lamp,                   //播放灯NPC动画
        PlayNPCAni_DJ,                     //播放DJNPC动画
        PlayNPCAni_Shark,                  //播放鲨鱼吉祥物NPC动画
        PlayNPCAni_Viewer,                 //播放观众NPC动画
        SpiderNet,							//蜘蛛猴触发的蜘蛛网
        SpiderBody,							 //蜘蛛猴图片的位置偏移
        StartActonsIndicate,				//开始动作提示
        CorrectId,                           //修正出生点的Id

	    /// <summary>
	    /// The blank line above does not reset numbering; this member is 12.
	    /// </summary>
	    UnLockBoxClick,                     //解锁箱子点击
        TransitionsStandEffectDestroy,      //销毁Hp会话
        CountDownAni,     //倒计时下动画加减
        Addition          //加分
    }
}
