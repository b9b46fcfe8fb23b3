/*
 * Connects the character's game events to music, ads, UI and NPC animation messages. When a loop
 * starts, it plays the chapter's track if GameType is 1, and a fixed background track otherwise.
 * It then broadcasts the game-start and stick messages. After death it waits one second, then
 * either plays an interstitial ad whose callback opens the revive screen, or opens that screen
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;
using Config;
using LorveRo.Audio.Protocol;

namespace Ralvirex{
    public class CharacterController : CharacterBaseController {
      
        protected override void StartLoop() {
            if(GameModel.Instance.GameType==1)
                Singleton<LorveRo.Audio.AudioManager>.Instance.PlaySortBgm(chapter[GameModel.Instance.GameChapter-1].music,false);
            else{
                Singleton<LorveRo.Audio.AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2002,true);
            }
            MessageCenter<object>.Instance.Publisher("StartGame",null,null);
            MessageCenter<object>.Instance.Publisher("DanceStickFlag",null,true);
        }


        protected override void StartReceive() {
            MessageCenter<object>.Instance.Publisher("Receive",null,true);
        }

        protected override void DieEnd() {
            // The coroutine is started by name, so the string has to match the method name
            // exactly.
            StartCoroutine("ShowRevive");
        }

        private IEnumerator ShowRevive(){
            yield return new WaitForSeconds(1.0f);
            // When PlayAd returns true, the revive screen is opened from the ad's close callback
            // instead of here, so it is never shown twice.
            if(PlayAd()==false){
                Singleton<UIManager>.Instance.ShowUI(UIModule.Revive);
            }         
        }

        private bool PlayAd(){
            // An ad is only considered when one is loaded and the player's RemoveAdFlag is not 1.
            if(Singleton<LorveRo.AdShow>.Instance.InterstitialIsReady() && Singleton<Ralvirex.PlayerInfo>.Instance.RemoveAdFlag!=1){
                // The integer Random.Range excludes its upper bound, so roll is 1, 2 or 3 and an
                // ad plays one time in three.
                int roll = Random.Range(1,4);
                if(roll==3){
                    Singleton<LorveRo.AdShow>.Instance.SetInsterstitialCallBack(
                        (int count)=>{
                            Singleton<UIManager>.Instance.ShowUI(UIModule.Revive);
                        }
                    );
                    Singleton<TDEvent>.Instance.AddEvent("弹出弹窗广告");
                    Singleton<LorveRo.AdShow>.Instance.InterstitialPlay();
                    return true;
                }
            }
            return false;
        }

        protected override void PlayNPCCheer() {
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(), null, NPCAnimationType.cheer);
            // The lamp is sent a stand animation instead of cheer, while the DJ and viewers cheer.
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_Lamp.ToString(), null, NPCAnimationType.stand);
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_Viewer.ToString(), null, NPCAnimationType.cheer);
        }


        protected override void PlayNPCRegret() {
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(), null, NPCAnimationType.regret);
            MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_Viewer.ToString(), null, NPCAnimationType.regret);
        }

        //播插屏广告
        private static LorveRo.InterstitialCallBack interstitialCallBack = null;
     
    }
}
