/*
 * Sends a debug request carrying a user id and a count to the server, and keeps the outcome in
 * static fields. Request clears the old result, starts the web call and registers the optional
 * callback. IsFinishResServer, the completion handler, parses the reply and updates the user data
 * on success or stores the error message. It then runs and removes the callbacks and frees the
 * request.
 */
using UnityEngine;

public class DebugServer : MonoBehaviour
{
    private class receiveData
    {
        public string result = "FAILED";
        public string user_data;
    }
    
    /// <summary>
    /// 0 means no request is pending; only one request is tracked at a time.
    /// </summary>
    static uint mWwwGid = 0;
    static bool mIsSuccess;
    static string mErrorMessage;
    
    public static bool IsSuccess()
    {
        return mIsSuccess;
    }
    
    public static string GetErrorMessage()
    {
        return mErrorMessage;
    }
    
    public static void Request( string guid, int add_count, ServerResult.OnFinished _onfinished )
    {
        mErrorMessage = null;
        mIsSuccess = false;
        
		CWww.Param[] paramArrays = new CWww.Param[] {
			new CWww.Param("uid", guid ),
			new CWww.Param("add_count", add_count.ToString() )
		};
		
		mWwwGid = CWww.Request( Constants.SERVER_NAME + "debug/user/dbg_send", paramArrays, IsFinishResServer );
		
		if ( _onfinished != null ){ ServerResult.AddOnFinished( mWwwGid, _onfinished ); }
    }
    
    public static void IsFinishResServer()
    {
        if( mWwwGid == 0 ){  return; }
        if( !CWww.IsFinished( mWwwGid ) ){ return; }
        
        string text = CWww.GetText( mWwwGid );
        if( ServerResult.IsSuccess( text ) )
        {
            receiveData setData = MiniJsonWrapper.ToObject<receiveData>( text );
            // ユーザーデータ更新
            UserServer.SetUserData( setData.user_data );
			mIsSuccess = true;
        }
        else
        {
            mErrorMessage = ServerResult.GetErrorMessage( text );
        }
		
		// 初期化処理
		ServerResult.ExecutionOnFinish( mWwwGid );
		ServerResult.RemoveOnFinished( mWwwGid );
		CWww.Kill( mWwwGid );
		mWwwGid = 0;
    }

}
