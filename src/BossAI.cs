using UnityEngine;

// ボスAI
public class BossAI : MonoBehaviour
{
    // ステータス
    private EnemyState m_enemyState;
    // イベント
    private EnemyEvent m_EnemyEvent;

    // プレイヤー位置参照用
    private Transform m_playerTrans;
    // 自身参照用
    private Transform m_myTrans;

    // ボスの回転量
    public float m_rotMax;
    // 距離参照用
    private float m_distance;

    // 射程距離
    public float m_activeRange = 5;
    // 攻撃可能距離
    public float m_attackRange = 10;

    // Start is called before the first frame update
    void Start()
    {
        // 各コンポーネント参照
        m_EnemyEvent = EnemyEvent.Instance;
        // The player is looked up once by the "Player" tag, and the result is used directly, so a
        // tagged player must exist before the boss starts.
        m_playerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        m_myTrans = this.transform;
        // EnemyState must be on the same object. Update calls EnemyAttack(2) every frame the
        // player is within m_attackRange.
        m_enemyState = GetComponent<EnemyState>();
    }

    // Update is called once per frame
    void Update()
    {
        // プレイヤーとの距離が攻撃可能距離以下のの時
        if (m_EnemyEvent.ChangeStateRange(m_attackRange, m_myTrans, m_playerTrans))
        {
            // プレイヤーの方向へ回転
            EnemyEvent.Instance.ActiveRotate(m_myTrans, m_playerTrans, m_rotMax);
            // 射程距離内だったら攻撃
            m_enemyState.EnemyAttack(2);
        }
    }
}
