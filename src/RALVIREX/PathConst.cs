/*
 * Collects Resources folder prefixes for building load paths. Each prefix ends with a slash so
 * that a file name can be appended directly, as ChapterView does with BgPath and a sprite name.
 */
namespace Ralvirex
{
    public static class PathConst
    {
        /// <summary>
        /// These are mutable statics, not readonly, so any assignment changes the prefix for every
        /// later load.
        /// </summary>
        public static string IconPath = "UIResources/Icon/";
        public static string ImgPath = "UIResources/Image/";
        public static string BgPath = "UIResources/Uibg/";
        public static string BtnPath = "UIResources/Button/";
        public static string PicturePath = "UIResources/Picture/";
        public static string Material = "Material/";
        public static string WallsPrefab = "Prefabs/Walls/";
        public static string CharactersPrefab = "Prefabs/Characters/";
        public static string GoldRobbersPrefab = "Prefabs/GoldRobbers/";
        public static string GoldBlamesPrefab = "Prefabs/GoldBlames/";
        public static string SpiderNet = "Prefabs/SpiderNet/";
        public static string NumbersPrefab = "Prefabs/Numbers/";
        public static string ActionPrefab = "Prefabs/Action/";
        public static string ScenePrefab = "Prefabs/Scene/";
        public static string Effect = "Prefabs/Effects/";
        public static string ActionTexture = "Texture/Action/";
        public static string ActionSkin = "Texture/Action_Sprite/";
        public static string CharactersTexture = "Texture/Characters/";
    }
}
