/*
 * Wraps UnityEngine.Debug logging behind one static switch, so output through these methods can be
 * silenced by setting isDebug to false. Each method returns at once when the switch is off. When
 * it is on, the format, warning, error and buffer methods pass their text to the matching Debug
 * call.
 */
using UnityEngine;

public class Debuger
{
    //调试开关
    private static bool isDebug = true;
    //调试功能
    public Debuger(){
    }
    public static  void  Log(object message)
    {
        if(!isDebug){return;}
    }
    public static void LogFormat(string format, params object[] args)
    {
        if(!isDebug){return;}
        Debug.LogFormat(format, args);
    }

    public static void LogWarning(object message)
    {
        if(!isDebug){return;}
        Debug.LogWarning(message);

    }
    public static void LogWarningFormat(string format, params object[] args)
    {
        if (!isDebug) { return; }
        Debug.LogWarningFormat(format, args);

    }
    public static void LogError(object message)
    {
        if (!isDebug) { return; }
        Debug.LogError(message);
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        if (!isDebug) { return; }
        Debug.LogErrorFormat(format, args);
    }
    public static void LogBuffer(byte[] buffer, int offset, int size)
    {
        if (!isDebug) { return; }
        string logMsg = string.Format("offset:{0}, size:{1}, buffer\n", offset, size);
        // Appends size bytes starting at offset, each as a decimal number followed by a comma.
        // Example: offset 2 and size 3 over {9,8,7,6,5} logs "7,6,5,". Offset plus size must not
        // exceed the buffer length, or the index throws.
        for (int i = 0; i < size; ++i)
        {
            logMsg += buffer[offset + i] + ",";
        }
        Debug.Log(logMsg);
    }
}
