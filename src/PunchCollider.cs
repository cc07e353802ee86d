using UnityEngine;

/// <summary>
/// パンチの当たり判定
/// </summary>
public class PunchCollider : MonoBehaviour
{
    // パンチの攻撃力
    private int power;

    // 当たり判定
    private Collider punchCollider;

    // Start is called before the first frame update
    void Start()
    {
        punchCollider = GetComponent<Collider>();

        // 最初は当たり判定を無効にしておく
        punchCollider.enabled = false;
    }

    // 攻撃力をセット
    public void SetAttack(int power)
    {
        this.power = power;
    }

    // 当たり判定の有効・無効を切り替える
    public void SetActiveCollider(bool isActive)
    {
        punchCollider.enabled = isActive;
    }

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
        if (enemy == null)
        {
            return;
        }

        // ダメージ処理
        enemy.Damage(power);

        // エフェクトを発生させる
        EffectManager.Instance.Borrow("ef_hit", enemy.transform.position);
    }
}
