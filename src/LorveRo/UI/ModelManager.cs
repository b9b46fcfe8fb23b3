/*
 * Declares ModelManager as a Singleton<ModelManager> with only an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorveRo.UI
{
    /// <summary>
    /// 模型管理器
    /// </summary>
    public class ModelManager : Singleton<ModelManager>
    {
        public ModelManager()
        {

        }
    }
}
