/*
 * Generic rolling-number view that binds nine digit properties, from Unit up to Calculate, to
 * NumbersAni slots assigned in the inspector. Each binding key equals a field name of
 * NumbersViewModel. Every change handler funnels into ChangedValue, which hands the new digit to
 * that slot's NumbersAni. Subclasses such as GoldView supply the concrete model.
 */
using UnityEngine;
using LorveRo;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class NumbersView<T> : ViewBase<T> where T : ViewModelBase
    {
        /// <summary>
        /// There is one slot per decimal place, lowest first. A slot left unassigned is skipped, so
        /// a display may use fewer than nine places.
        /// </summary>
        public GameObject UnitObj;
        public GameObject TenObj;
        public GameObject HundredsObj;
        public GameObject KilobitObj;
        public GameObject MyriadObj;
        public GameObject TenMyriadObj;
        public GameObject MillionObj;
        public GameObject BillionObj;
        public GameObject CalculateObj;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            bind.Add<int>("Unit", UnitOnChanged);
            bind.Add<int>("Ten", TenOnChanged);
            bind.Add<int>("Hundreds", HundredsOnChanged);
            bind.Add<int>("Kilobit", KilobitOnChanged);
            bind.Add<int>("Myriad", MyriadOnChanged);
            bind.Add<int>("TenMyriad", TenMyriadOnChanged);
            bind.Add<int>("Million", MillionOnChanged);
            bind.Add<int>("Billion", BillionOnChanged);
            bind.Add<int>("Calculate", CalculateOnChanged);
        }


        void UnitOnChanged(int oldValue, int newValue)
        {
            ChangedValue(UnitObj, newValue);
        }

        void TenOnChanged(int oldValue, int newValue)
        {
            ChangedValue(TenObj, newValue);
        }

        void HundredsOnChanged(int oldValue, int newValue)
        {
            ChangedValue(HundredsObj, newValue);
        }

        void KilobitOnChanged(int oldValue, int newValue)
        {
            ChangedValue(KilobitObj, newValue);
        }

        void MyriadOnChanged(int oldValue, int newValue)
        {
            ChangedValue(MyriadObj, newValue);
        }

        void TenMyriadOnChanged(int oldValue, int newValue)
        {
            ChangedValue(TenMyriadObj, newValue);
        }

        void MillionOnChanged(int oldValue, int newValue)
        {
            ChangedValue(MillionObj, newValue);
        }

        void BillionOnChanged(int oldValue, int newValue)
        {
            ChangedValue(BillionObj, newValue);
        }

        void CalculateOnChanged(int oldValue, int newValue)
        {
            ChangedValue(CalculateObj, newValue);
        }

        /// <summary>
        /// Only the new digit is used. An assigned object needs a NumbersAni component, as the
        /// result of GetComponent is used directly.
        /// </summary>
        void ChangedValue(GameObject go, int value)
        {
            if (go == null)
            {
                return;
            }

            NumbersAni ani = go.GetComponent<NumbersAni>();
            
            ani.Num = value;
        }
    }
}
