/*
 * Exposes the current main scene as a bindable index and forwards scene-change requests as a
 * message. On enable, the scene name from GameModel is compared with two ScenesType names to set 0
 * or 1.
 */
using Ralvirex;
using LorveRo;
using LorveRo.Message;

namespace LorveRo.UI
{
    public class SceneItemViewModel : ViewModelBase
    {
        public readonly PropertyBindModel<int> sceneId =new PropertyBindModel<int>();

        public SceneItemViewModel()
        {

        }

        public override void OnEnable()
        {
         string sceneKey=GameModel.Instance.MainScene.ToString();  

             // Any other scene leaves sceneId at its previous value.
             if(sceneKey==ScenesType.SceneMain.ToString())
             {
                 sceneId.Value=0;
             }
             else if(sceneKey==ScenesType.Scenes_2.ToString())
             {
                sceneId.Value=1;
             }
        }

        public void SetScene(string scene)
        {
            // The scene string travels as the payload with a null sender.
            MessageCenter<object>.Instance.Publisher("changeSence",null,scene);
        }

    }
}
