/// <summary>
/// 悪魔のエフェクトの種類
/// </summary>
public enum DevilEffectType
{
    Wait,
    Run,
    Punch,
    Charge
}
