/*
 * Declares an empty class whose parameterless constructor has no state and does nothing.
 */
using Config;
using UnityEngine.SceneManagement;
using LorveRo;
using LorveRo.Message;

namespace Ralvirex{
    public class Scene1WaveModel {


        public Scene1WaveModel() {



        }

    }
}
