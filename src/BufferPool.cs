/// <summary>
/// Keeps released byte arrays in an array sorted by length, so that Alloc can hand back a pooled
/// buffer of exactly the requested size instead of allocating a new one. Release grows storage
/// through Resize and then inserts at a binary-searched position. Finder binary-searches for an
/// exact length, removes the match by shifting later entries left and returns it. Several buffers
/// may share a length.
/// </summary>
public class BufferPool 
{
    public BufferPool() {
        Pool = new object[64];
    }

    private object[] Pool;
    private int Count;
    /// <summary>
    /// Returns null when no pooled buffer has exactly this length, including when the pool is empty
    /// (l starts at -1). With lengths [16, 32, 64] and size 32, the search hits i = 1, 64 moves to
    /// index 1 and Count drops to 2.
    /// </summary>
    private byte[] Finder(int size) {
        int h = 0;
        int l = Count - 1;
        int i = 0;
        byte[] b = null;
        while (h <= l) {
            i = (h + l) / 2;
            if (size == ((byte[])Pool[i]).Length) {
                b = (byte[])Pool[i];
                break;
            }
            if (size > ((byte[])Pool[i]).Length) {
                h = i + 1;
            }
            else {
                l = i - 1;
            }
        }

        if (b != null) 
        {
            for (int n = i; n < Count - 1; n++)
            {
                Pool[n] = Pool[n + 1];
            }
            Pool[Count - 1] = null;
            Count--;
        }
        return b;
    }

    public byte[] Alloc(int size) {
        byte[] b = Finder(size);
        // A pooled buffer comes back with whatever contents it held when released.
        return b == null ? new byte[size] : b;
    }

    public void Release(byte[] buffer) {
        if (buffer != null) {
            int h = 0;
            int l = Count - 1;
            int r = 0;
            // Resize runs before the search so that there is room for the shift below.
            Resize();

            while (h <= l) {
                r = (h + l) / 2;
                if (buffer.Length == ((byte[])Pool[r]).Length) {
                    // An equal length makes the new buffer go in before that match. Otherwise h
                    // ends at the first larger length: with [16, 64], releasing 32 gives h = 1.
                    h = r;
                    break;
                }
                if (buffer.Length > ((byte[])Pool[r]).Length) {
                    h = r + 1;
                }
                else {
                    l = r - 1;
                }
            }

            // The loop shifts from the top down so that no entry is overwritten before it moves.
            for (int n = Count - 1; n >= h; n--) {
                Pool[n + 1] = Pool[n];
            }
            Pool[h] = buffer;
            Count++;
        }
    }

    public void Resize() {
        if (Count + 1 > Pool.Length) {
            // Capacity doubles, so 64 becomes 128 when the 65th buffer is released.
            object[] newArray = new object[Pool.Length << 1];
            for (int i = 0; i < Count; i++) {
                newArray[i] = Pool[i];
            }
            Pool = newArray;
        }
    }
}
