// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: アニメーターの状態
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // 状態は int パラメータの値で決まる
    public class Animator : Component
    {
        // ホストが決める: 値ごとの状態名、一度だけ再生する状態の長さ（0 はループ）、ビヘイビア
        public string[] states;
        public float[] lengths;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        int state, next;
        float time;

        public string stateName => states[state];

        /// <summary>
        /// The parameter name is ignored here, so any SetInteger call sets the next state, whereas
        /// Unity stores the value under that name and lets the controller's transitions decide the
        /// state.
        /// </summary>
        public void SetInteger(string name, int value) => next = value;

        // bool パラメータで変わる状態はない
        public void SetBool(string name, bool value)
        {
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();

        // 一度だけの状態は長さが過ぎたら最初の状態へ戻る
        internal void Tick()
        {
            time += Time.deltaTime;
            if (next == state && lengths[state] > 0 && time >= lengths[state])
            {
                next = 0;
            }
            if (next == state)
            {
                return;
            }
            behaviours.ForEach(b => b.OnStateExit(this, new AnimatorStateInfo { name = states[state] }, 0));
            state = next;
            time = 0;
            behaviours.ForEach(b => b.OnStateEnter(this, new AnimatorStateInfo { name = states[state] }, 0));
        }
    }
}
