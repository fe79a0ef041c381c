/// <summary>
/// Text language. Saved as its number, and the setting window steps through it from Kor to Jpn.
/// </summary>
public enum LanguageType
{
    Kor = 0,
    Eng = 1,
    Chn = 2,
    Jpn = 3,
}
