/*
 * Sets a Text component's content from a text id through Util.GetTextById, and refreshes it
 * whenever a "Language" message is published. An id of 0 skips the initial fill until
 * ChangedTextId supplies one.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;
using Ralvirex.UI;
using LorveRo.Message;
namespace Ralvirex
{
    public class UIText : MonoBehaviour
    {
        public int nameid = 0;

        Text text;

        private void Start()
        {
            // Subscription happens in Start, so an object that has not started yet misses language
            // changes until it does.
            MessageCenter<UIText>.Instance.SubScription("Language", MessageHandle);
            if (nameid == 0)
            {
                return;
            }
            InitText();
        }

        private void OnDestroy()
        {
            MessageCenter<UIText>.Instance.UnSubScription("Language", MessageHandle);
        }

        private void InitText()
        {
            // The Text component is looked up lazily and cached; if none exists, the update is
            // skipped.
            if (text == null)
            {
                text = transform.GetComponent<Text>();
            }
            if (text != null)
            {
                text.text = GetTextById();
            }
        }

        private void MessageHandle(object sender, object args)
        {
            InitText();
        }

        private string GetTextById()
        {
            return Util.GetTextById(nameid);
        }

        public void ChangedTextId(int id)
        {
            // Setting the id also refreshes the text immediately, even if this object has not
            // started yet.
            nameid = id;
            InitText();
        }

        
    }
}
