/*
 * Holds read-only position and scale constants for the home screen: left and right idle positions
 * for the kitchen and table, Manaita, Frypan, Nabe and Microwave zoom targets, and the unzoomed
 * main view.
 */
using UnityEngine;

//zoom to するためのtransform データ

/**
 * ホーム画面のIDLE状態に戻る用
 */
public class ConstantsMoveLRTransforms{

	/// <summary>
	/// The left positions offset x by 640 for the kitchen and 600 for the table; the right
	/// positions are the origin.
	/// </summary>
	public static readonly Vector3 LEFT_IDLE_KITCHEN_POS = new Vector3(640f,0f,0f);
	public static readonly Vector3 RIGHT_IDLE_KITCHEN_POS = new Vector3(0f,0f,0f);

	public static readonly Vector3 LEFT_IDLE_TABLE_POS = new Vector3(600f,0f,0f);
	public static readonly Vector3 RIGHT_IDLE_TABLE_POS = new Vector3(0f,0f,0f);

}

/**
 * コンロZoom用の定数を集める.
 */
public class ConstantsZoomTransforms{
	//まな板
	public static readonly Vector3 ManaitaZoomPos = new Vector3(727.0f, -391.0f, 0.0f);
	/// <summary>
	/// Each zoom scales x and y by 3 and keeps z at 1; MainPos and MainScale give zero offset and
	/// unit scale.
	/// </summary>
	public static readonly Vector3 ManaitaZoomScale = new Vector3(3, 3, 1);

	//フライパン
	public static readonly Vector3 FrypanZoomPos = new Vector3(97.0f, -554.0f, 0.0f);
	public static readonly Vector3 FrypanZoomScale = new Vector3(3, 3, 1);
	
	//鍋
	public static readonly Vector3 NabeZoomPos = new Vector3(-401.0f, -632.0f, 0.0f);
	public static readonly Vector3 NabeZoomScale = new Vector3(3, 3, 1);
	
	//電子レンジ
	public static readonly Vector3 MicrowavePos = new Vector3(-119.0f, 0.0f, 0.0f);
	public static readonly Vector3 MicrowaveScale = new Vector3(3, 3, 1);

	public static readonly Vector3 MainPos = Vector3.zero;
	public static readonly Vector3 MainScale = Vector3.one;
}
