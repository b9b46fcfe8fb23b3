/*
 * Runs the shop screen with skin, scene and heart sections, each in its own scroll view that is
 * shown, with a model call, when its toggle is selected. When the model publishes a new skin list,
 * one SkinItemView is cloned per skin from the first child of the skin content and named after the
 * skin id. Later index changes move that clone by name. Bound properties set up the featured
 * GetItemView, the heart count text and which toggle is on, and the "Back" and "Setting" messages
 * go to the model.
 */
using System.Collections.Generic;
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;

namespace Ralvirex.UI
{
    public class ShopView : ViewBase<ShopViewModel>
    {
        [SerializeField]
        private ScrollRect _SkinScrollRect;
        [SerializeField]
        private ScrollRect _SceneScrollRect;
        [SerializeField]
        private ScrollRect _HeartScrollRect;
        [SerializeField]
        private Toggle[] toggles;
        [SerializeField]
        private GetItemView view1;
      
        [SerializeField]
        private Text heartNumObj;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<int>("view1ID", View1OnChanged);
            this.bind.Add<string>("heartNum", HeartNumOnChanged);
            this.bind.Add<int>("toggles", HeartToggleOnChanged);
            Model = new ShopViewModel();
            // Turns the first toggle on at start. Setting isOn raises that toggle's onValueChanged
            // event when the value changes.
            if (toggles != null)
            {
                toggles[0].isOn = true;
            }
        }

        protected override void OnModelChanged(ShopViewModel oldValue, ShopViewModel newValue)
        {
            // Handlers move from the old model's member lists to the new model's, so only the
            // current model can build or reorder items.
            base.OnModelChanged(oldValue, newValue);
            if (oldValue != null)
            {
                oldValue.SkinMembers.OnValueChanged -= OnSkinMembersValueChanged;
                oldValue.SkinMembers.OnChangedIndex -= OnSkinMembersOnChangedIndex;
                oldValue.SceneMembers.OnValueChanged -= OnSceneMembersOnChanged;
                oldValue.HeartMembers.OnValueChanged -= OnHeartMembersOnChanged;
            }
            if (newValue != null)
            {
                newValue.SkinMembers.OnValueChanged += OnSkinMembersValueChanged;
                newValue.SkinMembers.OnChangedIndex += OnSkinMembersOnChangedIndex;
                newValue.SceneMembers.OnValueChanged += OnSceneMembersOnChanged;
                newValue.HeartMembers.OnValueChanged += OnHeartMembersOnChanged;
            }
        }

        private void OnSkinMembersValueChanged(List<SkinData> oldValue, List<SkinData> newValue)
        {
            if (_SkinScrollRect == null)
            {
                return;
            }
            var content = _SkinScrollRect.content.transform;
            if (content == null)
            {
                return;
            }
            
            var child0 = content.childCount > 0 ? content.GetChild(0) : null;
            if (child0 == null)
            {
                return;
            }

            for (var i = 0; i < newValue.Count; i++)
            {
                var go = Instantiate(child0.gameObject);
                // The clone is named after the skin id so that OnSkinMembersOnChangedIndex can
                // find it later with Transform.Find.
                go.name = newValue[i].id.ToString();
                var view = go.GetComponent<SkinItemView>();
                view.Model.ParentViewModel = Model;
                // Initialized with false as its second argument. BuyCallBack points at the shop
                // model's SkinMembersVauleOnChanged, so the item's callback calls into the shop
                // model.
                view.Model.Init(newValue[i],false);
                view.Model.BuyCallBack = Model.SkinMembersVauleOnChanged;
                // SetParent keeps world scale by default, so local scale is reset to one right
                // after.
                go.transform.SetParent(content);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
            }
        }

        private void OnSkinMembersOnChangedIndex(SkinData data, int index)
        {
            var content = _SkinScrollRect.content.transform;
            // Find searches only direct children by name and returns the first match, so two skins
            // sharing an id resolve to the same object.
            var view = content.Find(data.id.ToString());
            if (view != null)
            {
                // Child 0 is the template, so data index i maps to sibling i + 1; for example,
                // index 2 moves the item to sibling 3.
                view.SetSiblingIndex(index + 1);
            }
        }

        private void OnSceneMembersOnChanged(List<int> oldValue, List<int> newValue)
        {
           
        }

        private void OnHeartMembersOnChanged(List<int> oldValue, List<int> newValue)
        {

        }

        private void View1OnChanged(int oldValue, int newValue)
        {
            if(view1 != null)
            {
                // Wired the same way as the GetView children: parent model first, then Init with
                // the id, then activation.
                view1.Model.ParentViewModel = Model;
                view1.Model.Init(newValue);
                view1.gameObject.SetActive(true);
            }
          
        }

        private void HeartNumOnChanged(string oldValue, string newValue)
        {
            if (heartNumObj != null)
            {
                heartNumObj.text = newValue;
            }
        }

        private void HeartToggleOnChanged(int oldValue, int newValue)
        {
            if(toggles != null)
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    // Only the toggle at newValue is turned on and the rest are turned off. A
                    // value outside the array, such as -1, turns every toggle off.
                    if (i == newValue)
                    {
                        toggles[i].isOn = true;
                    }
                    else
                    {
                        toggles[i].isOn = false;
                    }
                }
            }
        }


        public void SkinOnValueChange(bool select)
        {
            if (_SkinScrollRect == null)
            {
                return;
            }
            // Selecting shows the skin scroll view and calls Model.Skin; deselecting only hides it
            // and makes no model call. The scene and heart handlers below follow the same pattern.
            if (select)
            {
                _SkinScrollRect.gameObject.SetActive(true);
                Model.Skin();
            }
            else
            {
                _SkinScrollRect.gameObject.SetActive(false);
            }
           
        }
        public void SceneOnValueChanged(bool select)
        {
            if (_SceneScrollRect == null)
            {
                return;
            }
            if (select)
            {
                _SceneScrollRect.gameObject.SetActive(true);
                Model.Scene();
            }
            else
            {
                _SceneScrollRect.gameObject.SetActive(false);
            }
        }
        public void HeartOnValueChanged(bool select)
        {
            if (_HeartScrollRect == null)
            {
                return;
            }
            if (select)
            {
                _HeartScrollRect.gameObject.SetActive(true);
                Model.Heart();
            }
            else {
                _HeartScrollRect.gameObject.SetActive(false);
            }
        }

        public void BtnHandelMessage(string msg)
        {
            // Messages other than "Back" and "Setting" match no case and are ignored.
            switch (msg)
            {
                case "Back":
                    Model.Back();
                    break;
                case "Setting":
                   Model.ShowSetting();
                    break;
            }
        }
    }
}
