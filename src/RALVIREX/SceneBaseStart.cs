/*
 * Base for scene start scripts. Awake subscribes StartGame, Addition and AddWaveAmount to empty
 * virtual handlers, and OnDestroy removes them. Subclasses override the handlers, and overrides of
 * Awake or OnDestroy must call the base method or the subscriptions are skipped or left behind.
 */
using UnityEngine;
using LorveRo.Message;
using Config;

namespace Ralvirex
{
	public class SceneBaseStart : MonoBehaviour {
        protected virtual void Awake()
        {
            MessageCenter<object>.Instance.SubScription("StartGame",StartGame);
            MessageCenter<object>.Instance.SubScription("Addition", Addition);
            MessageCenter<object>.Instance.SubScription("AddWaveAmount", AddWaveAmount);
        }

        protected virtual void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("StartGame", StartGame);
            MessageCenter<object>.Instance.UnSubScription("Addition", Addition);
            MessageCenter<object>.Instance.UnSubScription("AddWaveAmount", AddWaveAmount);
        }

        protected virtual void Start()
        {

        }

        protected virtual void StartGame(object sender, object args)
        {

        }

        protected virtual void Addition(object sender, object args)
        {

        }

        protected virtual void AddWaveAmount(object sender, object args)
        {

        }
    }

}
