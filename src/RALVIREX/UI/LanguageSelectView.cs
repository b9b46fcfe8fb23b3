/*
 * Builds a list of language entries and keeps one of them highlighted. Whenever the model's
 * Members list is replaced, one item view is cloned per entry from the first child under
 * _ContentTrans. Each clone is wired to call the model's SelectHight and recorded in childMap by
 * language type. When "HightLight" changes, the previous entry's highlight is turned off and the
 * new entry's turned on through their models.
 */
using System.Collections.Generic;
using UnityEngine;
using LorveRo.UI;
using LorveRo;

namespace Ralvirex.UI
{
    public class LanguageSelectView : ViewBase<LanguageSelectViewModel>
    {
        [SerializeField]
        private Transform _ContentTrans;

        private Dictionary<LanguageType, LanguageSelectItemView> childMap = new Dictionary<LanguageType, LanguageSelectItemView>();

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<LanguageType>("HightLight", HightLightOnChanged);
            this.Model = new LanguageSelectViewModel();
        }

        protected override void OnModelChanged(LanguageSelectViewModel oldValue, LanguageSelectViewModel newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            if (oldValue != null)
            {
                // The handler moves from the old model's Members to the new one, so list updates
                // from a replaced model no longer build items.
                oldValue.Members.OnValueChanged -= OnMembersValueChanged;
               
            }
            if (newValue != null)
            {
                newValue.Members.OnValueChanged += OnMembersValueChanged;
            }
        }

        private void OnMembersValueChanged(List<LanguageSelect> oldValue, List<LanguageSelect> newValue)
        {
            if (newValue != null)
            {
                // Child 0 serves as the template; with no children nothing is built.
                var child0 = _ContentTrans.childCount > 0 ? _ContentTrans.GetChild(0) : null;
                if (child0 == null)
                {
                    return;
                }

                for (var i = 0; i < newValue.Count; i++)
                {
                    var go = Instantiate(child0.gameObject);
                    var view = go.GetComponent<LanguageSelectItemView>();
                    view.Model.ParentViewModel = Model;
                    view.Model.OnClick = Model.SelectHight;
                    view.Model.Init(newValue[i]);
                    // SetParent keeps world scale by default, so local scale is reset to one
                    // afterwards.
                    go.transform.SetParent(_ContentTrans);
                    go.transform.localScale = Vector3.one;
                    go.SetActive(true);
                    // Dictionary.Add throws ArgumentException if the type is already a key, so
                    // each language type can be added only once.
                    childMap.Add(newValue[i].type, view);
                }
            }
        }

        private void HightLightOnChanged(LanguageType oldValue, LanguageType newValue)
        {
            // Types with no item in childMap are skipped, so the first highlight works even when
            // the old value has no entry.
            if (childMap.ContainsKey(oldValue))
            {
                var item = childMap[oldValue];
                item.Model.IsHightLight.Value = false;
            }
            if (childMap.ContainsKey(newValue))
            {
                var item = childMap[newValue];
                item.Model.IsHightLight.Value = true;
            }
        }

        public void BtnOnclick()
        {
            this.Model.Back();
        }
    }
    
}
