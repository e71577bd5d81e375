/*
 * Keeps one static stack of back actions. Each action either sends a message to a target object or
 * calls a delegate, and back presses pop and run the newest one. A stopper entry starts a layer:
 * adding a new stopper first discards entries down to and including the previous stopper.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BackButtonDispatcher
{
	/// <summary>
	/// Lets the Escape handler work while blocking panels are up; Clear resets it.
	/// </summary>
	public static bool bTempoTemporarilyEffective	= false;
	
	public delegate void BackDelegate();

	private static Stack<MessageInfo> mMessageStack;

	public static Stack<MessageInfo> MessageStack
	{
		get 
		{
			// Created on first use, so callers never get a null stack.
			if ( mMessageStack == null ){ mMessageStack = new Stack<MessageInfo>(); }
			return mMessageStack;
		}
	}

	[Serializable]
	public class MessageInfo
	{
		enum eMode
		{
			MESSAGE,
			DELEGATE,
		}
		
		eMode			mode = eMode.MESSAGE;
		public GameObject target;
		public string message;
		BackDelegate backDelegate = null;
		public bool stopperFlag;

		public MessageInfo( GameObject _target, string _message, bool _stopperFlag = false )
		{
			target = _target;
			message = _message;
			mode = eMode.MESSAGE;
			stopperFlag = _stopperFlag;
		}
		
		public MessageInfo( BackDelegate _backDelegate, bool _stopperFlag = false )
		{
			backDelegate = _backDelegate;
			mode = eMode.DELEGATE;
			stopperFlag = _stopperFlag;
		}
		
		public void Execute()
		{
			switch( mode )
			{
				case eMode.MESSAGE :
					// The target needs a parameterless method with this name.
					target.SendMessage( message );
					break;
				
				case eMode.DELEGATE :
					backDelegate();
					break;
			}
		}
	}

	//======================================================
	//変数入れる
	//======================================================
	public static void Add( GameObject target, string message, bool stopperFlag = false )
	{
		// A stopper first clears back to the previous stopper, so it opens a fresh layer.
		if ( stopperFlag ) PopToStopper();

		MessageStack.Push( new MessageInfo( target, message, stopperFlag ) );
	}

	public static void Add( BackDelegate backDelegate, bool stopperFlag = false )
	{
		if ( stopperFlag )  PopToStopper();
		
		MessageStack.Push( new MessageInfo( backDelegate, stopperFlag ) );
	}

	public static void PopToStopper()
	{
		MessageInfo messageInfo;

		// Pops until the stack is empty or a stopper has been popped; the stopper is removed too.
		// Example, listed from the top: A, S1, B leaves only B.
		while ( MessageStack.Count > 0 && ( messageInfo = MessageStack.Pop() ) != null ){ if ( messageInfo.stopperFlag ) break; }
	}

	//==========================================================================================================================
	//私達の使う戻るボタンのPopだけど戻るボタンで戻るような処理を実行するためのもの
	//==========================================================================================================================
	public static void PopAndExecute()
	{
		if ( MessageStack.Count > 0 )
		{
			MessageInfo msgInfo = MessageStack.Pop();
			msgInfo.Execute();
		}
		else
		{
			// An empty stack only logs; nothing else happens.
			Debug.Log( "QuitOrder" );
		}
	}

	public static void Pop()
	{
		// Drops the top entry without running it; an empty stack is a no-op.
		if ( MessageStack.Count > 0 ){ MessageStack.Pop(); }
	}

	//============================================================================================
	//スペシャルに強制削除ザンッ
	//============================================================================================
	public static void Clear()
	{
		bTempoTemporarilyEffective	= false;
		MessageStack.Clear();
	}
	
	public static int Count()
	{
		return MessageStack.Count;
	}
}
