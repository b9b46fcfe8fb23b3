/*
 * Drives a dialog that lists where an item can be obtained. A "GetInit" message carrying an item
 * id loads the d_item row, sets the localized title and splits the row's get field into three view
 * ids for child views. "Language" messages refresh only the title. Enabling the dialog also shows
 * the top bar.
 */
using System;
using UnityEngine;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class GetViewModel : ViewModelBase
    {
        public readonly PropertyBindModel<String> Title = new PropertyBindModel<string>();
        public readonly PropertyBindModel<int> view1ID = new PropertyBindModel<int>();
        public readonly PropertyBindModel<int> View2ID = new PropertyBindModel<int>();
        public readonly PropertyBindModel<int> View3ID = new PropertyBindModel<int>();
        /// <summary>
        /// Public read lets GetItemViewModel take the item id when it credits an ad reward.
        /// </summary>
        public Config.d_item csv { get; private set; }
        public override void Awake()
        {
            MessageCenter<UIText>.Instance.SubScription("Language", MessageHandle);
            MessageCenter<object>.Instance.SubScription("GetInit", Init);
        }
        public override void OnEnable()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
        }
        public override void OnDestroy()
        {
            MessageCenter<UIText>.Instance.UnSubScription("Language", MessageHandle);
            MessageCenter<object>.Instance.UnSubScription("GetInit", Init);
        }

        private void Init(object sender, object args)
        {
            // args must be a boxed int. If no row matches, csv is null and the next line throws.
            csv = Config.csv_table.instance().get_info<Config.d_item>((int)args);
            Title.Value = Util.GetTextById(csv.name);
            ParseGet();
        }

        private void ParseGet()
        {
            if (csv == null) return;
            // The get field needs at least three '|'-separated integers, e.g. "3|7|12" gives 3, 7
            // and 12. Fewer parts throw an index error, and any extra parts are ignored.
            string[] getIds = csv.get.Split('|');
            view1ID.Value = int.Parse(getIds[0]);
            View2ID.Value = int.Parse(getIds[1]);
            View3ID.Value = int.Parse(getIds[2]);
        }
        /// <summary>
        /// 消息处理函数  通过更新语言来更新界面
        /// </summary>
        private void MessageHandle(object sender, object args)
        {
            if (csv == null) return;
            Title.Value = Util.GetTextById(csv.name);
        }
        public void Back()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.Get);
        }
    }
}
