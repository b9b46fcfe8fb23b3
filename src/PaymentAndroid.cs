/*
 * Calls into UnityPlayer.currentActivity on Android for prices, purchases and the owned-product
 * list, and disposes the Java handles after each call. Pay records "productId|price" in
 * GameModel.Instance.OrderId for Payment's success handler, and restore feeds each returned id
 * into Payment.Execute.
 */
using UnityEngine;
using Ralvirex;
using System;

public class PaymentAndroid
{

    static string orderId;

    public static void Init()
    {

    }

    public static string GetPrice(string product_id, string defaultPrice)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string price = jo.Call<string>("GetPrice", product_id);
                // A null or empty reply falls through to defaultPrice.
                if (price != null && price.Length > 0)
                {
                    return price;
                }
            }
        }

        return defaultPrice;
    }

    public static void Pay(string data, double price)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("pay", data);
                // Format "N" gives 32 hex digits without hyphens.
                orderId = Guid.NewGuid().ToString("N");
                // Written after the pay call returns; Payment.UMengPay later splits this on '|'.
                GameModel.Instance.OrderId = string.Format("{0}|{1}", data, price);
            }
        }
    }

    public static void ReturnToBy()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string str = jo.Call<string>("GetPurchaseList");
                // A null list returns without showing the tip. An empty string becomes one empty
                // id, which Execute ignores.
                if (str == null)
                    return;
                string[] products = str.Split(',');
                for (int i = 0; i < products.Length; i++)
                {
                    Payment.Execute(products[i]);
                }
                Ralvirex.UI.Tips.Show(1054);
            }
        }
    }
}
