/*
 * Rolls one digit slot. Setting Num after Awake starts a 180-degree spin driven by Update, and at
 * a frame shared by all instances the child digit object is swapped for one from NumbersPool.
 * ChangedFrame is static and computed once by the first instance to wake. Before Awake runs,
 * setting Num swaps the digit at once with no spin.
 */
using UnityEngine;
using LorveRo;

namespace Ralvirex.UI
{
    public class NumbersAni : MonoBehaviour
    {
        private Vector3 StartEulerAngles;
        private float RotateAngles;
        private int FrameCount;
        private bool IsInit;
        private static int ChangedFrame = 0;

        private readonly float MaxRotateAngles = 180;

        private bool MoveFlag;

        private float Speed = 1440f;

        private int num;

        public int Num
        {
            get { return num; }
            set
            {
                num = value;
                // Setting Num again during a spin restarts it from the rest angle.
                if (IsInit)
                {
                    RotateAngles = MaxRotateAngles;
                    transform.localEulerAngles = StartEulerAngles;
                    FrameCount = 0;
                    MoveFlag = true;
                }
                else
                {
                    OnChanged();
                }
            }
        }
        
        void Awake()
        {
            StartEulerAngles = transform.localEulerAngles;
            InitOnChangedFrames();
            IsInit = true;
        }

        private void Update()
        {
            if (MoveFlag)
            {
                // Each frame turns Speed * deltaTime degrees, which is 24 at 60 fps. RotateAngles
                // then runs 180, 156 … 12, −12, so the spin lasts eight frames before the angle is
                // reset to the rest pose.
                if (RotateAngles <= MaxRotateAngles && RotateAngles >= 0)
                {
                    float offset = Speed * Time.deltaTime;
                    RotateAngles -= offset;
                    FrameCount++;
                    transform.Rotate(0, -offset, 0, Space.Self);
                    if (FrameCount == ChangedFrame)
                    {
                        OnChanged();
                    }
                }
                else
                {
                    MoveFlag = false;
                    transform.localEulerAngles = StartEulerAngles;
                }
            }
        }

        void InitOnChangedFrames()
        {
            if (ChangedFrame == 0)
            {
                // The frame at half the roll at target frame rate; for example 90 × 60 / 1440
                // gives frame 3. At least frame 1, since the count is raised before it is compared:
                // a targetFrameRate of -1 or below 16 gives 0.
                ChangedFrame = Mathf.Max(1, (int) (MaxRotateAngles / 2 * Application.targetFrameRate / Speed));
            }
        }

        void OnChanged()
        {
            if (transform.childCount > 0)
            {
                // The previous digit is the first child, and it is destroyed before the new one is
                // attached. If the pool returns null, the slot is left empty.
                Destroy(transform.GetChild(0).gameObject);
            }

            var tr = NumbersPool.Instance.GetNumberEntity(num);

            if (tr == null)
            {
                return;
            }

            tr.SetParent(transform);
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.one;
            tr.localEulerAngles = Vector3.zero;

            tr.gameObject.SetActive(true);
        }
    }
}
