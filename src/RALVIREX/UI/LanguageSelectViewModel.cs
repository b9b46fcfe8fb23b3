/*
 * Backs the language picker. The constructor builds a fixed list of four languages, Awake pushes
 * it into the bound Members list and highlights the saved language, and SelectHight stores the
 * choice in PlayerInfo and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LorveRo;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class LanguageSelectViewModel : ViewModelBase
    {
        public readonly DynList<LanguageSelect> Members;
        public readonly PropertyBindModel<LanguageType> HightLight;
        public List<LanguageSelect> DataSource;
        public LanguageSelectViewModel()
        {

            Members = new DynList<LanguageSelect>();
            HightLight = new PropertyBindModel<LanguageType>();
            List<LanguageSelect> data = new List<LanguageSelect>();
            data.Add(new LanguageSelect() { type = LanguageType.ch_desc, name = "简体中文" });
            data.Add(new LanguageSelect() { type = LanguageType.tra_desc, name = "繁體中文" });
            data.Add(new LanguageSelect() { type = LanguageType.en_desc, name = "English" });
            data.Add(new LanguageSelect() { type = LanguageType.jap_desc, name = "日本語" });
            DataSource = data;

        }

        public override void Awake()
        {
            Members.Value = DataSource;
            // Assumes PlayerInfo.CurLanguage holds the integer value of a LanguageType; the cast
            // does not check it.
            HightLight.Value = (LanguageType)PlayerInfo.Instance.CurLanguage;
        }
        public void SelectHight(LanguageType type)
        {
            HightLight.Value = type;
            // Stored as an int, the same form that Awake casts back.
            PlayerInfo.Instance.CurLanguage = (int)type;
            Singleton<UIManager>.Instance.HideUI(UIModule.LanguageSelect);
        }


        public void Back()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.LanguageSelect);
        }
    }
}
