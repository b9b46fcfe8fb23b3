/// <summary>
/// Holds four internal string constants: Challenge, Handshake, Verify and Advertisement.
/// </summary>
internal static class NetworkConst
{
       public const string CHALLENGE = "Challenge";
       public const string HANDSHAKE = "Handshake";
       public const string VERIFY = "Verify";
       public const string ADVERTISEMENT = "Advertisement";
}
