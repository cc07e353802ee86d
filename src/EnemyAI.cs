using UnityEngine;

// 雑魚敵AI
public class EnemyAI : MonoBehaviour
{
    ////挙動///////////////
    // 待機
    // 追跡
    // 攻撃
    private enum E_State
    {
        Waite = 0,
        Active,
        Attack,
    }
    ////挙動///////////////


    // ステータス
    private EnemyState m_enemyState;
    // イベント
    private EnemyEvent m_EnemyEvent;

    // プレイヤー位置参照用
    private Transform m_playerTrans;
    // 自身参照用
    private Transform m_myTrans;

    // 移動速度
    public float m_speed = 1;

    private float m_distance;

    // 回転速度
    public float m_rotMax;

    // 射程距離
    public float m_activeRange = 5;
    // 攻撃可能距離
    public float m_attackRange = 1;

    // Start is called before the first frame update
    void Start()
    {
        // 各コンポーネント参照
        m_EnemyEvent = EnemyEvent.Instance;
        // The player is looked up once by the "Player" tag, so it must exist before this enemy
        // starts.
        m_playerTrans = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        m_myTrans = this.transform;
    m_enemyState = GetComponent<EnemyState>();
    }

    // Update is called once per frame
    void Update()
    {
        // プレイヤーとの距離が攻撃可能距離以下のの時
        if ( m_EnemyEvent.ChangeStateRange(m_attackRange, m_myTrans, m_playerTrans))
        {
            // Attack range is checked first, so it wins over chasing. With the defaults the enemy
            // attacks within 1 unit and chases within 5.
            m_enemyState.EnemyAttack(1);
        }
        // プレイヤーとの距離が射程距離以下のの時
        else if ( m_EnemyEvent.ChangeStateRange(m_activeRange, m_myTrans, m_playerTrans))
        {
            // Chase is passed to EnemyActive as a delegate instead of being called here.
            m_enemyState.EnemyActive(Chase);
        }
    }

    void Chase()
    {
        // プレイヤーの方向へ回転しながら移動
        m_EnemyEvent.ActiveDraw(m_myTrans, m_playerTrans, m_rotMax, m_speed);
    }
}
