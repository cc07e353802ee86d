using UnityEngine;

public class BGMSound : MonoBehaviour
{
    // 流したいBGMの配列を選ぶところ
    public int index;

    // Start is called before the first frame update
    void Start()
    {
        if (index == 100)
        {
            SoundManager.Instance.StopBGM();
        }
        else
        {
            SoundManager.Instance.PlayBGM(index);
        }
    }
}
