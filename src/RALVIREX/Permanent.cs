/*
 * Bootstraps the global services on the object that holds this script. Awake attaches Payment,
 * loads the CSV config tables, sets frame rate and input options, initialises ads and audio, and
 * picks the language. It then builds the root canvas, registers UI configs and creates every
 * configured UI. Start keeps the object across scene loads, requests ads and initialises Payment.
 * Update drives the audio manager each frame, and OnDestroy unloads the UI managers.
 */
using System;
using UnityEngine;
using LorveRo;
using LorveRo.Audio;
using LorveRo.UI;
using Ralvirex.UI;

namespace Ralvirex
{
    /// <summary>
    /// 全局唯一存在，包括一些配置信息例如UI配置信息初始化
    /// </summary>
    public class Permanent :MonoBehaviour
    {
        private void Awake()
        {
            gameObject.AddComponent<Payment>();

            Application.runInBackground = true;
            Config.csv_table.instance().init();
            Application.targetFrameRate = 30;
            Application.runInBackground = true;

            Singleton<AdShow>.Instance.Init();
            Singleton<AudioManager>.Instance.Attach(gameObject);
            Input.multiTouchEnabled = false;

            // Runs before Initialization, so the language is already set when the UIs are created.
            InitLanguage();


            Initialization();
        }

        private void Start()
        {
            DontDestroyOnLoad(gameObject);
            Singleton<AdShow>.Instance.RewardRequest();
            Singleton<AdShow>.Instance.InsterstitialRequest();
            Payment.Init();

        }

        private void OnDestroy()
        {
            Singleton<UIConfigManager>.Instance.UnLoad();
            Singleton<UIManager>.Instance.UnLoad();
        }

        private void Update()
        {
            Singleton<AudioManager>.Instance.Update();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Initialization()
        {
            // The 1242x2208 arguments are the canvas size that all UI layers are laid out against.
            Canvas root = CanvasRoot.CreateRootCanvas(1242, 2208);
            Singleton<UIManager>.Instance.InitCanvasLayers(root, typeof(UILayer));
            // If the asset is not found, asset is null and reading UiConfigs throws, which stops
            // InitView from running.
            UIConfigAssest asset = Resources.Load<UIConfigAssest>("Configs/UIConfigAsset");//这个路径下只打包了一个UIConfigAsset文件(资源)
            // The configs must be registered before InitView, which looks each one up by name.
            Singleton<UIConfigManager>.Instance.AddUIConfigs(asset.UiConfigs);
            InitView();
        }

        /// <summary>
        /// 判断系统语言
        /// </summary>
        private void InitLanguage()
        {
            // The flag makes detection run once only; later launches keep the language the player
            // has.
            if (PlayerInfo.Instance.initLanguage == 1)
            {
                return;
            }
            // Languages not listed here leave CurLanguage unchanged, but the flag below is still
            // set, so detection is not tried again.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    PlayerInfo.Instance.CurLanguage = (int)LanguageType.EN;
                    break;
                case SystemLanguage.Chinese:
                    PlayerInfo.Instance.CurLanguage = (int)LanguageType.CN;
                    break;
                case SystemLanguage.ChineseSimplified:
                    PlayerInfo.Instance.CurLanguage = (int)LanguageType.CN;
                    break;
                case SystemLanguage.ChineseTraditional:
                    PlayerInfo.Instance.CurLanguage = (int)LanguageType.CT;
                    break;
                case SystemLanguage.Japanese:
                    PlayerInfo.Instance.CurLanguage = (int)LanguageType.HN;
                    break;
            }
            PlayerInfo.Instance.initLanguage = 1;
        }

        private void InitView()
        {
            // Each UIModule enum value is matched to a config by its name; values without a config
            // are skipped.
            Array uievalues = System.Enum.GetValues(typeof(UIModule));
            foreach (var uiId in uievalues)
            {
                UIConfig conf = Singleton<UIConfigManager>.Instance.GetUIConfig(uiId.ToString());
                if (conf != null)
                {
                    Singleton<UIManager>.Instance.CreateUI(conf);
                }
            }
        }
    }
}
