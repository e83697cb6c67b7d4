namespace IxsaTor.Communication
{
  /// <summary>
  /// Data's runtime type must match Type: ESCEnable needs bool, RC needs ControllValues,
  /// PIDParameter needs PIDParameters, Request needs ReadDataType.
  /// </summary>
  internal class SendData
  {
    public SendDataType Type;
    public object Data;

    public SendData(SendDataType type, object data)
    {
      this.Type = type;
      this.Data = data;
    }
  }
}
