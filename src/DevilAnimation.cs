using UnityEngine;

/// <summary>
/// Animatorの処理のみ
/// </summary>
public class DevilAnimation : MonoBehaviour
{
    // アニメーターを指定
    [SerializeField]
    private Animator animator;

    // アニメーターの状態を参照するためのコンポーネント
    private AnimationBehaviour smb;

    // Start is called before the first frame update
    void Start()
    {
        smb = animator.GetBehaviour<AnimationBehaviour>();
    }

    // モーションの終了時に処理を行いたいときに使用する
    public void RegisterAction(string stateName, System.Action callback)
    {
        smb.RegisterCallback(stateName, callback);
    }

    /// <summary>
    /// アニメーションを再生
    /// </summary>
    /// <param name="state"></param>
    public void PlayState(DevilAnimationState state)
    {
        animator.SetInteger("state", (int)state);
    }

    /// <summary>
    /// 接地判定の値を設定
    /// </summary>
    /// <param name="isGround"></param>
    public void SetGround(bool isGround)
    {
        animator.SetBool("isGround", isGround);
    }
}
