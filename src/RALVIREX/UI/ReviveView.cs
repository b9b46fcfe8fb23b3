/*
 * Renders the revive panel from ReviveViewModel's bound values and sends button clicks back to it.
 * Five bindings drive the view: the heart count and remaining time as text, the timer image's
 * fill, whether the revive or the ad button shows, and whether the ad button is usable. Clicks
 * arrive as strings through BtnHandelMessage, which maps each one to a model method.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;
using LorveRo;
using LorveRo.Message;

namespace Ralvirex.UI
{
    public class ReviveView : ViewBase<ReviveViewModel>
    {
        [SerializeField]
        Text HaveLoveTxt;

        [SerializeField]
        Text RemainingTimeText;

        [SerializeField]
        Image TimeProgressImg;

        [SerializeField]
        GameObject BtnReviveObj;

        [SerializeField]
        GameObject BtnAdObj;

        [SerializeField]
        GameObject ImgIconObj;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            bind.Add<int>("HaveLove", HaveLoveOnChanged);
            bind.Add<int>("RemainingTime", ReMainingTimeOnChanged);
            bind.Add<float>("TimeFillAmount", TimeFillAmountOnChanged);
            bind.Add<bool>("Enough", LoveEnoughOnChanged);
            bind.Add<bool>("AdBtn", AdBtnOnChanged);
            Model = new ReviveViewModel();
        }

        private void HaveLoveOnChanged(int oldValue, int newValue)
        {
            if (HaveLoveTxt != null)
            {
                HaveLoveTxt.text = newValue.ToString();
            }
        }

        private void ReMainingTimeOnChanged(int oldValue, int newValue)
        {
            if (RemainingTimeText != null)
            {
                RemainingTimeText.text = newValue.ToString();
            }
        }

        private void TimeFillAmountOnChanged(float oldValue, float newValue)
        {
            if (TimeProgressImg != null)
            {
                // Unity clamps Image.fillAmount to the 0..1 range.
                TimeProgressImg.fillAmount = newValue;
            }
        }

        /// <summary>
        /// With both objects assigned, one of the two buttons is visible at a time: revive when
        /// Enough is true, and the ad button otherwise.
        /// </summary>
        private void LoveEnoughOnChanged(bool oldValue, bool newValue)
        {
            if (BtnReviveObj != null)
            {
                BtnReviveObj.SetActive(newValue);
            }

            if (BtnAdObj != null)
            {
                BtnAdObj.SetActive(!newValue);
            }
        }

        /// <summary>
        /// Disabling the ad button also swaps its icon to the material at Materials/Gray, and
        /// enabling it loads Sprites/Default. ImgIconObj and a Button on BtnAdObj must be present,
        /// because both are used without a null check.
        /// </summary>
        private void AdBtnOnChanged(bool oldValue, bool newVlaue)
        {
            if (BtnAdObj == null)
            {
                return;
            }

            Button btn = BtnAdObj.GetComponent<Button>();
            btn.interactable = newVlaue;
            if (newVlaue)
            {
                ImgIconObj.GetComponent<Image>().material = (Material) Resources.Load("Sprites/Default");
            }
            else
            {
                ImgIconObj.GetComponent<Image>().material = (Material) Resources.Load("Materials/Gray");
            }
        }

        /// <summary>
        /// 统一处理按钮的点击事件
        /// </summary>
        /// <param name="msg"></param>
        public void BtnHandelMessage(string msg)
        {
            // Strings other than the five listed are ignored.
            switch (msg)
            {
                case "Revive":
                    Model.Revive();
                    break;
                case "AdAdd":
                    Model.AdAdd();
                    break;
                case "Close":
                    Model.Close();
                    break;
                case "Shop":
                    Model.Shop();
                    break;
                case "Settle":
                    Model.Settle();
                    break;
            }
        }
    }
}
