/*
 * Spawns the player's character for the worn skin and swaps it when the skin changes. Awake reads
 * the worn skin id, looks up its d_skin row, and loads the model prefab under this transform. It
 * adds a controller type chosen by the active scene and applies the skin's body texture. A
 * "WearSkin" message carrying a skin id reloads the prefab only when the model name differs, then
 * applies the new texture.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LorveRo.Message;


namespace Ralvirex
{
    public class CharacterManager : MonoBehaviour
    {

        private GameObject entityObj;

        private string RoleName;

        private void Awake()
        {
            MessageCenter<object>.Instance.SubScription("WearSkin", WearSkin);
            RoleName = GetRoleName(PlayerInfo.Instance.GetWearSkinID());
            entityObj =  LoadRoleEntity(RoleName);
            // GetComponent with the base type finds whatever controller LoadRoleEntity added for
            // this scene.
            CharacterBaseController controller = entityObj.GetComponent<CharacterBaseController>();
            Texture texture = GetTexture(PlayerInfo.Instance.GetWearSkinID());
            if (controller != null) {
                controller.ChangeSkinTexture(texture);
            }           
        }

        void OnDestroy() {
            MessageCenter<object>.Instance.UnSubScription("WearSkin", WearSkin);          
        }

        private string GetRoleName(int skinid)
        {
            Config.d_skin skin = Config.csv_table.instance().get_info<Config.d_skin>(skinid);
            if (skin == null)
            {
                Debug.Log("Not find skin = " + skinid);
                return null;
            }
            return skin.model;
        }

        private Texture GetTexture(int skinid) {
            Config.d_skin skin = Config.csv_table.instance().get_info<Config.d_skin>(skinid);
            if (skin == null)
            {
                Debug.Log("Not find skin = " + skinid);
                return null;
            }
            // For example, model "hero_01" and tex_body "body_02" give PathConst.CharactersTexture
            // followed by "hero_01/body_02".
            string path = string.Format("{0}{1}/{2}",PathConst.CharactersTexture,skin.model, skin.tex_body);
            return Resources.Load<Texture>(path);
        }

        private GameObject LoadRoleEntity(string RoleName)
        {
            string path = string.Format("{0}{1}",PathConst.CharactersPrefab, RoleName);
            UnityEngine.Object obj = Resources.Load(path);
            if (obj == null)
            {
                Debug.Log("Not Find Role ....");
                return null;
            }
            GameObject go = GameObject.Instantiate(obj) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;           
            string ActiveScene = SceneManager.GetActiveScene().name;
            // Scenes not listed get no controller, so the texture step after loading finds nothing
            // to apply to.
            if (ActiveScene == ScenesType.SceneMain.ToString())
            {
                go.AddComponent<CharacterController>();
            }
            else if (ActiveScene == ScenesType.Scene1Point.ToString())
            {
                go.AddComponent<Point.PointCharacterController>();
            }
            else if (ActiveScene ==ScenesType.Scenes_2.ToString()) {
                go.AddComponent<CharacterController>();
            }
            else if (ActiveScene == nameof(ScenesType.Scene1Gold)) {
                // nameof gives the same member name as ToString does in the other branches.
                go.AddComponent<GoldAward.GoldCharacterController>();
            }
            return go;
        }

        private void WearSkin(object sender, object args) {
            // args must be a boxed int skin id.
            string roleName = GetRoleName((int)args);
            if (roleName == null)
            {
                return;
            }
            // The same model keeps its instance and only the texture changes; a different model
            // destroys the old object first.
            if ((!roleName.Equals(RoleName))&&entityObj!=null) {
               GameObject.Destroy(entityObj);
                entityObj = null;
            }
            if (entityObj==null)
            {
                entityObj = LoadRoleEntity(roleName);
                RoleName = roleName;
            }
            // Unlike Awake, this looks only for CharacterController, so only that component gets
            // the new texture here.
            CharacterController controller = entityObj.GetComponent<CharacterController>();
            Texture texture = GetTexture((int)args);
            if (controller != null) {
                controller.ChangeSkinTexture(texture);
            }
        }
    }
}
