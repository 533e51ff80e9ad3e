/// <summary>
/// Counts how many bytes a sequence of writes would take, without storing any data. Each Write
/// method adds a fixed type size, an array length or a byte count to write_size, and Size reports
/// the running total, so a caller can measure a message before building it. The values passed in
/// are ignored. Both string methods count SHORT_SIZE for a length prefix plus the UTF-8 byte count:
/// "héllo" adds SHORT_SIZE + 6, because é takes two bytes.
/// </summary>
public class BinaryNullStream
{
    private int write_size = 0;

    public BinaryNullStream()
    {
    }

    public int Size
    {
        get
        {
            return write_size;
        }
    }

    public void WriteBool(bool b)
    {
        write_size += IO.TypeSize.INT_SIZE;
    }

    public void WriteByte(int c)
    {
        write_size += IO.TypeSize.BYTE_SIZE;
    }

    public void WriteShort(int s)
    {
        write_size += IO.TypeSize.SHORT_SIZE;
    }

    public void WriteInt(int i)
    {
        write_size += IO.TypeSize.INT_SIZE;
    }

    public void WriteUInt(uint i)
    {
        write_size += IO.TypeSize.INT_SIZE;
    }

    public void WriteJavaFloat(float f)
    {
        write_size += IO.TypeSize.FLOAT_SIZE;
    }

    public void WriteLongLong(long l)
    {
        write_size += IO.TypeSize.LONG_SIZE;
    }

    public void WriteDouble(double d)
    {
        write_size += IO.TypeSize.DOUBLE_SIZE;
    }

    public void WriteBytes(byte[] buffer)
    {
        write_size += buffer.Length;
    }

    public void WriteBytes(byte[] buffer, int pos, int bufferLen)
    {
        write_size += bufferLen;
    }

    public void writeString(string str)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        write_size += IO.TypeSize.SHORT_SIZE + bytes.Length;
    }

    public void WriteVector3(UnityEngine.Vector3 v)
    {
        write_size += 3 * IO.TypeSize.FLOAT_SIZE;
    }

    public void WriteStdString(string str, bool lengthUseTwoBytes)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        write_size += IO.TypeSize.SHORT_SIZE + bytes.Length;
    }
}
