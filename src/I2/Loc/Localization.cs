/*
 * Serializable localization types. EventCallback sends a named message, TermData holds
 * per-language strings for a term, and LanguageData names a language and its code.
 */
using System;
using UnityEngine;


namespace I2.Loc
{
	#region StructEventCallback

	[Serializable]
	public class EventCallback
	{
		public MonoBehaviour	Target;
		public string			MethodName = string.Empty;
		/// <summary>
		/// Does nothing when Target is unset or destroyed. A target without the method is ignored.
		/// </summary>
		public void				Execute( UnityEngine.Object Sender=null) 	{if (Target) Target.SendMessage (MethodName, Sender, SendMessageOptions.DontRequireReceiver );}
	}

	#endregion

	#region Data_Structures

	[Serializable]
	public class TermData
	{
		public eTermType TermType;
		public string    Term = string.Empty;
		public string	 Description = string.Empty;
		public string[]	 Languages = new string[0];
	}

	[Serializable]
	public class LanguageData
	{
		public string Name;
		public string Code;
		[NonSerialized]
		public bool Compressed;
	}

	#endregion

}
