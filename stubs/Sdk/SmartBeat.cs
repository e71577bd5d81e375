// Stand-in for the SmartBeat crash-report SDK's component: records that it was added; reports nothing.
namespace SmartBeat
{
    public class SmartBeatBehaviour : UnityEngine.MonoBehaviour { }
}
