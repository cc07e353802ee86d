/*
 * Damages enemies inside the charge laser's trigger: one point and a hit effect on entry, then one
 * point per physics step while they stay inside.
 */
using UnityEngine;

public class ChargeLaserCollider : MonoBehaviour
{
    /// <summary>
    /// Only colliders tagged Enemy that also carry EnemyState are damaged; all others are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // 敵以外はスルー
        if (other.tag != "Enemy")
        { 
            return; 
        }

        // 敵のコンポーネントを取得
        EnemyState enemy = other.GetComponent<EnemyState>();

        // 敵のコンポーネントを持たない場合はスルー
        if(enemy == null)
        {
            return;
        }

        // ダメージ処理
        enemy.Damage(1);

        // エフェクトを発生させる
        EffectManager.Instance.Borrow("ef_hit", enemy.transform.position);
    }

    // 一定間隔で呼ばれる
    private void OnTriggerStay(Collider other)
    {
        // 敵以外はスルー
        if (other.tag != "Enemy")
        {
            return;
        }

        // 敵のコンポーネントを取得
        EnemyState enemy = other.GetComponent<EnemyState>();

        // 敵のコンポーネントを持たない場合はスルー
        if (enemy == null)
        {
            return;
        }

        // ダメージ処理
        enemy.Damage(1);
    }
}
