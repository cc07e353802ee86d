/*
 * Gives scripts one SoundManager through Instance, which looks up the scene's object on first use
 * and is cleared in OnDestroy, so a new scene's manager is found afresh, or null if the scene has
 * none. PlayBGM and PlaySE take indexes into the clip arrays the scene assigns, and an index
 * outside an array throws.
 */
using UnityEngine;

/// <summary>
/// BGMとSEを鳴らす
/// </summary>
public class SoundManager : MonoBehaviour
{
    // 唯一の実体へのポインタ
    private static SoundManager instance;

    // BGMを鳴らすコンポーネント
    public AudioSource bgmSource;
    // SEを鳴らすコンポーネント
    public AudioSource seSource;
    // BGMの配列
    public AudioClip[] bgmClips;
    // SEの配列
    public AudioClip[] seClips;

    /// <summary>
    /// 唯一のクラスにアクセスする
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundManager>();
            }

            return instance;
        }
    }

    private void OnDestroy()
    {
        // シーンが切り替わったらinstanceにnullを代入
        instance = null;
    }

    // 指定した番号のBGMを流す
    public void PlayBGM(int index)
    {
        bgmSource.clip = bgmClips[index];
        bgmSource.Play();
    }

    // BGMを止める
    public void StopBGM()
    {
        bgmSource.Stop();
    }

    // 指定した番号のSEを鳴らす
    public void PlaySE(int index)
    {
        seSource.PlayOneShot(seClips[index]);
    }
}
