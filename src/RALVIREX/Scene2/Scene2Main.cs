/*
 * Drives the camera, the map prefab, the lights and the background music of the menu and running
 * scene in response to MessageCenter messages. Awake loads "Scene2Map" as the starting map and
 * subscribes two handlers, and OnDestroy removes them. changeSence swaps between the "Map" and
 * "Scene2Map" prefabs and recolours the lights. The main-interface message plays the camera enter
 * or exit animation. ShotFlag records whether the player sits at the main interface, and
 * PlayBgMusic starts music only while it is set.
 */
using LorveRo;
using UnityEngine;
using LorveRo.UI;
using LorveRo.Message;
using LorveRo.Audio;
using LorveRo.Audio.Protocol;

namespace Ralvirex.Scene2
{
    public class Scene2Main : MonoBehaviour
    {
        /// <summary>
        /// light1 is recoloured for each scene, and light2 is active only in Scenes_2.
        /// </summary>
        [SerializeField]//灯
        GameObject light1;

        [SerializeField]
        GameObject light2;

        public Camera MainCamera { get; private set; }

        public GameObject MapObj { get; private set; }
        public GameObject MapObj1 { get; private set; }

        /// <summary>
        /// True while the start screen is shown and false once running begins.
        /// </summary>
        bool ShotFlag = true;

        void Awake()
        {
            if (null == MainCamera)
            {
                MainCamera = Camera.main;
            }
            //创建第二场景
            if (null == MapObj1)
            {
                // The resource path is PathConst.ScenePrefab followed directly by the prefab name.
                var prefab = Resources.Load(string.Format("{0}{1}", PathConst.ScenePrefab, "Scene2Map"));
                MapObj1 = (GameObject)GameObject.Instantiate(prefab);
            }
            //点击主界面开始按钮
            MessageCenter<object>.Instance.SubScription(MessageType.MainInterfaceAni.ToString(), new MessageHandle(PlayMainInterfaceAniMessageHandel));
            //舞蹈场景切换
            MessageCenter<object>.Instance.SubScription("changeSence", new MessageHandle(changeSence));
        }

        /// <summary>
        /// These are 0–255 RGB values divided by 255 to give Unity's 0–1 colour components.
        /// </summary>
        private UnityEngine.Color sceneMainLightColor = new Color(255f / 255f, 155f / 255f, 150f / 255f);
        private UnityEngine.Color scene2LightColor = new Color(172f / 255f, 178f / 255f, 244f / 255f);
        // Use this for initialization
        void Start()
        {
            //有进度的话 直接就进入游戏模式
            if (GameModel.Instance.Score == 0)//第一次进入，去开始界面
            {
                Singleton<UIManager>.Instance.ShowUI(UIModule.MainInterface);
                OnInitNpc();
                ShotFlag = true;
            }
            else//直接死掉之后重来，直接进入跑步
            {
                // After a death the camera is placed straight at the running position, which skips
                // the CameraEnter animation. InitHero is sent with true here and with false from
                // the start button.
                MessageCenter<object>.Instance.Publisher("StickSet", null, 2);
                this.MainCamera.transform.position = new Vector3(0f, 7.47f, 6.98f);
                this.MainCamera.transform.eulerAngles = new Vector3(33.619f, 180f, 0);
                MessageCenter<object>.Instance.Publisher(MessageType.InitHero.ToString(), null, true);
                ShotFlag = false;
            }
            PlayBgMusic();
        }
        //消息反订阅
        void OnDestroy()
        {
            // The new delegate has the same method and instance as the subscribed one, so it
            // compares equal under .NET delegate equality.
            MessageCenter<object>.Instance.UnSubScription(MessageType.MainInterfaceAni.ToString(), new MessageHandle(PlayMainInterfaceAniMessageHandel));
            MessageCenter<object>.Instance.UnSubScription("changeSence", new MessageHandle(changeSence));
        }

        void changeSence(object sender, object args)
        {
            // args must be a string. "0" switches to the main map only while Scene2Map exists, and
            // "1" does the reverse. Any other value only reapplies the lights.
            if (((string)args) == "0" && MapObj1 != null)
            {
                GameModel.Instance.MainScene = ScenesType.SceneMain;
                var prefab = Resources.Load(string.Format("{0}{1}", PathConst.ScenePrefab, "Map"));
                MapObj = (GameObject)GameObject.Instantiate(prefab);

                //给npc各种动画
                OnInitNpc();
                // Destroy runs after the new map is created. Unity's overloaded null check then
                // reports the old map as null, so a repeated "0" is ignored until "1" recreates
                // it.
                GameObject.Destroy(MapObj1);
            }
            else if (((string)args) == "1" && MapObj != null)
            {
                GameModel.Instance.MainScene = ScenesType.Scenes_2;
                var prefab = Resources.Load(string.Format("{0}{1}", PathConst.ScenePrefab, "Scene2Map"));
                MapObj1 = (GameObject)GameObject.Instantiate(prefab);

                //给npc各种动画
                OnInitNpc();
                GameObject.Destroy(MapObj);
            }
            SetSceneLight();
        }

        void SetSceneLight()
        {
            if (GameModel.Instance.MainScene == ScenesType.SceneMain)
            {
                light1.GetComponent<Light>().color = sceneMainLightColor;
                light2.SetActive(false);
            }
            else if (GameModel.Instance.MainScene == ScenesType.Scenes_2)
            {
                light1.GetComponent<Light>().color = scene2LightColor;
                light2.SetActive(true);
            }
        }

        private void PlayMainInterfaceAniMessageHandel(object sender, object args)
        {
            // Without an Animation component on the camera the message is ignored, and neither
            // ShotFlag nor the music changes.
            Animation ani = this.MainCamera.transform.GetComponent<Animation>();
            if (ani == null)
            {
                return;
            }
            // args is an int: 0 means the start button was pressed, and any other value means a
            // return to the main interface.
            if ((int)args == 0)
            {
                ani.Play("CameraEnter");
                //开始舞蹈钢管
                MessageCenter<object>.Instance.Publisher(MessageType.InitHero.ToString(), null, false);
                Singleton<AudioManager>.Instance.PlayNormalAudio(NormalAudioKey.NormalAudioKey4010);
                ShotFlag = false;
            }
            else//回主界面记录状态
            {
                ani.Play("CameraExit");
                OnInitNpc();
                ShotFlag = true;
            }
            PlayBgMusic();
        }


        //播放音乐
        void PlayBgMusic()
        {
            // Music starts only at the main interface. When the game goes straight into running,
            // nothing is started here.
            if (ShotFlag)
            {
                //播放背景音乐
                Singleton<AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey1001, true);
            }
        }

        void OnInitNpc()
        {
            //npc随机开始动画
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(), null, NPCAnimationType.stand);
        }
    }
}
