using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 辞典の情報を保存しておくクラス
/// </summary>
[System.Serializable]
public class DictionaryData {
	public int adultId;//たまごID
	public int eatCount;//たまご食べた回数
	/// <summary>
	/// Holds voice ids already heard for this egg, checked before a voice-line button is enabled.
	/// </summary>
	public List<int> SayIdentitySerif;//特定のたまごにアサインされた特定のセリフを記録する
}
