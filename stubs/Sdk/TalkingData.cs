// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, AccountType): each
// call is only logged.
using System.Collections.Generic;
using UnityEngine;

public enum AccountType
{
    ANONYMOUS = 0,
}

public static class TalkingDataGA
{
    // The SDK's id for this device; here one id per run.
    private static readonly string deviceId = System.Guid.NewGuid().ToString("N");

    public static void OnStart(string appId, string channelId)
    {
        Debug.Log(string.Format("TalkingDataGA.OnStart {0} {1}", appId, channelId));
    }

    public static string GetDeviceId()
    {
        Debug.Log("TalkingDataGA.GetDeviceId");
        return deviceId;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string args = "";
        if (parameters != null)
        {
            foreach (var pair in parameters) args += " " + pair.Key + "=" + pair.Value;
        }
        Debug.Log("TalkingDataGA.OnEvent " + actionId + args);
    }
}

public class TDGAAccount
{
    private readonly string accountId;

    private TDGAAccount(string accountId)
    {
        this.accountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type)
    {
        Debug.Log(string.Format("TDGAAccount.SetAccountType {0} {1}", accountId, type));
    }
}
