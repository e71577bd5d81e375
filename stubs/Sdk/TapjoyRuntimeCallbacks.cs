// Stand-in for the Tapjoy SDK's callback base class that the game's TapjoyCallbacksSample derives from.
namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks : UnityEngine.MonoBehaviour
    {
        public virtual string GetFyberUserId() { return string.Empty; }
    }
}
