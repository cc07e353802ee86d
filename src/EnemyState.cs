/*
 * Handles an enemy's attacks and damage for the AI scripts. While the player is in range, they
 * call EnemyAttack every frame, and a timer spawns a prefab from EnemyEvent.LoadAttack once per
 * reload interval. Damage lowers Enemy_Status.HP, asks EnemyEvent for knockback and destroys the
 * enemy at zero or below. The Enemy* methods take an optional callback that runs last and is
 * skipped when null.
 */
using UnityEngine;

// Bossのイベント関係
public class EnemyState : MonoBehaviour
{
    // パラメータ参照用
    private Enemy_Status m_enemyStatus;
    // プレイヤー位置参照用
    private Transform m_playerTrans;
    // 攻撃オブジェクト
    public GameObject m_attackObject;

    // 攻撃する間隔
    public float m_reroodtime = 2;
    // 攻撃間隔ようタイム
    private float m_timer;

    // アニメーター
    private Animator m_anim;

    // 体のサイズ参照用
    public Vector3 m_margin = Vector3.zero;

    // 攻撃ファイル名
    public string m_attackName = "EnemyAttack";
    // ノックバック量
    public float m_knockback = 2;
    // コールバック
    public delegate void OnCall();
    
    // Start is called before the first frame update
    void Start()
    {
        m_enemyStatus = GetComponent<Enemy_Status>();
        m_playerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    // 待機
    public void EnemyWaite(OnCall call = null)
    {
        if (call == null) { return; }
        call();
    }

    // プレイヤー追跡
    public void EnemyActive(OnCall call = null)
    {
        if (call == null) { return; }
        call();
    }

    // 攻撃
    public void EnemyAttack(int num, OnCall call = null)
    {
        // num 1 and 2 choose Attack or Attack2; any other value spawns nothing but still runs the
        // callback.
        if(num == 1)
        Attack(m_attackName, m_margin, m_reroodtime, transform);
        if(num == 2)
        Attack2(m_attackName, m_margin, m_reroodtime, transform);
        if (call == null) { return; }
        call();
    }

    // 被ダメージ
    public void EnemyDamage(OnCall call = null)
    {
        if (call == null) { return; }
        call();
    }

    // 死亡
    public void EnemyDead(OnCall call = null)
    {
        Debug.Log("Dead");
        // Destroy takes effect at the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        if (call == null) { return; }
        call();
    }

    // 攻撃
    public void Attack(string fileName, Vector3 attackMargin, float reloadTime, Transform parent)
    {
        // The timer only grows on frames this is called, so it pauses while the player is out of
        // range and keeps its progress; Attack2 shares the same timer.
        m_timer += Time.deltaTime;

        // 攻撃してからディレイ
        if (m_timer > reloadTime)
        {
            // With m_reroodtime 2 the first shot comes after just over 2 s in range, then roughly
            // every 2 s; m_attackObject ends up holding the loaded prefab, not the spawned copy.
            m_attackObject = EnemyEvent.Instance.LoadAttack(fileName);
            // Spawns at this object's position plus m_margin; parent supplies only the rotation.
            Instantiate(m_attackObject, new Vector3(transform.position.x + attackMargin.x, transform.position.y + attackMargin.y, transform.position.z + attackMargin.z), parent.rotation);
            m_timer = 0;
        }
    }

    // 攻撃
    public void Attack2(string fileName, Vector3 attackMargin, float reloadTime, Transform parent)
    {
        m_timer += Time.deltaTime;
        
        // 攻撃してからディレイ
        if (m_timer > reloadTime)
        {
            m_attackObject = EnemyEvent.Instance.LoadAttack(fileName);
            Instantiate(m_attackObject, new Vector3(transform.position.x + attackMargin.x, transform.position.y + attackMargin.y, transform.position.z + attackMargin.z), parent.rotation);
            m_timer = 0;
        }
    }

    // ダメージ
    public void Damage(int damage)
    {
        // Example: HP 5 hit by a laser with pow 2 (6 damage) drops to -1, and the enemy dies in
        // the same call.
        m_enemyStatus.HP -= damage;
        EnemyDamage();
        EnemyEvent.Instance.KnockBack(m_knockback, transform, m_playerTrans);
        // 体力が０以下になったら
        if (m_enemyStatus.HP <= 0 ) { EnemyDead(); }
    }
}
