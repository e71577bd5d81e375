/*
 * Interpolates between two Euler-angle rotations through quaternions, so wrapping angles such as
 * 350 and 10 degrees blend through 0, not 180.
 */
using UnityEngine;

public class GachaUtility {

    static Vector3 Lerp(Vector3 start, Vector3 end, float time) { 
        Quaternion startQuaternion = new Quaternion();
	    Quaternion endQuaternion = new Quaternion();
	    startQuaternion.eulerAngles = start;
	    endQuaternion.eulerAngles = end;
	    Quaternion tempQuaternion = Quaternion.Lerp(startQuaternion, endQuaternion, time);
	    return tempQuaternion.eulerAngles;
    }
}
