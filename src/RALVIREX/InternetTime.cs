/*
 * On Start, requests a time text from a web endpoint with WWW and waits for it in a coroutine. It
 * then splits the text into year, month, day, hour, minute and second and logs them. The parsed
 * values stay local and are used only for the log line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex
{
    public class InternetTime : MonoBehaviour
    {
        private readonly string TimeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";


        void Start()
        {
            StartCoroutine("GetTime");
        }

        /// <summary>
        /// 从Web请求时间
        /// </summary>
        private IEnumerator GetTime()
        {
            WWW www = new WWW(TimeURL);
            while (!www.isDone)
            {
                // Yielding the WWW object resumes the coroutine when the request finishes, and the
                // loop checks isDone again.
                yield return www;
            }

            ParseTime(www.text);
        }

        /// <summary>
        /// 解析时间
        /// </summary>
        /// <param name="time"></param>
        private void ParseTime(string time)
        {
            // Dashes, spaces and colons all become '|', so "Y-M-D h:m:s" splits into six parts.
            // Fewer than six numeric parts makes the parsing below throw.
            time = time.Replace("-", "|");
            time = time.Replace(" ", "|");
            time = time.Replace(":", "|");
            string[] arrayTime = time.Split(new char [] { '|' });

            int Year = int.Parse(arrayTime[0]);
            int Month = int.Parse(arrayTime[1]);
            int Day = int.Parse(arrayTime[2]);
            int Hour = int.Parse(arrayTime[3]);
            int Minute = int.Parse(arrayTime[4]);
            int Second = int.Parse(arrayTime[5]);

            Debug.Log(string.Format("year = {0}, month = {1}, day = {2}, hour = {3}, minute = {4}, second ={5}", Year, Month, Day, Hour, Minute, Second));
        }
    }
}
