/*
 * Holds audio folder path constants, each ending in a slash, and the two audio category codes 201
 * and 202.
 */
namespace LorveRo.Audio
{
    public static class AudioPath
    {
        public const string PATH_AUDIO_UI_INTERFACE = "Audio/UIInterface/";
        public const string PATH_AUDIO_SCENE = "Audio/Scene/";
    }

    public enum AudioType : int
    {
        UI_Interface = 201,    //界面声音
        Scene = 202,           //场景声音
    }

}
