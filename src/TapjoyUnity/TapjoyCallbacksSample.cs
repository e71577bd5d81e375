/*
 * Subclasses the runtime callback base and answers the user-id request with an empty string, so
 * this sample never supplies a user id.
 */
using UnityEngine;

//=========================================================================================================
/*!
 * @brief ネイティブSDKからのメッセージを受け取る
*/
//=========================================================================================================
namespace TapjoyUnity
{
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		public override string GetFyberUserId()
		{
			return string.Empty;
		}
	}
	
}
