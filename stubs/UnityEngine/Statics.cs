// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: 時間・入力・ログ・乱数・リソース・終了・シーン
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, unlike Unity, where it is the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        Space,
        X,
        Z
    }

    public static class Input
    {
        // ホストが決める: 次のフレームで押されているキー
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void Next()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);

        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));

        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);

        public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !now.Contains(key);

        // 左右の矢印キーから -1, 0, 1
        public static float GetAxis(string axisName) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object => prefabs.GetValueOrDefault(path) as T;

        // ホスト用: プレハブを登録する（シーンからは外れ、動かない）
        public static void Add(string path, GameObject prefab)
        {
            GameObject.scene.RemoveAll(g => prefab.Tree().Contains(g));
            prefabs[path] = prefab;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // ホストが決める: シーンを名前から組み立てる処理
        public static Action<string> builder;
        internal static string next;

        // フレームの終わりに読み込む
        public static void LoadScene(string sceneName) => next = sceneName;
    }
}
