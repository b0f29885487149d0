/// <summary>
/// 方言语音类型
/// </summary>
public enum DialectVoiceType
{
  Default,
  DongBei,
  SiChuan,
}
