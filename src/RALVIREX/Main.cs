/*
 * Controls the main menu scene. It loads the Map prefab, listens for camera-animation and
 * scene-switch messages, and picks the starting view. A nonzero Score means the hero is placed at
 * once with a fixed camera pose. Otherwise the main interface opens with idle NPCs. ShotFlag is
 * true only while the menu view is active, and only then does PlayBgMusic start the menu music.
 * Switching scenes swaps the map prefab and retints the lights.
 */
using UnityEngine;
using Config;

using LorveRo;
using LorveRo.UI;
using LorveRo.Utils;
using LorveRo.Message;
using LorveRo.Audio.Protocol;
namespace Ralvirex{
    public class Main : MonoBehaviour {
        public Camera MainCamera { private set; get; }


        public GameObject MapObj { private set; get; }
        public GameObject MapObj1 {private set;get;}

        [SerializeField]
        GameObject light1;   //灯光1
        [SerializeField]
        GameObject light2;   //灯光2
        private bool ShotFlag=true;  //切换场景标记（） 

        /// <summary>
        /// Color takes 0–1 channels, so byte values are divided by 255.
        /// </summary>
        Color sceneMainLightColor=new Color(255/255.0f, 155/255.0f, 150/255.0f);
        Color scene2LightColor=new Color(172/255.0f, 178/255.0f, 244/255.0f);

        private void Awake() {
           
            if (MainCamera == null) MainCamera = Camera.main;

            if(MapObj==null){
                var res=Resources.Load(PathConst.ScenePrefab+"Map");
                MapObj=Instantiate(res) as GameObject;
            }

            // Both subscriptions are removed in OnDestroy with the same handlers.
            MessageCenter<System.Object>.Instance.SubScription(MessageType.MainInterfaceAni.ToString(),PlayMainInterfaceAniMessageHandel);
            MessageCenter<System.Object>.Instance.SubScription("changeSence",changeSence);
        }

        private void Start() {

          // A nonzero score skips the menu. InitHero is sent with true, which makes the hero stand
          // and start the game directly without a countdown.
          if (GameModel.Instance.Score != 0) {
                MessageCenter<System.Object>.Instance.Publisher("StickSet",null,2);
                MainCamera.transform.position = new Vector3(0,7.47f,6.98f);
                MainCamera.transform.eulerAngles = new Vector3(33.619f,180f,0);
                MessageCenter<System.Object>.Instance.Publisher(MessageType.InitHero.ToString(),null,true);   

              InitNpc();

              // With ShotFlag false, PlayBgMusic below plays nothing, leaving the game music from
              // InitHero.
              ShotFlag=false;
          } else {
                Singleton<UIManager>.Instance.ShowUI(UIModule.MainInterface);
              //NPC动画
              OnInitNpc();
              ShotFlag=true;
          }

          PlayBgMusic();
        }


        private void OnDestroy() {
            MessageCenter<System.Object>.Instance.UnSubScription(MessageType.MainInterfaceAni.ToString(),PlayMainInterfaceAniMessageHandel);
            MessageCenter<System.Object>.Instance.UnSubScription("changeSence",changeSence);
        }

        private void changeSence(System.Object sender,System.Object args){
            // args must be the string "0" or "1". Each switch runs only if the other map is
            // present, and a destroyed object compares equal to null in Unity, so repeating the
            // same switch does nothing. The new map is built before the old one is destroyed.
            if((string)args == "0" && MapObj1!=null){
                GameModel.Instance.MainScene=ScenesType.SceneMain;

                var res=Resources.Load(PathConst.ScenePrefab+"Map");
                MapObj=Instantiate(res) as GameObject;
                OnInitNpc();
                Destroy(MapObj1);
            }else if((string)args == "1" && MapObj!=null){
                GameModel.Instance.MainScene=ScenesType.Scenes_2;

                var res=Resources.Load(PathConst.ScenePrefab+"Scene2Map");
                MapObj1=Instantiate(res) as GameObject;
                OnInitNpc();
                Destroy(MapObj);
            }

            // The lights are reapplied even when neither branch ran.
            SetSceneLight();
        }

        private void SetSceneLight(){
            if (GameModel.Instance.MainScene == ScenesType.SceneMain) {
                light1.GetComponent<Light>().color = sceneMainLightColor;
                // The second light is on only in Scenes_2.
                light2.SetActive(false);
            } else if (GameModel.Instance.MainScene == ScenesType.Scenes_2) {
                light1.GetComponent<Light>().color = scene2LightColor;
                light2.SetActive(true);
            }
        }

        /// <summary>
        /// args is an int. 0 plays the enter animation, introduces the hero with a countdown and
        /// silences menu music. Any other value plays the exit animation, idles the NPCs and
        /// restores menu music.
        /// </summary>
        private void PlayMainInterfaceAniMessageHandel(System.Object sender,System.Object args){
            Animation ani = MainCamera.transform.GetComponent<Animation>();
            if (ani == null) {
                return;
            }
            int type = (int)args;
            if (type == 0) {
                ani.Play("CameraEnter");
                                MessageCenter<System.Object>.Instance.Publisher(MessageType.InitHero.ToString(),null,false);   
                                Singleton<LorveRo.Audio.AudioManager>.Instance.PlayNormalAudio(NormalAudioKey.NormalAudioKey4010);
                                ShotFlag=false;

                InitNpc();
            } else {
                ani.Play("CameraExit");

              OnInitNpc();
              ShotFlag=true;
            }
            PlayBgMusic();
        }


        /// <summary>
        /// The menu track plays only while the menu view is active.
        /// </summary>
        private void PlayBgMusic() {
            if (ShotFlag == true) {
                Singleton<LorveRo.Audio.AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey1001,true);
            }
        }


        private void InitNpc(){
            MessageCenter<System.Object>.Instance.Publisher(MessageType.PlayNPCAni_Shark.ToString(),null,NPCAnimationType.stand);
        }

        /// <summary>
        /// Puts the DJ in stand and stops the lamp and shark. InitNpc, by contrast, only sets the
        /// shark to stand.
        /// </summary>
        private void OnInitNpc(){
          MessageCenter<System.Object>.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(),null,NPCAnimationType.stand);

          MessageCenter<System.Object>.Instance.Publisher(MessageType.PlayNPCAni_Lamp.ToString(),null,NPCAnimationType.stop);

          MessageCenter<System.Object>.Instance.Publisher(MessageType.PlayNPCAni_Shark.ToString(),null,NPCAnimationType.stop);
        }


    }

}
