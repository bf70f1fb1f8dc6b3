// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch input component, plain.
namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : UnityEngine.MonoBehaviour
    {
        public static EasyTouch instance;
        void Awake() { instance = this; }
    }
}
