/*
 * Shows the top bar's love counter from TopViewModel and forwards a "Love" button message to
 * AddLove.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class TopView : ViewBase<TopViewModel>
    {
        [SerializeField]
        private Text _LoveText;
        protected override void OnInitialize()
        {
            // On screens taller than twice their width, e.g. 2340 by 1080 (ratio about 2.17), the
            // bar moves down 80 units. This check runs before the bindings are set up.
            if (Screen.height/(float)Screen.width>2)
            {
                transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -80, 0);
            }
            base.OnInitialize();
            bind.Add<int>("Love", LoveOnChanged);
            Model = new TopViewModel();
        }
        private void LoveOnChanged(int oldValue, int newValue)
        {
            if (_LoveText != null)
            {
                _LoveText.text = newValue.ToString();
            }
        }
        public void BtnHandleMessage(string msg)
        {
            switch (msg)
            {
                case "Love":
                    Model.AddLove();
                    break;
                default:
                    break;
            }
        }
    }


}
