namespace LorveRo.Audio.Protocol
{
    /// <summary>
    /// Sound effect ids, as d_audio keys for AudioManager.PlayNormalAudio.
    /// </summary>
    public static class NormalAudioKey
    {
        public const int NormalAudioKey4010 = 202010;  //countdown 倒计时
    }
}
