/*
 * Enumerations for character actions, scene kinds, music identifiers and sound effect indices.
 * Most values are set explicitly, and several sets are not contiguous. Code that casts integers to
 * these enums must use the exact numbers listed and cannot assume a running sequence.
 */
using Ralvirex.UI;

namespace Ralvirex
{ 
    /// <summary>
    /// 角色动作参数
    /// </summary>
    public enum CharacterActionType
    {
        /// <summary>
        /// None is 0, which is also the value an uninitialised field of this type holds.
        /// </summary>
        None = 0,
        stand = 1,
        free_pose = 2, 
        die = 3,
        revive = 4,
        appear = 5,
    }

    /// <summary>
    /// 场景类型参数
    /// </summary>
    public enum ScenesType
    {
        None = 0,
        Main = 100,
        SceneMain = 1000,
        /// <summary>
        /// Declared before Scene1Point but numbered higher, so the numeric order is Scene1Point
        /// 1001, then Scene1Gold 1002.
        /// </summary>
        Scene1Gold = 1002,
        Scene1Point = 1001,
        /// <summary>
        /// Scenes_2 is 2001, so scene numbers form no single sequence: 100, then 1000 to 1002, then
        /// 2001.
        /// </summary>
        Scenes_2 = 2001
    }



    /// <summary>
    /// 音乐类别
    /// </summary>
    public enum MusicSoundID : int
    {
        //UI界面声音
        bgm_ui_01 = 201001,                         //背景音乐01
        /// <summary>
        /// The UI sounds occupy 201001 and 201002, and the battle group below starts at 202001.
        /// </summary>
        btn_ui_01 = 201002,                         //按钮音效01

        //游戏界面声音
        appear = 202001,                            //登场
        bgm_battle_01 = 202002,                     //背景音乐01
        bgm_battle_02 = 202003,                     //背景音乐02
        /// <summary>
        /// 202009 sits between 202003 and 202005, and 202004 is never assigned, so the battle codes
        /// have a gap.
        /// </summary>
        bgm_battle_03 = 202009,                     //背景音乐03
        btn_battle_01 = 202005,                     //按钮音效01
        cross_wall_0 = 202006,                      //过墙音效
        coin = 202007,                              //点击二级界面衣服的音效
        die = 202008,                               //菲克死了
        countdown = 202010,                         //倒计时
    }

    /// <summary>
    /// 音效类
    /// </summary>
    public enum EffectType : int
    {
        /// <summary>
        /// Effect indices run without gaps from 0 to 32, which gives 33 effects in a zero-based
        /// range.
        /// </summary>
        se_scene_dj_01 = 0,                             //DJ
        se_scene_lamp_start = 1,                        //吊灯起动
        se_scene_map_01 = 2,                            //场景音效
        se_scene_shark_01 = 3,                          //彩旗飘动
        se_wall_rocket = 4,                             //火箭升空
        se_gold_robber_clear = 5,                       //大盗终结
        se_role_hero_01_get_score = 6,                  //得分
        se_role_hero_01_stand = 7,                      //落地
        se_checkpoint_gold_start = 8,                   //链接启动
        se_checkpoint_ani_gold_stand = 9,               //开：默认
        se_checkpoint_ani_gold_get = 10,                //开：得分
        se_checkpoint_gold_bomb = 11,                   //炸弹爆炸
        se_checkpoint_gold_over = 12,                   //终结
        se_checkpoint_score_start = 13,                 //刷新
        se_checkpoint_ani_score_stand = 14,             //开：默认
        se_checkpoint_ani_score_get = 15,               //开：得分
        se_checkpoint_score_bomb = 16,                  //炸弹爆炸
        se_checkpoint_score_over = 17,                  //终结
        se_wall_change_02 = 18,                         //变形
        se_role_hero_01_cross_wall = 19,                //墙--可通过
        se_scene_actbtn_switch = 20,
        se_scene_actbtn_tap = 21,                       //爆炸1
        se_ui_Img_shop_01 = 22,                         //默认衣服1
        se_ui_Img_shop_02 = 23,                         //默认衣服2
        se_ui_Img_shop_03 = 24,                         //默认衣服3
        se_ui_Img_shop_04 = 25,                         //说话：点击物品
        se_ui_Img_shop_05 = 26,                         //说话：点击提示信息
        se_ui_Img_shop_06 = 27,                         //说话：点击操作
        se_ui_Img_shop_07 = 28,                         //说话：点击取消购买
        se_ui_Img_shop_08 = 29,                         //说话：点击购买
        se_ui_Img_shop_09 = 30,                         //说话：退出
        se_scene_map_02 = 31,                           //场景音效地图02
        /// <summary>
        /// se_scene_box_start is the highest effect value, 32.
        /// </summary>
        se_scene_box_start = 32,                         //开箱子
    }
}
