/*
 * Backs the shop screen with bindable lists for skins, scenes and hearts, plus the heart count, a
 * toggles value and an id read from an item row. Handlers wired in Awake keep these values
 * current: GetInit loads a d_item row and derives view1ID from it, ShopShow sets toggles, and Love
 * updates heartNum. Skin builds the sorted skin list once, and ownership changes are re-sorted
 * later through SkinMembersVauleOnChanged.
 */
using System.Collections;
using System.Collections.Generic;
using Config;
using UnityEngine;
using UnityEngine.Events;

namespace Ralvirex.UI
{
    public class ShopViewModel : LorveRo.UI.ViewModelBase
    {
        public readonly LorveRo.UI.DynList<SkinData> SkinMembers = new LorveRo.UI.DynList<SkinData>();
        public readonly LorveRo.UI.DynList<int> SceneMembers = new LorveRo.UI.DynList<int>();
        public readonly LorveRo.UI.DynList<int> HeartMembers = new LorveRo.UI.DynList<int>();

        public readonly LorveRo.UI.PropertyBindModel<int> view1ID = new LorveRo.UI.PropertyBindModel<int>();
        public readonly LorveRo.UI.PropertyBindModel<string> heartNum = new LorveRo.UI.PropertyBindModel<string>();
        public readonly LorveRo.UI.PropertyBindModel<int> toggles = new LorveRo.UI.PropertyBindModel<int>();

        /// <summary>
        /// Holds the last d_item row loaded by Init, and stays null until a GetInit message
        /// arrives.
        /// </summary>
        public d_item csv { get; private set; }

        public override void Awake()
        {
            LorveRo.Message.MessageCenter<object>.Instance.SubScription("GetInit",
                Init);
            LorveRo.Message.MessageCenter<object>.Instance.SubScription("ShopShow", ShowHeart);

            LorveRo.Message.MessageCenter<object>.Instance.SubScription(
                "Love", HeartMessageHandle);
        }

        public override void OnEnable()
        {
            LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.ShowUI(LorveRo.UI.UIModule.Top);
        }

        public override void OnDisable()
        {
            // Leaving the shop resets toggles to 99, and the next ShopShow message sets it again.
            toggles.Value = 99;
        }

        public override void OnDestroy()
        {
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription("GetInit",
                Init);
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription("ShopShow", ShowHeart);
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription(
                "Love", HeartMessageHandle);
        }

        /// <summary>
        /// 返回主界面
        /// </summary>
        public void Back()
        {
            LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.HideUI(LorveRo.UI.UIModule.Shop);
        }


        /// <summary>
        /// 皮肤
        /// </summary>
        public void Skin()
        {
            // The list is built only while it is empty. After the first build, ownership changes
            // reach it only through the SkinData objects it holds or through
            // SkinMembersVauleOnChanged.
            if (SkinMembers.Value == null || SkinMembers.Value.Count <= 0)
            {
                //获取已经拥有的皮肤Id
                string ids = LorveRo.Singleton<PlayerInfo>.Instance.HaveSkins();

                Hashtable skinTable = csv_table.instance().get_table<d_skin>();
                var members = new List<SkinData>();
                // Keys are unboxed to int, so the d_skin table must be keyed by boxed int ids.
                foreach (int id in skinTable.Keys)
                {
                    var skinData = new SkinData();
                    // With owned ids "3|12", skin 1 gets IsHave 0 and skin 12 gets IsHave 1.
                    skinData.id = id;
                    // Ownership is a whole id of the '|'-separated owned ids.
                    skinData.IsHave = System.Array.IndexOf(ids.Split('|'), id.ToString()) >= 0 ? 1 : 0;
                    members.Add(skinData);
                }

                members.Sort(SkinSort);


                SkinMembers.Value = members;
            }
        }

        /// <summary>
        /// 场景
        /// </summary>
        public void Scene()
        {
        }

        /// <summary>
        /// 爱心
        /// </summary>
        public void Heart()
        {
            // This model is itself subscribed to GetInit, so this call runs Init here with
            // TopType.Love as the d_item id, along with any other subscriber.
            LorveRo.Message.MessageCenter<object>.Instance.Publisher("GetInit", this,
                TopType.Love);
        }

        private void ShowHeart(object sender, object args)
        {
            toggles.Value = (int) args;
        }

        private void Init(object sender, object args)
        {
            csv = csv_table.instance().get_info<d_item>((int) args);


            heartNum.Value = LorveRo.Singleton<PlayerInfo>.Instance.love.ToString();

            ParseGet();
        }

        private void HeartMessageHandle(object sender, object args)
        {
            heartNum.Value = args.ToString();
        }

        private void ParseGet()
        {
            if (csv == null)
            {
                return;
            }

            // Only the first '|'-separated entry of the get column is used, and it must parse as
            // an int: "7|9" sets view1ID to 7.
            var getIds = csv.get.Split('|');

            view1ID.Value = int.Parse(getIds[0]);
        }

        /// <summary>
        /// 设置
        /// </summary>
        public void ShowSetting()
        {
            LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.ShowUI(LorveRo.UI.UIModule.Setting);
        }


        public void SkinMembersVauleOnChanged(SkinData data)
        {
            SkinMembers.Value.Sort(SkinSort);

            // The list is re-sorted in place first, so index is the item's new position after its
            // ownership changed.
            int index = SkinMembers.IndexOf(data);
            SkinMembers.ChangedIndex(data, index);
        }

        /// <summary>
        /// Owned skins come first, then ascending id: (5 owned), (2 not owned), (3 owned) sort as
        /// 3, 5, 2.
        /// </summary>
        private int SkinSort(SkinData a, SkinData b)
        {
            if (a.IsHave > b.IsHave)
            {
                return -1;
            }

            if (a.IsHave < b.IsHave)
            {
                return 1;
            }

            if (a.id > b.id)
            {
                return 1;
            }

            if (a.id < b.id)
            {
                return -1;
            }

            return 0;
        }
    }
}
