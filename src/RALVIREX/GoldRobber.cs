/*
 * A wall that checks itself every frame instead of through Check. Once the character's current
 * action id equals this wall's id and the model's checkFlag is set, it reports success, applies
 * Addition and calls the base End. Its own End override is empty, so ending happens only through
 * its explicit base.End calls. StartMove waits the model's duration, then starts the Animator at
 * the model's speed.
 */
using UnityEngine;
using System.Collections;
using LorveRo.Message;


using LorveRo.Audio.Protocol;
namespace Ralvirex{
    public class GoldRobber : Wall {

        private void Update() {

          // currentId is a static value on CharacterBaseController that is shared by every wall,
          // so only the wall whose id matches reacts.
          if (model.id == CharacterBaseController.currentId && model.checkFlag) {
                if (CheckResultCallBack != null) {
                    CheckResultCallBack(true,model);
                }
                Addition();

                base.End();
          }
        }


        public override void Init(WallModel model) {
            base.Init(model);
        }

        protected override IEnumerator StartMove() {
            // The Animator stays in its existing state until the wall's scheduled duration has
            // passed.
            yield return new WaitForSeconds(model.duration);

            Animator ani = transform.GetComponent<Animator>();
            if (ani != null) {
                ani.speed = model.speed;
                ani.enabled = true;
            }

            SetActionEntity(model.id);
            yield return null;
        }


        protected override Transform SetActionEntity(int id) {
            return base.SetActionEntity(id);
        }
        
        protected override Transform GetEntity(int id) {
            return base.GetEntity(id);
            }

        protected override void Check() {
            base.Check();
            base.End();
        }

        /// <summary>
        /// Left empty so that End calls routed through this override do nothing.
        /// </summary>
        protected override void End() {
        }
    }

}
