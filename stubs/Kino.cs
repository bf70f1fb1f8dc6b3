// Stand-in for KinoGlitch (Kino): the analog glitch camera effect, a plain component.
namespace Kino
{
    public class AnalogGlitch : UnityEngine.MonoBehaviour { }
}
