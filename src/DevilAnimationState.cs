/// <summary>
/// 悪魔のアニメーションの状態（Animatorのパラメータ"state"の値）
/// </summary>
public enum DevilAnimationState
{
    Idle,
    Run,
    Jump,
    Punch,
    Damage
}
