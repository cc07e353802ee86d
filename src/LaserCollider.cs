/*
 * Invokes a registered hit action once, for the first Enemy-tagged collider the beam enters, and
 * spawns an ef_hit effect at the beam's position.
 */
using UnityEngine;

/// <summary>
/// ビームのCharacterに何らかのオブジェクトが接触したときの処理
/// </summary>
public class LaserCollider : MonoBehaviour
{
    // 相手に与える処理
    private System.Action<EnemyState> hitCallback;

    /// <summary>
    /// ダメージなどを与える処理
    /// </summary>
    public void RegisterCallback(System.Action<EnemyState> callback)
    {
        hitCallback = callback;
    }

    /// <summary>
    /// トリガーがヒットしたら一度だけ呼び出される
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // 敵でないならスルー
        if(other.gameObject.tag != "Enemy")
        {
            return;
        }
        Debug.Log(other.name);

        // コールバックがnullでないかチェック
        if (hitCallback != null)
        {
            // enemy is null if the collider has no EnemyState.
            EnemyState enemy = other.gameObject.GetComponent<EnemyState>();
            EffectManager.Instance.Borrow("ef_hit", transform.position);
            hitCallback(enemy);
            // Clearing the callback means later enemies take no hit until a new callback is
            // registered.
            hitCallback = null;
        }
    }
}
