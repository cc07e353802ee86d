// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: 箱の当たり判定
namespace UnityEngine
{
    // transform.position + center を中心とした、回転しない箱
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(Collider other) => OverlapsXZ(other) && min.y < other.max.y && other.min.y < max.y;

        internal bool OverlapsXZ(Collider other) => min.x < other.max.x && other.min.x < max.x && min.z < other.max.z && other.min.z < max.z;
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // 動かし、下にある固い（トリガーでない）コライダーの上で止まる
        public void Move(Vector3 motion)
        {
            float bottom = min.y;
            transform.position += motion;
            isGrounded = false;
            // Only downward moves are checked, so walls and ceilings never block here, unlike
            // Unity's CharacterController, which stops at any solid collider.
            if (motion.y >= 0)
            {
                return;
            }
            foreach (Collider ground in Engine.All<Collider>())
            {
                if (ground != this && ground.enabled && !ground.isTrigger && ground.max.y <= bottom + 0.001f && ground.max.y > min.y && OverlapsXZ(ground))
                {
                    transform.position += new Vector3(0, ground.max.y - min.y, 0);
                    isGrounded = true;
                }
            }
        }
    }
}
