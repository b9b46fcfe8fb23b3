/*
 * Presents one skin, either as a shop list entry or, after Show, in the detail panel. Init copies
 * a SkinData and its d_skin row into bound values for icon, name id, ownership, worn state and
 * cost. Every item instance listens for WearSkin and BuySkin messages that carry a skin id and
 * reacts only when the id matches its own, so a single broadcast updates the whole list.
 * BuyCallBack reports a completed purchase to whoever set it.
 */
using Config;
using UnityEngine;
using UnityEngine.Events;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SkinItemViewModel : ViewModelBase
    {
        private SkinData skinData;
        private d_skin skin;

        public UnityAction<SkinData> BuyCallBack { get; set; }

        public readonly PropertyBindModel<Sprite> Icon = new PropertyBindModel<Sprite>();
        public readonly PropertyBindModel<int> NameID = new PropertyBindModel<int>();
        public readonly PropertyBindModel<bool> IsHave = new PropertyBindModel<bool>();
        public readonly PropertyBindModel<ItemCost> CostItem = new PropertyBindModel<ItemCost>();
        public readonly PropertyBindModel<bool> WearStatus = new PropertyBindModel<bool>();

        public override void Start()
        {
            MessageCenter<object>.Instance.SubScription("WearSkin",
                WearSkinMessageHandle);
            MessageCenter<object>.Instance.SubScription("BuySkin",
                BuySkinMessageHandel);
        }

        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("WearSkin",
                WearSkinMessageHandle);
            MessageCenter<object>.Instance.UnSubScription("BuySkin",
                BuySkinMessageHandel);
        }

        public override void OnEnable()
        {
            // On each enable, a currency-2 skin gets a fresh CostItem with only its type set and
            // no price.
            if (skin != null && skin.currency == 2) //是视频
            {
                var val = new ItemCost();
                val.type = (CurrencyType) skin.currency;
                CostItem.Value = val;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(SkinData skinData, bool IsShow = false)
        {
            this.skinData = skinData;

            skin = csv_table.instance().get_info<d_skin>(skinData.id);


            // If the id has no d_skin row, the error is logged and every bound value keeps its
            // earlier content.
            if (skin == null)
            {
                Debug.LogError(string.Format("skin id = {0} is not find in d_skin", skinData.id));
                return;
            }

            // IsShow picks store_icon for the detail panel and icon otherwise, and both are loaded
            // through Resources under PathConst.PicturePath.
            if (IsShow)
            {
                Icon.Value = Resources.Load<Sprite>(string.Format("{0}{1}", PathConst.PicturePath, skin.store_icon));
            }
            else
            {
                Icon.Value = Resources.Load<Sprite>(string.Format("{0}{1}", PathConst.PicturePath, skin.icon));
            }

            // The name column holds a d_language id as text, which must parse as an int.
            NameID.Value = int.Parse(skin.name);

            IsHave.Value = skinData.IsHave == 1 ? true : false;
            
            IsHave.Value = true;

            if (IsHave.Value)
            {
                //判断是否穿戴皮肤
                if (Singleton<PlayerInfo>.Instance.GetWearSkinID() == skinData.id)
                {
                    WearStatus.Value = true;
                }
                else
                {
                    WearStatus.Value = false;
                }
            }
            else
            {
                var val = new ItemCost();

                // The price string is filled only for currency 1, and other currencies keep only
                // the type.
                val.type = (CurrencyType) skin.currency;

                if (skin.currency == 1)
                {
                    //爱心
                    val.price = skin.price.ToString();
                }
                else if (skin.currency == 2)
                {
                    //视频
                }

                CostItem.Value = val;
            }
        }


        public void Buy()
        {
        }


        public void Wear()
        {
            // Wearing a skin that is already worn does nothing. WearStatus changes only in Init
            // and in the WearSkin handler.
            if (!WearStatus.Value)
            {
                Singleton<PlayerInfo>.Instance.SetWearSkinID(skinData.id);
            }
        }

        public void Show()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.SkinDetail);

            var ui = Singleton<UIManager>.Instance.GetUI(UIModule.SkinDetail);

            ui.IsHideDestroy = true;

            var skinItemView = ui.transform.GetComponent<SkinItemView>();
            // The detail panel's own SkinItemView model is initialised with this skin and IsShow
            // set to true, so it shows store_icon.
            skinItemView.Model.Init(skinData, true);

            // If the language row is missing, the name helper returns null, which string
            // concatenation treats as empty.
            Singleton<TDEvent>.Instance.AddEvent("点击查看皮肤" + ShowSkinChineseName(skin.name) + "（商店-角色）", null, null);
        }

        /// <summary>
        /// 查找皮肤的中文名称
        /// </summary>
        string ShowSkinChineseName(string nameId)
        {
            var val = csv_table.instance().get_info<d_language>(int.Parse(nameId));

            if (val == null)
            {
                Debug.LogError("is not find text in Language .....");
                return null;
            }

            // Turns the two-character sequence backslash-n stored in the table into a real line
            // break.
            return val.ch_desc.Replace("\\n", "\n");
        }

        /// <summary>
        /// 查找皮肤的英文名称
        /// </summary>
        string ShowSKinEnglishName(string nameId)
        {
            var val = csv_table.instance().get_info<d_language>(int.Parse(nameId));

            if (val == null)
            {
                Debug.LogError("is not find text in Language .....");
                return null;
            }

            return val.en_desc.Replace("\\n", "\n");
        }

        private void WearSkinMessageHandle(object sender, object args)
        {
            // Items not yet initialised ignore the message.
            if (skinData == null)
            {
                return;
            }

            // The matching item turns worn and every other initialised item turns unworn, so one
            // broadcast moves the worn mark across the list.
            if ((int) args == skinData.id)
            {
                WearStatus.Value = true;
            }
            else
            {
                WearStatus.Value = false;
            }
        }

        private void BuySkinMessageHandel(object sender, object args)
        {
            if (skinData == null)
            {
                return;
            }

            // Only the matching item marks its SkinData owned in place. Any list holding the same
            // object therefore sees IsHave 1 before BuyCallBack runs.
            if ((int) args == skinData.id)
            {
                skinData.IsHave = 1;
                IsHave.Value = true;
                BuyCallBack?.Invoke(skinData);
            }
        }
    }
}
