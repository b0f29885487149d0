/// <summary>
/// Game mode: 血战 (a winner stops playing), 血流 (play goes on after a win), each also with 换三张.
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
/// Room tier: 初级, 中级, 高级.
/// </summary>
public enum GameLevel
{
    None,
    Low,
    Mid,
    Hgh,
}

/// <summary>
/// A seat's gender (voice and hand). GENDER_MAN/GENDER_WOMAN (avatar names) are the same values as Male/Female (voice sets).
/// </summary>
public enum PlayerGender
{
    Male,
    Female,
    GENDER_MAN = Male,
    GENDER_WOMAN = Female,
}
