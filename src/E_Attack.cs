/*
 * Moves a spawned enemy projectile each frame according to attacktype and destroys it m_endTime
 * seconds after spawning. The player reads its damage through GetDamage when they collide.
 * Straight shots keep their spawn facing, while the boss types turn a small fraction toward the
 * player every frame before moving.
 */
using UnityEngine;

// Enemyの攻撃処理
public class E_Attack : MonoBehaviour
{
    // 攻撃の種類
    public enum AttackType
    {
        Explosion = 0,
        Snaip,
        BossSnaip,
        BossRodomShot,
    }

    // 終了時間
    public float m_endTime = 1;
    // スピード
    public float m_speed = 0.1f;

    // 攻撃の種類
    public AttackType attacktype;

    // ボスランダム攻撃 ぶれの最小値
    public float m_BossRandomShotMin;
    // ボスランダム攻撃 ぶれの最大値
    public float m_BossRandomShotMax;
    // ボスランダム攻撃 ぶれ
    private float m_randomOffset;
    // ダメージ量
    public int m_damage = 1;
    // プレイヤー
    private Transform m_playertrans;

    // 生成時に実行
    void Start()
    {
        m_playertrans = GameObject.FindGameObjectWithTag("Player").transform;
        // Invoke finds the parameterless Destroy method by name, so every type lives m_endTime
        // seconds, 1 by default.
        Invoke("Destroy", m_endTime);

        m_randomOffset = Random.Range(m_BossRandomShotMin, m_BossRandomShotMax);
        // Only instances named BossRandomShot(Clone) snap fully toward the player at spawn, with
        // the aim's y shifted by the random offset; later frames steer back toward the player
        // without it.
        if (gameObject.name == "BossRandomShot(Clone)") { ActiveRotate(transform, m_playertrans, m_randomOffset, 1.0f); }
    }

    // 回転の制御
    void ChangeRotate()
    {
        transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.x, transform.rotation.y, 0));
    }

    // 毎フレーム実行
    void Update()
    {
        SelectAttack(attacktype);
    }

    // スナイプ
    void Snaip()
    {
        // Moves m_speed units per frame along its own forward axis, not scaled by deltaTime.
        transform.Translate(Vector3.forward * m_speed);
    }

    // ボススナイプ
    void BossSnaip()
    {
        ActiveRotate(transform, m_playertrans, 0.0f, 0.03f);
        transform.Translate(Vector3.forward * m_speed);
    }

    // ボスランダムショット
    void BossRandomShot()
    {
        ActiveRotate(transform, m_playertrans, 0.0f, 0.05f);

        transform.Translate(Vector3.forward * m_speed);
    }

    // プレイヤーに徐々に向きたにかたむく
    public void ActiveRotate(Transform transA, Transform transB, float yOffset, float rotMax)
    {
        Vector3 vec = transB.position - transA.position;
        // rotMax is the Slerp fraction per call: 0.03 turns 3 percent of the remaining angle each
        // frame, while 1.0 faces the target at once.
        transA.rotation = Quaternion.Slerp(transA.rotation, Quaternion.LookRotation(new Vector3(vec.x, vec.y + yOffset, vec.z)), rotMax);
    }

    // 攻撃終了時に消える処理
    void Destroy()
    {
        Destroy(gameObject);
    }

    // 攻撃力取得
    public int GetDamage()
    {
        return m_damage;
    }

    // 攻撃の動きの選択
    void SelectAttack(AttackType type)
    {
        // 攻撃の種類
        switch (type)
        {
            // Explosion only logs and never moves; it still disappears on the timer.
            case AttackType.Explosion:
                    Debug.Log("Explosion");
                break;
            case AttackType.Snaip:
                Snaip();
                break;
            case AttackType.BossSnaip:
                BossSnaip();
                break;
            case AttackType.BossRodomShot:
                BossRandomShot();
                break;
            default:
                break;
        }
    }
}
