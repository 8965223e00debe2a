using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

// LZMA by SharpCompress, stored as the 5 property bytes, the length (int64) and the packed data,
// so that LzmaDecompress needs nothing else. Null on bad data.
public class AudioCompress
{
    public static byte[] LzmaCompress(byte[] data)
    {
        MemoryStream packed = new MemoryStream();
        byte[] properties;
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(), false, packed))
        {
            properties = lzma.Properties;
            lzma.Write(data, 0, data.Length);
        }
        return Util.collectTwoBytes(Util.collectTwoBytes(properties, BitConverter.GetBytes((long)data.Length)), packed.ToArray());
    }

    public static byte[] LzmaDecompress(byte[] data)
    {
        try
        {
            MemoryStream output = new MemoryStream();
            new LzmaStream(Util.getPartOfBytes(data, 0, 5), new MemoryStream(data, 13, data.Length - 13), data.Length - 13, BitConverter.ToInt64(data, 5)).CopyTo(output);
            return output.ToArray();
        }
        catch (Exception)
        {
            return null;
        }
    }
}
