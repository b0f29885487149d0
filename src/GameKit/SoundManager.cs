/*
 * Loads spoken mahjong voice clips from Resources, indexes them by dialect, speaker gender and
 * either action or tile, and plays them or background music through Unity audio sources. Start
 * builds the index for the default and Sichuan dialects, and each clip is filed by parsing its
 * name. Lookups fall back to the default dialect when the requested one was not loaded or the
 * local-dialect voice setting is off. They return null when no clip matches. A static accessor
 * finds the manager by object name when no instance has registered yet.
 */
using System.Collections.Generic;
using Melberex;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
  public enum Action
  {
    HuZiMo,
    HuDianPao,
    Chi,
    Peng,
    MingGang,
    AnGang,
    Ting,
  }

  /// <summary>
  /// Per-dialect clip index: tile clips are keyed by gender, then tile type, then number within
  /// that type; action clips are keyed by gender, then action.
  /// </summary>
  public class Asset
  {
    public Dictionary<PlayerGender, Dictionary<TileType, Dictionary<int, AudioClip>>> tileSounds =
      new Dictionary<PlayerGender, Dictionary<TileType, Dictionary<int, AudioClip>>>();
    public Dictionary<PlayerGender, Dictionary<Action, AudioClip>> actionSounds =
      new Dictionary<PlayerGender, Dictionary<Action, AudioClip>>();
  }
  public AudioSource audioSource;
  private static SoundManager instance;
  private IGameSetting gameSetting;
  [SerializeField] private AudioClip music_Lobby;
  [SerializeField] private AudioClip music_Game;
  private Dictionary<DialectVoiceType, Asset> assets;
  [SerializeField] private AudioClip huZiMo;
  [SerializeField] private AudioClip huDianPao;

  /// <summary>
  /// If this is read before any Start has run, the instance is taken from the scene object named
  /// SoundManager.
  /// </summary>
  public static SoundManager Instance
  {
    get
    {
      if (null == instance)
      {
        instance = GameObject.Find("SoundManager").GetComponent<SoundManager>();
      }
      return instance;
    }
  }

  public void Start()
  {
    if (null == instance)
    {
      instance = this;
    }
    // Clearing before Setup matters because Setup uses Dictionary.Add, which throws if a dialect
    // key is already present.
    if (assets == null)
    {
      assets = new Dictionary<DialectVoiceType, Asset>();
    }
    else
    {
      assets.Clear();
    }
    // Only the Default and SiChuan dialects are loaded below, so a DongBei request falls back to
    // Default in GetTile and GetAciton.
    gameSetting = GameSetting.Instance;
    //默认的方言Asset
    Setup(DialectVoiceType.Default);
    //标记为使用四川方言 的方言Asset
    Setup(DialectVoiceType.SiChuan);
  }

  private static Dictionary<string, int> fp;


  private void Setup(DialectVoiceType dialectVoiceType)
  {
    // Any dialect value without a case keeps the default folder.
    string prefix = "Sound/Default/";
    switch (dialectVoiceType)
    {
      case DialectVoiceType.Default:
        prefix = "Sound/Default/";
        break;
      case DialectVoiceType.DongBei:
        prefix = "Sound/DongBei/";
        break;
      case DialectVoiceType.SiChuan:
        prefix = "Sound/SiChuan/";
        break;
    }
    assets.Add(dialectVoiceType, new Asset());
    Asset asset = assets[dialectVoiceType];

    AudioClip[] sounds = Resources.LoadAll<AudioClip>(prefix + "Action");
    foreach (AudioClip actionSound in sounds)
    {
      PlayerGender gender = PlayerGender.Male;
      // Any clip whose name contains _g_ is filed as female; all others are filed as male.
      if (actionSound.name.Contains("_g_"))
      {
        gender = PlayerGender.Female;
      }
      if (!asset.actionSounds.ContainsKey(gender))
      {
        asset.actionSounds.Add(gender, new Dictionary<Action, AudioClip>());
      }

      string[] tokens = actionSound.name.Split('_');
      // The last underscore-separated token names the action, so a name ending in _peng goes to
      // Peng. The plain gang suffix is filed as MingGang, and unmatched suffixes are skipped. A
      // second clip with the same gender and action makes Add throw.
      switch (tokens[tokens.Length - 1])
      {
        case "chi":
          asset.actionSounds[gender].Add(Action.Chi, actionSound);
          break;
        case "gang":
          asset.actionSounds[gender].Add(Action.MingGang, actionSound);
          break;
        case "hu":
          asset.actionSounds[gender].Add(Action.HuDianPao, actionSound);
          break;
        case "zimo":
          asset.actionSounds[gender].Add(Action.HuZiMo, actionSound);
          break;
        case "peng":
          asset.actionSounds[gender].Add(Action.Peng, actionSound);
          break;
        case "ting":
          asset.actionSounds[gender].Add(Action.Ting, actionSound);
          break;
        case "angang":
          asset.actionSounds[gender].Add(Action.AnGang, actionSound);
          break;
      }
    }

    AudioClip[] tileSounds = Resources.LoadAll<AudioClip>(prefix + "Tile");
    foreach (AudioClip tileSound in tileSounds)
    {
      PlayerGender gender = PlayerGender.Male;
      if (tileSound.name.Contains("_g_"))
      {
        gender = PlayerGender.Female;
      }
      if (!asset.tileSounds.ContainsKey(gender))
      {
        asset.tileSounds.Add(gender, new Dictionary<TileType, Dictionary<int, AudioClip>>());
      }

      string[] tokens = tileSound.name.Split('_');
      // The last token holds the tile: for a token such as 7tiao the type is Tiao and the
      // remaining 7 is parsed as the number, and int.Parse throws if anything other than digits
      // remains.
      string type = tokens[tokens.Length - 1];

      // A name matching none of the checks below is filed as Hua with number 0; winds are numbered
      // east 1 to north 4, and dragons hongzhong 1, fa 2, bai 3.
      TileType tileType = TileType.Hua;
      int typeID = 0;
      if (type.Contains("wan"))
      {
        tileType = TileType.Wan;
        typeID = int.Parse(type.Replace("wan", string.Empty));
      }
      else if (type.Contains("tiao"))
      {
        tileType = TileType.Tiao;
        typeID = int.Parse(type.Replace("tiao", string.Empty));
      }
      else if (type.Contains("tong"))
      {
        tileType = TileType.Tong;
        typeID = int.Parse(type.Replace("tong", string.Empty));
      }
      else if (type.Contains("dongfeng"))
      {
        tileType = TileType.Feng;
        typeID = 1;
      }
      else if (type.Contains("nanfeng"))
      {
        tileType = TileType.Feng;
        typeID = 2;
      }
      else if (type.Contains("xifeng"))
      {
        tileType = TileType.Feng;
        typeID = 3;
      }
      else if (type.Contains("beifeng"))
      {
        tileType = TileType.Feng;
        typeID = 4;
      }
      else if (type.Contains("hongzhong"))
      {
        tileType = TileType.SanYuan;
        typeID = 1;
      }
      else if (type.Contains("fa"))
      {
        tileType = TileType.SanYuan;
        typeID = 2;
      }
      else if (type.Contains("bai"))
      {
        tileType = TileType.SanYuan;
        typeID = 3;
      }

      if (!asset.tileSounds[gender].ContainsKey(tileType))
      {
        asset.tileSounds[gender].Add(tileType, new Dictionary<int, AudioClip>());
      }
      // When two clips resolve to the same key, the first one loaded is kept and no exception is
      // thrown.
      if (!asset.tileSounds[gender][tileType].ContainsKey(typeID))
      {
        asset.tileSounds[gender][tileType].Add(typeID, tileSound);
      }
    }
  }

  /// <summary>
  /// 获取麻将牌的语音
  /// </summary>
  /// <param name="dialectVoiceType"></param>
  /// <param name="gender"></param>
  /// <param name="tile"></param>
  /// <returns></returns>
  public AudioClip GetTile(DialectVoiceType dialectVoiceType, PlayerGender gender, Tile tile)
  {
    // Falls back to Default when the dialect was never loaded or the local-voice setting is off; a
    // missing entry at any level of the nested index returns null.
    if (!assets.ContainsKey(dialectVoiceType) || !gameSetting.UseLocalismVoice)
    {
      dialectVoiceType = DialectVoiceType.Default;
    }
    if (assets.ContainsKey(dialectVoiceType))
    {
      if (assets[dialectVoiceType].tileSounds.ContainsKey(gender))
      {
        if (assets[dialectVoiceType].tileSounds[gender].ContainsKey(tile.Type))
        {
          if (assets[dialectVoiceType].tileSounds[gender][tile.Type].ContainsKey(tile.TypeID))
          {
            return assets[dialectVoiceType].tileSounds[gender][tile.Type][tile.TypeID];
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// 获取非麻将牌操作的语音，如碰吃杠
  /// </summary>
  /// <param name="dialectVoiceType"></param>
  /// <param name="gender"></param>
  /// <param name="action"></param>
  /// <returns></returns>
  public AudioClip GetAciton(DialectVoiceType dialectVoiceType, PlayerGender gender, Action action)
  {
    // Same fallback and null rules as GetTile, applied to the action index.
    if (!assets.ContainsKey(dialectVoiceType) || !gameSetting.UseLocalismVoice)
    {
      dialectVoiceType = DialectVoiceType.Default;
    }
    if (assets.ContainsKey(dialectVoiceType))
    {
      if (null != assets[dialectVoiceType].actionSounds)
      {
        if (assets[dialectVoiceType].actionSounds.ContainsKey(gender))
        {
          if (assets[dialectVoiceType].actionSounds[gender].ContainsKey(action))
          {
            return assets[dialectVoiceType].actionSounds[gender][action];
          }
        }
      }
    }
    return null;
  }

  /// <summary>
  /// 播放通用的玩家操作，比如胡，该语音与玩家表现和方言无关
  /// </summary>
  /// <param name="action"></param>
  public void PlayGeneral(Action action)
  {
    //如果该操作不需要播报不做任何事
    switch (action)
    {
      // Only the two hu actions play, using the fixed huDianPao and huZiMo clips regardless of
      // dialect and gender; any other action does nothing.
      case Action.HuDianPao:
        audioSource.PlayOneShot(huDianPao);
        break;

      case Action.HuZiMo:
        audioSource.PlayOneShot(huZiMo);
        break;
    }

  }

  public void SetMusic_Lobby()
  {
    // Music goes through the AudioSource on this object, looked up on each call, while PlayGeneral
    // uses the audioSource field.
    transform.GetComponent<AudioSource>().clip = music_Lobby;
    transform.GetComponent<AudioSource>().Play();
  }

  public void SetMusic_Game()
  {
    transform.GetComponent<AudioSource>().clip = music_Game;
    transform.GetComponent<AudioSource>().Play();
  }

  public void SetMusic_KaiJu()
  {
  }

  public void SetMusic_GongXiHuoDe()
  {
  }

  public void SetMusic_Win()
  {
  }

  public void SetMusic_Lose()
  {
  }

}
