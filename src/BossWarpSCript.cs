using UnityEngine;

/// <summary>
/// ボス前で三つ鍵を取った場合、ボス前のエリアに移動する
/// </summary>
public class BossWarpSCript : MonoBehaviour
{
    // 最初は見えなくさせるワープオブジェクト
    public GameObject MagicBox;

    // Start is called before the first frame update
    void Start()
    {
        // 条件が揃っていたら見えるようにする
        if (GameFlags.clearFlag1 && GameFlags.clearFlag2 && GameFlags.clearFlag3)
        {
            MagicBox.transform.position = new Vector3(MagicBox.transform.position.x , MagicBox.transform.position.y, 0);
        }

    }
}
