/*
 * Fires pooled Laser beams from the player with a cooldown and drives a separate charge effect.
 * ShotLaser launches the first laser not already in flight when canShot allows, then starts the
 * cooldown. Update keeps this object facing left or right with the player and re-enables shooting
 * once interval has passed. Lasers read Distance, Speed and player from here.
 */
using UnityEngine;

/// <summary>
/// ビーム自体の処理
/// </summary>
public class LaserController : MonoBehaviour
{
    // 全てのビームを持ったリスト
    [SerializeField]
    Laser[] lasers;

    [SerializeField]
    private Effect chargeLaser;

    // 使用者の座標
    public Transform player;

    // 射出できる射程距離
    [SerializeField]
    float distance = 20;

    // 射出できるスピード
    [SerializeField]
    float speed = 20;

    // カウント用（内部）
    float elapsedTime;

    // 射出間隔
    [SerializeField]
    float interval = 0.5f;

    // 射出できるかのフラグ
    bool canShot = true;

    //ビーム射出用ゲッタ
    public float Distance
    {
        get
        {
            return distance;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }
    }

    private void Start()
    {
        // Start replaces any inspector value for player with this object's parent.
        player = transform.parent;
    }

    /// <summary>
    /// ビームを射出する
    /// </summary>
    /// <param name="hitCallback">ビームが敵に当たったときに呼び出される処理</param>
    public void ShotLaser(System.Action<EnemyState> hitCallback = null)
    {
        // If every laser is in flight, nothing fires and canShot stays true.
        for (int count = 0; count < lasers.Length; count ++)
        {
            // ビームが射出できないときは処理を飛ばす
            if (!canShot)
            {
                break;
            }

            // 既にビームが射出済みならスルー
            if (lasers[count].IsShot)
            {
                continue;
            }

            // ビーム射出処理を行う
            lasers[count].Shot(hitCallback);

            // カウント用変数を初期化する
            elapsedTime = 0;

            // 射出できないようにする
            canShot = false;
            break;
        }
    }

    // 貯めエフェクトを再生する
    public void ShotChargeLaser()
    {
        // エフェクトを再生
        chargeLaser.Play();

        // エフェクトを停止する処理の呼び込み
        Invoke("StopChargeLaser", 2.2f);
    }

    public void StopChargeLaser()
    {
        // エフェクト停止
        chargeLaser.StopEffect();
    }

    // Update is called once per frame
    void Update()
    {
        // eulerAngles.y lies in 0..360, so yaw 90 gives facing 0 and yaw 270 gives facing 180.
        if(player.eulerAngles.y <= 90)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }

        // ビームが射出できる状態ならスルー
        if (canShot)
        {
            // The check comes before the increment, so with interval 0.5 shooting reopens on the
            // frame after elapsedTime passes 0.5.
            return;
        }

        // ビームが射出できるようになるまでカウントを進める
        if(elapsedTime > interval)
        {
            // 射出できるようにする
            canShot = true;
        }
        // カウントを進める
        elapsedTime += Time.deltaTime;
    }
}
