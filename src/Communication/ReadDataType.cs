namespace IxsaTor.Communication
{
  /// <summary>
  /// Each value is the character that tags the message on the line.
  /// </summary>
  internal enum ReadDataType
  {
    YPR = '+',
    ESC = ')',
    LoopTime = '?',
    PIDValues = '<',
    PIDParameter = '$'
  }
}
