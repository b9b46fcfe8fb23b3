/// <summary>
/// Read callback signature: buffer, offset, a by-ref size, a peek flag and a user argument,
/// returning bool.
/// </summary>
public delegate bool NetworkDelegateRead(byte[] buffer, int offset, ref int size, bool peek, object arg);
