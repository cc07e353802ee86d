/*
 * Shared helpers for enemies and the boss, reached through one lazily created instance: a range
 * check against the player, gradual turning and chasing, loading an attack prefab from Resources,
 * and a sideways knockback. The instance holds no state.
 */
using UnityEngine;

/// <summary>
/// 敵とボスが共通で使うイベント
/// </summary>
public class EnemyEvent
{
    // 唯一の実体へのポインタ
    private static EnemyEvent instance;

    /// <summary>
    /// 唯一のクラスにアクセスする
    /// </summary>
    public static EnemyEvent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnemyEvent();
            }

            return instance;
        }
    }

    // プレイヤーとの距離が範囲内か
    public bool ChangeStateRange(float range, Transform myTrans, Transform playerTrans)
    {
        return Vector3.Distance(myTrans.position, playerTrans.position) <= range;
    }

    // プレイヤーの方向へ徐々に回転
    public void ActiveRotate(Transform myTrans, Transform playerTrans, float rotMax)
    {
        // rotMax is the Slerp fraction per call, not an angle; 0.1 turns a tenth of the remaining
        // way each call.
        myTrans.rotation = Quaternion.Slerp(myTrans.rotation, Quaternion.LookRotation(playerTrans.position - myTrans.position), rotMax);
    }

    // プレイヤーの方向へ回転しながら前へ移動
    public void ActiveDraw(Transform myTrans, Transform playerTrans, float rotMax, float speed)
    {
        ActiveRotate(myTrans, playerTrans, rotMax);
        myTrans.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    // 攻撃オブジェクトをプレハブから読み込む
    public GameObject LoadAttack(string fileName)
    {
        return Resources.Load<GameObject>("Prehub/" + fileName);
    }

    // プレイヤーから離れる方向へ横に飛ばす
    public void KnockBack(float power, Transform myTrans, Transform playerTrans)
    {
        // Equal x counts as the right side, so the push goes toward +x; y and z stay unchanged.
        float direction = myTrans.position.x >= playerTrans.position.x ? 1 : -1;
        myTrans.position += new Vector3(power * direction, 0);
    }
}
