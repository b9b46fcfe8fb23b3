/*
 * Drives the main menu. The "Mode" property restyles the classic and speed mode images, and string
 * button messages from the UI are routed to the matching model actions.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;

namespace Ralvirex.UI
{
    public class MainInterfaceView : ViewBase<MainInterfaceViewModel>
    {
        [SerializeField]
        private Image classicImg;
        [SerializeField]
        private Image speedImg;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<GameMode>("Mode", ModeOnChanged);
            this.Model = new MainInterfaceViewModel();
        }

        private void ModeOnChanged(GameMode oldValue, GameMode newValue)
        {
            // Both images must be assigned; if either is missing, the mode change is ignored
            // entirely.
            if (classicImg == null || speedImg == null)
            {
                return;
            }
            string classicSprite;
            string speedSprite;
            // In Classic mode the classic image gets Btn_home_03 and the speed image gets
            // Btn_home_05, both upright. For any other mode the two sprite names swap and both
            // images turn 180 degrees about z.
            if (newValue == GameMode.Classic)
            {
                classicSprite = $"{PathConst.BtnPath}Btn_home_03";
                speedSprite = $"{PathConst.BtnPath}Btn_home_05";
                classicImg.transform.localEulerAngles = Vector3.zero;
                speedImg.transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                speedSprite = $"{PathConst.BtnPath}Btn_home_03";
                classicSprite = $"{PathConst.BtnPath}Btn_home_05";
                classicImg.transform.localEulerAngles = new Vector3(0f, 0f, 180);
                speedImg.transform.localEulerAngles = new Vector3(0f, 0f, 180);
            }
            // Resources.Load looks up PathConst.BtnPath plus the name under a Resources folder and
            // returns null when no sprite is found.
            classicImg.sprite = Resources.Load<Sprite>(classicSprite);
            classicImg.SetNativeSize();

            speedImg.sprite = Resources.Load<Sprite>(speedSprite);
            speedImg.SetNativeSize();

        }

        public void HandleBtnMessage(string msg)
        {
            // Unknown messages fall through to default and do nothing. "Achieve" is the one string
            // whose model method has a different name, AchieveShow.
            switch (msg)
            {
                case "StartGame":
                    Model.StartGame();
                    break;
                case "Setting":
                    Model.Setting();
                    break;
                case "Shop":
                    Model.Shop();
                    break;
                case "Classic":
                    Model.Classic();
                    break;
                case "Speed":
                    Model.Speed();
                    break;
                case "Ranking":
                    Model.Ranking();
                    break;
                case "Achieve":
                    Model.AchieveShow();
                    break;
                case "Adventure":
                    Model.Adventure();
                    break;
                case "Endless":
                    Model.Endless();
                    break;
                default:
                    break;
            }
        }

        

    }
}
