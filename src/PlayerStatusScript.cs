using UnityEngine;

// プレイヤーのパラメータ
public class PlayerStatusScript : MonoBehaviour
{
    // 体力
    public int HP;
    // 攻撃力
    public int pow;
    // 移動速度
    public float speed;
}
