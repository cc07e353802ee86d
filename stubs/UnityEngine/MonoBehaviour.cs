// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: スクリプトとフレーム
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        bool awoken;
        internal bool started;

        internal bool alive => !gameObject.destroyed && gameObject.activeInHierarchy;

        internal override void Activated()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
        }

        // 名前でメソッドを呼ぶ（基底クラスの private も探す）
        internal void Send(string methodName, object argument = null)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                for (System.Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(methodName, Members);
                }
                methods[(GetType(), methodName)] = method;
            }
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        // 最初の yield まで進め、あとは 1 フレームに 1 歩
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever a step yields is ignored, so yield return new WaitForSeconds(2) waits one
            // frame here, whereas Unity waits two seconds.
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }
    }

    // フレームを回す（ホストが呼ぶ）
    public static class Engine
    {
        static int frame;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(MonoBehaviour script, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static HashSet<GameObject> doomed = new HashSet<GameObject>();

        internal static float time => frame * Time.deltaTime;

        // シーンのアクティブなオブジェクトにあるコンポーネント
        internal static List<T> All<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Frame()
        {
            frame++;
            Input.Next();
            foreach (MonoBehaviour script in All<MonoBehaviour>())
            {
                if (!script.started && script.alive)
                {
                    script.started = true;
                    script.Send("Start");
                }
            }
            Triggers();
            foreach (MonoBehaviour script in All<MonoBehaviour>())
            {
                if (script.started && script.alive)
                {
                    script.Send("Update");
                }
            }
            foreach (var call in invokes.Where(call => call.at <= time + 0.0001f).ToList())
            {
                invokes.Remove(call);
                if (!call.script.gameObject.destroyed)
                {
                    call.script.Send(call.method);
                }
            }
            foreach (var step in routines.ToList())
            {
                if (step.script.gameObject.destroyed || !step.routine.MoveNext())
                {
                    routines.Remove(step);
                }
            }
            All<Animator>().ForEach(animator => animator.Tick());
            All<ParticleSystem>().ForEach(particle => particle.Tick());
            doomed.ToList().ForEach(Kill);
            doomed.Clear();
            if (SceneManager.next != null)
            {
                Load(SceneManager.next);
            }
        }

        // 今のシーンを消して、ホストの組み立て処理で作り直す
        public static void Load(string sceneName)
        {
            SceneManager.next = null;
            GameObject.scene.ToList().ForEach(Kill);
            invokes.Clear();
            routines.Clear();
            SceneManager.builder(sceneName);
        }

        static void Kill(GameObject target)
        {
            target.transform.parent?.children.Remove(target.transform);
            foreach (GameObject g in target.Tree().Where(g => !g.destroyed))
            {
                g.destroyed = true;
                GameObject.scene.Remove(g);
                // OnDestroy goes to every script on the object, even one never awoken because its
                // object was never active; Unity calls OnDestroy only on objects that have been
                // active.
                g.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send("OnDestroy"));
            }
        }

        // 重なったトリガーに、最初のフレームは OnTriggerEnter、次からは OnTriggerStay を両方へ送る
        static void Triggers()
        {
            List<Collider> colliders = All<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.Overlaps(b))
                    {
                        string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        now.Add((a, b));
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send(message, b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => script.Send(message, a));
                    }
                }
            }
            // Pairs that stop overlapping are simply dropped; no OnTriggerExit is sent, unlike
            // Unity, which sends it when two colliders separate.
            touching = now;
        }
    }
}
