using UnityEngine;

public class ChargeLaser : MonoBehaviour
{
    private Effect effect;                      // レーザーエフェクトの再生用コンポーネント
    
    // Start is called before the first frame update
    void Start()
    {
        // エフェクトを取得
        effect = GetComponentInChildren<Effect>(true);
    }

    // レーザーを打つ
    public void Shot()
    {
        effect.Play();
        Invoke("DisableObject", 2.5f);
    }
    
    // オブジェクトを非アクティブにする
    private void DisableObject()
    {
        effect.StopEffect();
    }
}
