/*
 * When this object is destroyed, moves Magic to x 17, keeping its y and setting z to 0.
 */
using UnityEngine;

/// <summary>
/// ボスが死んだら固定表示させるために参照するスクリプト
/// </summary>
public class BossDeadScript : MonoBehaviour
{
    // 固定表示させないと壊れるオブジェクトを入れる箱

    public GameObject Magic;

    // ボスが死んだら固定表示を止める
    private void OnDestroy()
    {
        Magic.transform.position = new Vector3(17, Magic.transform.position.y);
    }
}
