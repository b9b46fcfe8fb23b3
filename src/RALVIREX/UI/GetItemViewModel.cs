/*
 * Presents one way to obtain an item, loaded from a d_get config row: its icon, its localized
 * description, its price, and whether the free ad-reward path is offered. Init loads the row and
 * fills the bindings, and a "Language" message refills the text. Update polls ad readiness every
 * frame to enable the get button for rows priced at 0 or less. Get plays a rewarded ad, and its
 * callback credits the parent view model's item with txt_num units.
 */
using System;
using UnityEngine;
using Config;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class GetItemViewModel : ViewModelBase
    {
        private d_get csv;
        public readonly PropertyBindModel<Sprite> Icon = new PropertyBindModel<Sprite>();
        public readonly PropertyBindModel<String> Des = new PropertyBindModel<string>();
        public readonly PropertyBindModel<string> Price = new PropertyBindModel<string>();
        public readonly PropertyBindModel<bool> Ad = new PropertyBindModel<bool>();
        public readonly PropertyBindModel<bool> BtnGetEnable = new PropertyBindModel<bool>();
        public GetItemViewModel()
        {

        }

        public override void Awake()
        {
            MessageCenter<UIText>.Instance.SubScription("Language", MessageHandle);
        }

        public override void OnDestroy()
        {
            MessageCenter<UIText>.Instance.UnSubScription("Language", MessageHandle);
        }

        /// <summary>
        /// The button state changes only for rows with price &lt;= 0 and follows RewardIsReady on
        /// every frame; the button of a priced row is never touched here.
        /// </summary>
        public override void Update()
        {
            if (csv != null)
            {
                if (csv.price <= 0)
                {
                    if (Singleton<AdShow>.Instance.RewardIsReady()==false)
                    {
                        BtnGetEnable.Value = false;
                    }
                    else
                    {
                        BtnGetEnable.Value = true;
                    }
                }
            }
        }

        public void Init(int id)
        {
            // If the id has no row, csv stays null and the bindings keep their earlier values.
            csv = csv_table.instance().get_info<d_get>(id);
            if (csv == null) return;
            // The sprite path is the image folder prefix joined to the row's icon name;
            // Resources.Load returns null when no asset matches.
            Icon.Value = Resources.Load<Sprite>(string.Format("{0}{1}", PathConst.ImgPath, csv.icon));
            InitDes();
            InitPrice();
        }
        private void InitDes()
        {
            if (csv == null) return;
            string txt = Util.GetTextById(csv.txt);
            // The localized text is a format string whose {0} receives txt_num, e.g. text "x{0}"
            // with txt_num 5 becomes "x5".
            Des.Value = string.Format(txt, csv.txt_num);
        }

        private void InitPrice()
        {
            if (csv == null) return;
            // Only a price of exactly 0 shows the free label and sets Ad; negative prices take the
            // else branch, although Update and Get treat any price <= 0 as free. For other prices,
            // Price.Value is left unchanged.
            if (csv.price == 0)
            {
                Price.Value = Util.GetTextById(1040);
                Ad.Value = true;
            }
            else
            {
                Ad.Value = false;
            }
        }
        /// <summary>
        /// 消息处理函数  通过更新语言来更新界面
        /// </summary>
        private void MessageHandle(object sender, object args)
        {
            InitDes();
            InitPrice();
        }
        public void Get()
        {
            // Requires Init to have set csv. Nothing happens for priced rows or when no rewarded
            // ad is ready.
            if (csv.price <= 0)
            {
                if (Singleton<AdShow>.Instance.RewardIsReady())
                {
                    Singleton<TDEvent>.Instance.AddEvent("点击免费爱心按钮进入奖励广告（商店-爱心）");
                    Singleton<AdShow>.Instance.SetRewardCallBack(RewardCallBack);
                    Singleton<AdShow>.Instance.RewardPlay();
                }
            }
        }

        /// <summary>
        /// A count of 1 means the ad was rewarded. The item id comes from the parent's item row:
        /// the ShopViewModel's heart panel or the GetViewModel's dialog.
        /// </summary>
        private void RewardCallBack(int count)
        {
            // Any count other than 1 grants nothing.
            if (count == 1)
            {          
                // The parent must be a GetViewModel or a ShopViewModel; any other parent makes the
                // cast throw.
                GetViewModel getVM = ParentViewModel as GetViewModel;
                d_item item = getVM != null ? getVM.csv : ((ShopViewModel)ParentViewModel).csv;
                Singleton<ItemHandel>.Instance.Add(item.id, csv.txt_num);
            }
        }

        private void BuyCallBack()
        {
        }
    }
}
