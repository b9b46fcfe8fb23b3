using UnityEngine;

namespace Config
{
    /// <summary>
    /// D墙壁数据对象
    /// </summary>
    public class d_wall
    {
        /// <summary>
        /// 跳墙动作
        /// </summary>
        public int id;

        /// <summary>
        /// 得分
        /// </summary>
        public int score;
    }

    /// <summary>
    /// D墙壁库数据对象
    /// </summary>
    public class d_wall_library
    {
        /// <summary>
        /// 跳墙动作
        /// </summary>
        public int id;

        /// <summary>
        /// Kept as a string; its format is not parsed here.
        /// </summary>
        public string wall_type;
    }

    /// <summary>
    /// D道具数据对象
    /// </summary>
    public class d_item
    {
        /// <summary>
        /// 编号ID（function）
        /// </summary>
        public int id;

        /// <summary>
        /// 名称（文字对应）
        /// </summary>
        public int name;

        /// <summary>
        /// 资源路径：图片ID
        /// </summary>
        public string icon;

        /// <summary>
        /// 获取途径：获取方式描述
        /// </summary>
        public string get;
    }

    /// <summary>
    /// D皮肤数据对象
    /// </summary>
    public class d_skin
    {
        /// <summary>
        /// 编号ID（model）
        /// </summary>
        public int id;

        /// <summary>
        /// 名称：皮肤名称
        /// </summary>
        public string name;

        /// <summary>
        /// 模型：模型名称 替换模型id（文件名xxx.prefab）
        /// </summary>
        public string model;

        /// <summary>
        /// 序号 对应 换皮肤总编号（LevelSkinChangeManager）
        /// </summary>
        public int model_replace;

        /// <summary>
        /// 贴图
        /// </summary>
        public string tex_body;

        /// <summary>
        /// 图标
        /// </summary>
        public string icon;

        /// <summary>
        /// 购买图标
        /// </summary>
        public string store_icon;

        /// <summary>
        /// 购买货币类型：1-金币 2-宝石 3-体力
        /// </summary>
        public int currency;
        
        /// <summary>
        /// 购买等级限制
        /// </summary>
        public int level;

        /// <summary>
        /// 价格（美元）
        /// </summary>
        public float price;

        /// <summary>
        /// 对应内购商品ID
        /// </summary>
        public string product_id;
    }

    /// <summary>
    /// d_get数据对象
    /// </summary>
    public class d_get
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id;

        /// <summary>
        /// 对应奖杯图标显示
        /// </summary>
        public string icon;

        /// <summary>
        /// 提示文字
        /// </summary>
        public int txt;

        /// <summary>
        /// 提示文字参数
        /// </summary>
        public int txt_num;

        /// <summary>
        /// 加成类别：1-每日得分加成；2-金币加成
        /// </summary>
        public int add_type;

        /// <summary>
        /// 价格（美元）
        /// </summary>
        public float price;

        /// <summary>
        /// 对应内购商品ID
        /// </summary>
        public string product_id;
    }

    /// <summary>
    /// D技能数据对象
    /// </summary>
    public class d_skill
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 图标ID
        /// </summary>
        public string icon;

        /// <summary>
        /// 动作库ID：对应跳墙动作库
        /// </summary>
        public string action;

        /// <summary>
        /// 模型：替换角色模型以及模型材质（模型+角色Prefab）
        /// </summary>
        public string model;
    }

    /// <summary>
    /// D关卡数据对象
    /// </summary>
    public class d_checkpoint
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 得分间隔
        /// </summary>
        public int score_interval;

        /// <summary>
        /// 游戏速度时间
        /// </summary>
        public float speed;

        /// <summary>
        /// 波数 * 出现的波数
        /// </summary>
        public int wave_num;

        /// <summary>
        /// 墙数量：波数开始，-1（0不出现）
        /// </summary>
        public string wall_num;

        /// <summary>
        /// 持续时间
        /// </summary>
        public float duration;

        /// <summary>
        /// 墙壁类型
        /// </summary>
        public int wall_type;

        /// <summary>
        /// 金币系数
        /// </summary>
        public string gold_up;

        /// <summary>
        /// 得分系数
        /// </summary>
        public string score_up;
    }

    /// <summary>
    /// D得分加成数据对象
    /// </summary>
    public class d_addition
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 得分
        /// </summary>
        public int score;

        /// <summary>
        /// 金币
        /// </summary>
        public int gold;
    }

    /// <summary>
    /// D章节数据对象
    /// </summary>
    public class d_chapter
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 背景音乐
        /// </summary>
        public int music;

        /// <summary>
        /// 复活点：随机复活点
        /// </summary>
        public string revive_point;

        /// <summary>
        /// 使用动作类型
        /// </summary>
        public string use_act;

        /// <summary>
        /// 移动速度系数
        /// </summary>
        public float move_rate;
    }

    /// <summary>
    /// D墙壁得分数据对象
    /// </summary>
    public class d_score
    {
        /// <summary>
        /// 墙壁类型
        /// </summary>
        public int wall_type;

        /// <summary>
        /// 墙壁得分
        /// </summary>
        public int score;
    }

    /// <summary>
    /// D音频数据对象
    /// </summary>
    public class d_audio
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 音频名字
        /// </summary>
        public string audio_name;

        /// <summary>
        /// 音效类型：1-背景音乐播放 2-普通音效 4-
        /// </summary>
        public int type;
    }

    /// <summary>
    /// D连击
    /// </summary>
    public class d_loop
    {
        /// <summary>
        /// 编号ID
        /// </summary>
        public int id;

        /// <summary>
        /// 连击次数
        /// </summary>
        public int degree;

        /// <summary>
        /// 持续时间
        /// </summary>
        public int time;
    }

    /// <summary>
    /// D节奏
    /// </summary>
    public class d_rhythm
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        /// 节奏时间
        /// </summary>
        public float time;

        /// <summary>
        /// 墙壁类型
        /// </summary>
        public string wall_type;

        /// <summary>
        /// 章节id
        /// </summary>
        public int chapter_id;

        /// <summary>
        /// 在第几个墙壁上生成
        /// </summary>
        public int wall;

        /// <summary>
        /// 动作出现
        /// </summary>
        public int action;
    }

    /// <summary>
    /// 多语言表
    /// </summary>
    public class d_language
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        /// 中文描述
        /// </summary>
        public string ch_desc;

        /// <summary>
        /// Alternate language columns selected by Util.GetTextById.
        /// </summary>
        public string tra_desc;
        public string en_desc;
        public string jap_desc;

    }

    /// <summary>
    /// 关卡等级表
    /// </summary>
    public class d_grade
    {
        /// <summary>
        /// id
        /// </summary>
        public int id;

        /// <summary>
        /// 波数 * 出现的波数
        /// </summary>
        public string wall_num;

        /// <summary>
        /// 持续时间
        /// </summary>
        public string duration;

        /// <summary>
        /// 对应的墙壁库
        /// </summary>
        public string wall_library;

    }
}
