/// <summary>
/// 游戏模式:血战,血流,换三张
/// </summary>
public enum GameModel
{
    None,
    XueZhan,
    XueLiu,
    XueZhanChange3,
    XueLiuChange3,
}

/// <summary>
/// 场次:初级,中级,高级
/// </summary>
public enum GameLevel
{
    None,
    Low,
    Mid,
    Hgh,
}

/// <summary>
/// 玩家性别
/// </summary>
public enum PlayerGender
{
    Male,
    Female,
    GENDER_MAN = Male,
    GENDER_WOMAN = Female,
}
