using UnityEngine;

// 敵のパラメータ
public class Enemy_Status : MonoBehaviour
{
    // 体力
    public int HP;
}
