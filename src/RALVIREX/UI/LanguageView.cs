/*
 * Declares two plain data holders: a language choice with its display name, and a skin id with an
 * ownership flag.
 */
using UnityEngine;
using LorveRo.UI;
using Ralvirex;
using UnityEngine.UI;
using LorveRo.Audio;

namespace Ralvirex.UI
{
    public class LanguageSelect
    {
        public LanguageType type;
        public string name;
    }
    public class SkinData
    {
        public int id;
        public int IsHave;
    }
}
