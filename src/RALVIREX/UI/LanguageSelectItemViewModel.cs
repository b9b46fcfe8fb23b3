/*
 * Holds the display name, highlight flag and language type for one row of the language list. Init
 * copies the name and type from a LanguageSelect; IsHightLight and OnClick are left for other code
 * to set.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using LorveRo.Message;
using LorveRo.UI;
namespace Ralvirex.UI
{
    public class LanguageSelectItemViewModel : ViewModelBase
    {
        public PropertyBindModel<string> Name = new PropertyBindModel<string>();
        public PropertyBindModel<bool> IsHightLight = new PropertyBindModel<bool>();
        public UnityAction<LanguageType> OnClick;
        public LanguageType type;
        public void Init(LanguageSelect data)
        {
            Name.Value = data.name;
            type = data.type;
        }
    }

}
