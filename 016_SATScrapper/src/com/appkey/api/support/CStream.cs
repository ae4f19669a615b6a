using System;
using System.Text;

namespace com.appkey.api.support
{
  /// <summary>
  /// The byte buffer of one CShellApi call: the request is written from position 0, invoke()
  /// exchanges it in place, and the reply is read back from Pos. Values are little-endian; a
  /// string is its UTF-8 byte count (int) followed by the bytes; a bool is an int 0 or 1. The
  /// buffer starts zeroed and grows as it is written; reading past what was written reads zeros.
  /// </summary>
  public class CStream
  {
    private const int INITIAL_SIZE = 0x10000;

    public byte[] Buf;
    public int Pos;

    public CStream()
    {
      Buf = new byte[INITIAL_SIZE];
      Pos = 0;
    }

    public void writeInt(int value)
    {
      writeRaw(BitConverter.GetBytes(value), 4);
    }

    public void writeLong(long value)
    {
      writeRaw(BitConverter.GetBytes(value), 8);
    }

    public void writeBool(bool value)
    {
      writeInt(value ? 1 : 0);
    }

    public void writeString(String value)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
      writeInt(bytes.Length);
      writeRaw(bytes, bytes.Length);
    }

    public void writeBytes(byte[] value, int size)
    {
      writeRaw(value, size);
    }

    public int readInt()
    {
      int value = BitConverter.ToInt32(Buf, Pos);
      Pos += 4;
      return value;
    }

    public long readLong()
    {
      long value = BitConverter.ToInt64(Buf, Pos);
      Pos += 8;
      return value;
    }

    public String readString()
    {
      int size = readInt();
      String value = Encoding.UTF8.GetString(Buf, Pos, size);
      Pos += size;
      return value;
    }

    /// <summary>
    /// Fills the whole of buffer from the stream.
    /// </summary>
    public void readBytes(byte[] buffer)
    {
      Array.Copy(Buf, Pos, buffer, 0, buffer.Length);
      Pos += buffer.Length;
    }

    private void writeRaw(byte[] bytes, int size)
    {
      if (Pos + size > Buf.Length)
        Array.Resize(ref Buf, Math.Max(Buf.Length * 2, Pos + size));
      Array.Copy(bytes, 0, Buf, Pos, size);
      Pos += size;
    }
  }
}
