/// <summary>
/// Throne titles; the value is the TitleGDS ID. GW is the king (title 1), then the honours and the
/// penalties. A city carries title t as state t + 6.
/// </summary>
public enum ThroneTitleType
{
    GW = 1,
    QW = 2,
    DG = 3,
    GJ = 4,
    HJ = 5,
    BJ = 6,
    ZJ = 7,
    NJ = 8,
    QS = 9,
    NW = 10,
    YJT = 11,
    YMR = 12,
    QD = 13,
    XC = 14,
    TJF = 15,
    BJZ = 16,
    LG = 17,
}
