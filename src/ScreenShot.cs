/*
 * DoScreenShot stores the camera, rect, filename and callback in fields, then starts a coroutine
 * that does the capture. At the end of the frame the coroutine renders the camera into a temporary
 * RenderTexture, or reads the screen when no camera is given. It copies the rect into an RGB24
 * texture and restores the camera and active targets. It optionally saves a PNG under
 * persistentDataPath and finally hands the texture to the callback. The fields are shared state,
 * so each call overwrites the previous call's settings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 截屏
/// </summary>
public class ScreenShot : MonoBehaviour
{

    //摄像机对象  ，如果是Unity5  camera.rect可以精确设置矩形
    private Camera cam;
    //矩形 范围
    private Rect rect;
    //截屏的图片名字 
    private string filename;
    //回调函数
    private UnityAction<Texture2D> CallBack;
   
    /// <summary>
    /// 截屏公共 方法
    /// </summary>
    /// <param name="camera">摄像机</param>
    /// <param name="rect">区域大小</param>
    /// <param name="CallBack">完成截屏后回调处理函数</param>
    /// <param name="filename">截屏图片保存的文件名字</param>
    ///  image.LoadImage(); 读取这写图片
    public void DoScreenShot(Camera camera, Rect rect, UnityAction<Texture2D> CallBack, string filename = null)
    {
        cam = camera;
        this.rect = rect;
        this.filename = filename;
        this.CallBack = CallBack;
        // Started by name, so the coroutine method's name must match this string.
        StartCoroutine("DoScreenShotExp");
    }   

    public IEnumerator DoScreenShotExp()
    {
        // Waiting for the end of the frame lets ReadPixels see a fully rendered frame.
        yield return new WaitForEndOfFrame();
        RenderTexture rt = null;
        
        if (cam != null)
        {          
            // Truncates the rect's float width and height; a 640x360 rect gives a 640x360 target
            // with no depth buffer.
            rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            cam.targetTexture = rt;           
            cam.Render();
            RenderTexture.active = rt;
        }       
        Texture2D td = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // Reads from RenderTexture.active, which is the screen when no camera was given, and
        // places the pixels at the texture's origin.
        td.ReadPixels(rect, 0, 0);
        td.Apply();
        if (cam != null)
        {
            // Clearing the targets lets the camera draw to the screen again.
            cam.targetTexture = null;        
            RenderTexture.active = null;
        }
        if (rt != null) Destroy(rt);      
        //存储图片 
        if (filename != null)
            SaveTexture(td);
        if (CallBack != null)
            CallBack(td);
        yield return null;
     
    }

    /// <summary>
    /// 存储图片
    /// </summary>
    /// <param name="texture">图片内容</param>
    private void SaveTexture(Texture2D texture)
    {
        byte[] bytes = texture.EncodeToPNG();
        // Replaces the field with the full path; the next DoScreenShot call sets it afresh.
        filename = string.Format("{0}/{1}", Application.persistentDataPath, filename);
        System.IO.File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", filename));
    }
}
