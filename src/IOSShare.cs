/*
 * Keeps the most recently awakened instance in the static Instansce; Share ignores a null texture
 * and turns any other into Base64 PNG text.
 */
using UnityEngine;
using System;

public class IOSShare : MonoBehaviour
{

    public static IOSShare Instansce;

    private void Awake()
    {
        Instansce = this;
    }



    public void Share(string des, Texture2D texture)
    {
        if (texture == null) return;
        byte[] buff = texture.EncodeToPNG();
        string str = Convert.ToBase64String(buff);

    }
}
