/*
 * Static entry points pass initialization, price lookup, purchase and restore on to
 * PaymentAndroid, while the instance method PayResult handles a completed purchase.
 * PaymentAndroid.Pay stores "productId|price" in GameModel.Instance.OrderId. PayResult reads that
 * value back for analytics, then logs a named event, then grants the reward, in that order.
 * Execute is the one place that maps product ids to rewards, and restore reuses it for every owned
 * product. Skin grants check ownership first, while item, love and power grants add every time
 * they run.
 */
using UnityEngine;
using System.Collections.Generic;
using Ralvirex;
using Ralvirex.UI;
using LorveRo.Message;
using Umeng;

public class Payment : MonoBehaviour
{

    static Dictionary<string, int> javaToUnity;
    static Dictionary<string, int> unityToJava;

    public static void Init()
    {
        PaymentAndroid.Init();
    }


    /// <summary>
    /// Returns the Android side's price when it has one, otherwise defaultPrice.
    /// </summary>
    public static string GetPrice(string produt_id, string defaultPrice)
    {
        return PaymentAndroid.GetPrice(produt_id, defaultPrice);
    }

    public static void Pay(string data, double price)
    {
        PaymentAndroid.Pay(data, price);
    }

    /// <summary>
    /// Re-grants every owned product through Execute, then shows tip 1054.
    /// PaymentAndroid.ReturnToBy also shows that tip whenever it receives a list.
    /// </summary>
    public static void ReturnToBy()
    {
        PaymentAndroid.ReturnToBy();
        Tips.Show(1054);
    }

    //支付成功的回调方法
    void PayResult(string data)
    {
        // A null product id stops here, so there is no analytics, no event and no reward.
        if (data == null) return;
        // Reports the product and price recorded by the latest PaymentAndroid.Pay call, not the
        // data argument.
        UMengPay(GameModel.Instance.OrderId);
        EventPaySuccess(data);
        Execute(data);
    }


    /// <summary>
    /// True when the Products string contains produt_id anywhere as a substring; a null or empty
    /// Products gives false. For example, Products "ralvirex_500303,ralvirex_400001" with
    /// "ralvirex_400001" returns true.
    /// </summary>
    static bool JudgePayOrRestore(string produt_id)
    {
        string productList = GameModel.Instance.Products;
        if (productList != null && productList != string.Empty)
        {
            return productList.Contains(produt_id);
        }
        return false;
    }

    public static void Execute(string data)
    {
        // Unknown ids match no case and change nothing; "ralvirex_200001" is matched but grants
        // nothing.
        switch (data)
        {
            case "ralvirex_200002":
                ItemHandel.Instance.Add(100002, 1550);
                break;
            case "ralvirex_300002":
                PlayerInfo.Instance.love += 20;
                break;
            case "ralvirex_100003":
                PlayerInfo.Instance.power += 250;
                break;
            case "ralvirex_200003":
                ItemHandel.Instance.Add(100002, 3150);
                break;
            case "ralvirex_300003":
                PlayerInfo.Instance.love += 35;
                break;
            case "ralvirex_100002":
                PlayerInfo.Instance.power += 50;
                break;
            case "ralvirex_200001":
                break;
            case "ralvirex_500303":
                // Skin purchases are guarded by ownership, so running the same id again during
                // restore neither duplicates the skin nor raises powerLimit a second time.
                if (!PlayerInfo.Instance.SkinIsHave(3001))
                {
                    PlayerInfo.Instance.AddSkin(3001);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_500202":
                if (!PlayerInfo.Instance.SkinIsHave(2001))
                {
                    PlayerInfo.Instance.AddSkin(2001);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_500101":
                if (!PlayerInfo.Instance.SkinIsHave(1002))
                {
                    PlayerInfo.Instance.AddSkin(1002);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_500302":
                if (!PlayerInfo.Instance.SkinIsHave(7002))
                {
                    PlayerInfo.Instance.AddSkin(7002);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_500301":
                if (!PlayerInfo.Instance.SkinIsHave(7001))
                {
                    PlayerInfo.Instance.AddSkin(7001);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_500201":
                if (!PlayerInfo.Instance.SkinIsHave(6001))
                {
                    PlayerInfo.Instance.AddSkin(6001);
                    PlayerInfo.Instance.powerLimit += 1;
                }
                break;
            case "ralvirex_400001":
                // Instead of changing player data, this publishes a "RemoveAd" message to
                // MessageCenter subscribers.
                MessageCenter<object>.Instance.Publisher("RemoveAd", null, 1);
                break;
        }
    }

    //返回拥有商品
    void HaveProductList(string data)
    {

    }

    public static void EventPaySuccess(string data)
    {

        // Only love, skin and ad-removal purchases log an event; the item and power ids fall
        // through without one.
        switch (data)
        {
            case "ralvirex_300002":
                TDEvent.Instance.AddEvent("成功购买20爱心", null);
                break;
            case "ralvirex_300003":
                TDEvent.Instance.AddEvent("成功购买35爱心", null);
                break;
            case "ralvirex_500303":
                TDEvent.Instance.AddEvent("成功购买皮肤五彩缤纷", null);
                break;
            case "ralvirex_500202":
                TDEvent.Instance.AddEvent("成功购买皮肤红队长", null);
                break;
            case "ralvirex_500101":
                TDEvent.Instance.AddEvent("成功购买皮肤蓝精灵", null);
                break;
            case "ralvirex_500302":
                TDEvent.Instance.AddEvent("成功购买皮肤囚徒", null);
                break;
            case "ralvirex_500301":
                TDEvent.Instance.AddEvent("成功购买皮肤格斗家", null);
                break;
            case "ralvirex_500201":
                TDEvent.Instance.AddEvent("成功购买皮肤黄金6号", null);
                break;
            case "ralvirex_400001":
                TDEvent.Instance.AddEvent("成功购买移除弹窗广告", null);
                break;
        }
    }

    void UMengPay(string orderId)
    {
        // Expects "productId|price". For example, "ralvirex_300002|6" reports price 6 for item
        // ralvirex_300002, while a value without '|' returns without reporting.
        string[] str = orderId.Split('|');
        if (str.Length < 2) return;
        // The parsed price is passed as both the first and the last argument, with quantity 1;
        // double.Parse throws on non-numeric text.
        GA.Pay(double.Parse(str[1]), GA.PaySource.Source21, str[0], 1, double.Parse(str[1]));
    }
}
