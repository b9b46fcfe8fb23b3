/*
 * Turns the bound FillAmount integer into a segmented bar built from this object's children. Each
 * change runs FillAmountOnChanged, which either hides every segment or switches on the first
 * FillAmount children in order.
 */
using UnityEngine;
using LorveRo.UI;

namespace Ralvirex
{
    public class ProcessView : ViewBase<ProcessViewModel>
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            bind.Add<int>("FillAmount", FillAmountOnChanged);

            Model = new ProcessViewModel();
        }

        void FillAmountOnChanged(int oldValue, int newValue)
        {
            // Zero or less hides all segments. A positive value only switches segments on, so
            // children past newValue keep their state. newValue must not exceed childCount, since
            // GetChild throws past the end.
            if (newValue <= 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform tr = transform.GetChild(i);
                    if (tr != null)
                    {
                        tr.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < newValue; i++)
                {
                    Transform tr = transform.GetChild(i);
                    if (tr != null)
                    {
                        if (!tr.gameObject.activeSelf)
                        {
                            tr.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
