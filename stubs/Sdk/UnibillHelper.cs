// Stand-in for the Unibill billing SDK wrapper: no store here. SetUp records the host object.
using UnityEngine;

public static class UnibillHelper
{
    public static GameObject host { get; private set; }
    public static void SetUp(GameObject go) { host = go; }
}
