/// <summary>
/// ゲームの進行フラグ
/// </summary>
public static class GameFlags
{
    // 三つの鍵を取ったか
    public static bool clearFlag1;
    public static bool clearFlag2;
    public static bool clearFlag3;
}
