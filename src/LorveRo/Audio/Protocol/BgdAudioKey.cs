namespace LorveRo.Audio.Protocol
{
    /// <summary>
    /// Background music ids, as d_audio keys for AudioManager.PlayBGM.
    /// </summary>
    public static class BgdAudioKey
    {
        public const int BgdAudioKey1001 = 201001;     //bgm_ui_01 主界面背景音乐
        public const int BgdAudioKey2001 = 202001;     //appear 登场
        public const int BgdAudioKey2002 = 202002;     //bgm_battle_01 战斗背景音乐
    }
}
