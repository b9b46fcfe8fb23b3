using System.Collections.Generic;
using UnityEngine;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
/// <summary>
/// Holds the score and chapter data for the share panel and performs the share. The captured
/// texture is saved as a PNG under the persistent data path, then passed with a localized message
/// that contains the integer score to a ShareImage method on the current Android activity.
/// </summary>
public class ShareViewModel : ViewModelBase
{
    public PropertyBindModel<string> Score = new PropertyBindModel<string>();
    public PropertyBindModel<string[]> ChapterInfo = new PropertyBindModel<string[]>();
    public ShareViewModel()
    {
    }

    public void Init(string score)
    {
        // Adds 0.01 before storing, e.g. "99" becomes "99.01", which readers truncate back to 99.
        Score.Value = (float.Parse(score) + 0.01).ToString();
    }

    public void InitChapter(List<string> chapterInfo)
    {
        string[] info = chapterInfo.ToArray();
        ChapterInfo.Value = info;//闯关进度，闯关结果，镜像移动提示，百分比
        // The score comes from the second entry, so chapterInfo needs at least two items; Share
        // later parses that value as a float.
        Score.Value = info[1].ToString();
    }

    public void Share(Texture2D texture)
    {
        if (texture == null) return;
        string text = string.Format(Util.GetTextById(1055), (int)float.Parse(Score.Value));
        byte[] bytes = texture.EncodeToPNG();//编码成PNG格式
        // The same file name is used each time, so each share overwrites the previous image.
        string path = string.Format("{0}/{1}", Application.persistentDataPath, "IxveTia.png");
        System.IO.File.WriteAllBytes(path, bytes);//保存到路径
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            currentActivity.Call("ShareImage", path, text);
        }
    }

    public void Close()
    {
        Singleton<UIManager>.Instance.HideUI(UIModule.Share);
    }
}
}
