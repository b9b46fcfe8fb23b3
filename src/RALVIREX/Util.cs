/*
 * Static helpers: text lookup from the d_language table in the player's chosen language,
 * milliseconds since 1970-01-01, and a depth-first search for a child by name.
 */
using System;
using UnityEngine;

namespace Ralvirex
{
    public static class Util
    {
        public static string GetTextById(int id)
        {
            var langInfo = Config.csv_table.instance().get_info<Config.d_language>(id);
            if (langInfo == null)
            {
                Debug.LogError("is not find text in Language .....");
                return null;
            }
            string text = string.Empty;
            // The player's language value is cast to LanguageType, and any value outside the four
            // cases falls back to Chinese.
            switch ((LanguageType)LorveRo.Singleton<PlayerInfo>.Instance.CurLanguage)
            {
                case LanguageType.ch_desc:
                    text = langInfo.ch_desc;
                    break;
                case LanguageType.tra_desc:
                    text = langInfo.tra_desc;
                    break;
                case LanguageType.en_desc:
                    text = langInfo.en_desc;
                    break;
                case LanguageType.jap_desc:
                    text = langInfo.jap_desc;
                    break;
                default:
                    text = langInfo.ch_desc;
                    break;
            }

            // Turns the two characters backslash and n stored in the table into real line breaks.
            return text.Replace("\\n", "\n");
        }

        public static double ConvertDateTimeInt(System.DateTime time)
        {
           // The start is 1970-01-01 converted to local clock time, so the result counts
           // milliseconds from that local moment.
           System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
           return (time - startTime).TotalMilliseconds;
        }

        /// <summary>
        /// Searches pre-order, checking the node before its children and each child subtree in
        /// index order, and returns the first match, which may be root itself; a null root gives
        /// null.
        /// </summary>
        public static Transform FindChildByName(Transform root,string name)
        {
            if (root == null)
            {
                return null;
            }

            if (root.name.Equals(name))
            {
                return root;
            }

            Transform  returnTransform = null;
            for (int i = 0; i < root.childCount; i++)
            {
                returnTransform = FindChildByName(root.GetChild(i), name);
                if (returnTransform != null)
                {
                    break;
                }
            }
            return returnTransform;

        }

    }
}
