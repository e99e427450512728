// Stand-in for the UNET middleware's binary streams: BinaryReader/Writer plus DateTime.
using System;
using System.IO;

namespace UNET.Marshalling
{
  public class UBinaryWriter : BinaryWriter
  {
    public UBinaryWriter(Stream output) : base(output) { }

    public void Write(DateTime value) { Write(value.ToBinary()); }
  }

  public class UBinaryReader : BinaryReader
  {
    public UBinaryReader(Stream input) : base(input) { }

    public DateTime ReadDateTime() { return DateTime.FromBinary(ReadInt64()); }
  }
}
