/*
 * Splits a count into nine decimal digit properties, one per place, for NumbersView to bind to.
 * Subclasses call Notifaction with the value to show.
 */
using UnityEngine;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class NumbersViewModel : ViewModelBase
    {
        public PropertyBindModel<int> Unit = new PropertyBindModel<int>();
        public PropertyBindModel<int> Ten = new PropertyBindModel<int>();
        public PropertyBindModel<int> Hundreds = new PropertyBindModel<int>();
        public PropertyBindModel<int> Kilobit = new PropertyBindModel<int>();
        public PropertyBindModel<int> Myriad = new PropertyBindModel<int>();
        public PropertyBindModel<int> TenMyriad = new PropertyBindModel<int>();
        public PropertyBindModel<int> Million = new PropertyBindModel<int>();
        public PropertyBindModel<int> Billion = new PropertyBindModel<int>();
        public PropertyBindModel<int> Calculate = new PropertyBindModel<int>();

        public virtual void Notifaction(object sender,object args)
        {
            var count = (int) args;
            // Negative counts are shown as zero.
            if (count < 0)
            {
                count = 0;
            }
                
            // D9 zero-pads to at least nine digits, and index 8 is the ones place: 12345 becomes
            // 000012345, giving Unit 5, Ten 4, Hundreds 3, Kilobit 2, Myriad 1 and zeros above. A
            // ten-digit count yields ten characters, and only the first nine are read.
            var digits = count.ToString("D9");

            Unit.Value = int.Parse(digits[8].ToString());
            Ten.Value = int.Parse(digits[7].ToString());
            Hundreds.Value = int.Parse(digits[6].ToString());
            Kilobit.Value = int.Parse(digits[5].ToString());
            Myriad.Value = int.Parse(digits[4].ToString());
            TenMyriad.Value = int.Parse(digits[3].ToString());
            Million.Value = int.Parse(digits[2].ToString());
            Billion.Value = int.Parse(digits[1].ToString());
            Calculate.Value = int.Parse(digits[0].ToString());
        }
    }
}
