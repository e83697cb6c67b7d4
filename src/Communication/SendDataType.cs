namespace IxsaTor.Communication
{
  /// <summary>
  /// Each value is the character that tags the message on the line.
  /// </summary>
  internal enum SendDataType
  {
    ESCEnable = '!',
    RC = '#',
    PIDParameter = '$',
    Request = 'R'
  }
}
