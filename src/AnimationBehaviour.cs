/*
 * Runs a registered action once when the Animator exits a named state: RegisterCallback stores the
 * name and the action, and OnStateExit invokes them and then clears them when the exited state
 * matches.
 */
using UnityEngine;

/// <summary>
/// モーションの状態を検知するコンポーネント
/// </summary>
public class AnimationBehaviour : StateMachineBehaviour
{
    // モーションの状態遷移が終了したときに呼び出される
    System.Action callback;
    // モーション状態遷移を検知したいアニメーション名
    string stateName;

    /// <summary>
    /// モーションの状態遷移が終了したときに呼び出される関数を登録する
    /// </summary>
    /// <param name="stateName">状態遷移を検知するモーション名</param>
    /// <param name="callback">登録するコールバック</param>
    public void RegisterCallback(string stateName, System.Action callback)
    {
        // Registering again replaces any earlier name and callback.
        this.stateName = stateName;
        this.callback = callback;
    }

    // モーション遷移開始時に呼び出される
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // モーション遷移終了時に呼び出される
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // モーション名が一致したら呼ぶ
        if (stateInfo.IsName(stateName) && callback != null)
        {
            // コールバック処理を呼び出す
            callback();
            // Clearing the callback makes it one-shot, so later exits do nothing until
            // RegisterCallback runs again.
            callback = null;
        }
    }
}
