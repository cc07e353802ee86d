/*
 * Wraps a ParticleSystem found on this object or on a child. Playback restarts by deactivating and
 * then reactivating its GameObject, and stopping deactivates it again. IsPlaying lets pools such
 * as EffectManager tell idle instances from busy ones.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    private ParticleSystem particle;            // エフェクトを再生するコンポーネント

    // 初期化
    protected virtual void Init()
    {
        particle = GetComponent<ParticleSystem>();

        // もしparticleが無かったら子から探す
        if (particle == null)
        {
            // The true argument also searches inactive children.
            particle = GetComponentInChildren<ParticleSystem>(true);
        }

        // エフェクトを非アクティブにしておく
        particle.gameObject.SetActive(false);
    }

    // エフェクトを再生する
    public virtual void Play(float delay = 0)
    {
        if (particle.isPlaying)
        {
            return;
        }

        Invoke("PlayEffect", delay);
    }

    private void PlayEffect()
    {
        particle.gameObject.SetActive(false);
        particle.playOnAwake = true;
        // With playOnAwake set, reactivating the GameObject restarts the system from the
        // beginning.
        particle.gameObject.SetActive(true);
    }

    // エフェクトを一時停止する
    public void PauseEffect()
    {
        // trueは、子のオブジェクトも停止させるかどうか
        particle.Pause(true); 
    }

    // エフェクトを停止する
    public void StopEffect()
    {
        // trueは、子のオブジェクトも停止させるかどうか
        particle.Stop(true);
        // The effect stays hidden until PlayEffect reactivates it.
        particle.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    /// <summary>
    /// エフェクトを再生中かを判定する
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        return particle.isPlaying;
    }
}
