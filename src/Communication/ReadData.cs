/*
 * Pairs a received message kind with its parsed payload for ReadBuffer consumers.
 */
namespace IxsaTor.Communication
{
  internal class ReadData
  {
    public ReadDataType Type;
    public object Data;

    public ReadData(ReadDataType type, object data)
    {
      this.Type = type;
      this.Data = data;
    }
  }
}
