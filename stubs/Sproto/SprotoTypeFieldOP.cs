// Missing part of the sproto C# runtime (src/Sproto holds the rest): which fields of a record are set.
namespace Sproto
{
    public class SprotoTypeFieldOP
    {
        private bool[] has_bits;

        public SprotoTypeFieldOP(int max_field_count)
        {
            has_bits = new bool[max_field_count];
        }

        public bool has_field(int idx)
        {
            return has_bits[idx];
        }

        public void set_field(int idx, bool v)
        {
            has_bits[idx] = v;
        }

        public void clear_field()
        {
            System.Array.Clear(has_bits, 0, has_bits.Length);
        }
    }
}
