// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton UI renderer whose animation durations are set by view builders.
namespace Spine
{
    public class AnimationState
    {
        public float TimeScale = 1;
        public float Duration;
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => new TrackEntry { AnimationEnd = Duration };
    }

    public class TrackEntry { public float AnimationEnd; }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.MonoBehaviour
    {
        public AnimationState AnimationState = new AnimationState();
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SpineAnimationAttribute : System.Attribute { }
}
