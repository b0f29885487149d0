/// <summary>
/// Voice dialect: the folders under Resources/Sound/ that SoundManager loads.
/// </summary>
public enum DialectVoiceType
{
  Default,
  DongBei,
  SiChuan,
}
