/*
 * Static helpers over Unity's touch input, addressing a touch either by its index in this frame's
 * list or by a finger id that follows one touch across frames.
 */
using UnityEngine;

public class InputWrapper
{
    public const int NONE_FINGER_ID = -1;

    public static int touchCount
    {
        get{
            return Input.touchCount;
        }
    }

    /// <summary>
    /// index must lie in 0..touchCount-1.
    /// </summary>
    public static int GetFingerId(int index)
    {
        return Input.GetTouch(index).fingerId;
    }

    // 指定したIDの指が有効か調べる
    public static bool IsFinger(int fingerId){
        for(int i = 0; i < Input.touchCount; ++i){
            if(Input.GetTouch(i).fingerId == fingerId){
                return true;
            }
        }
        return false;
    }
    // 指定したIDの指の座標
    public static Vector2 GetFingerPosition(int fingerId)
    {
        for(int i = 0; i < Input.touchCount; ++i){
            if(Input.GetTouch(i).fingerId == fingerId){
                return Input.GetTouch(i).position;
            }
        }
        // An id absent from this frame's touches logs an error and yields Vector2.zero.
        Debug.LogError("そんなフィンガーはない:"+fingerId);
        return Vector2.zero;
    }
    // 指定したIDの指の状態
    public static TouchPhase GetFingerPhase(int fingerId){
        for(int i = 0; i < Input.touchCount; ++i){
            if(Input.GetTouch(i).fingerId == fingerId){
                return Input.GetTouch(i).phase;
            }
        }
        // A missing id reads as Canceled, so a finger that has vanished looks like an ended touch.
        Debug.LogError("そんなフィンガーはない:"+fingerId);
        return TouchPhase.Canceled;
    }

	public static TouchPhase GetTouchPhase( int index )
	{
		return Input.GetTouch( index ).phase;
	}
	public static Vector2 GetTouchPosition( int index )
	{
		return Input.GetTouch(index).position;
	}

}
