/*
 * Base for home state objects: HomeStateManagement calls Init when the state becomes current, Step
 * once per manager Update while it stays current, and Final when it is replaced. Init finds the
 * manager in the parent hierarchy. Overrides that skip base.Init leave m_homeStateManagement
 * unset.
 */
using UnityEngine;

public class HomeStateObjectBase : GMonoBehaviour
{
	//***************************************************
	// protected変数
	//***************************************************
	protected HomeStateManagement m_homeStateManagement;
	
	//******************************************************************
	// 初期化
	//******************************************************************
	public virtual void Init()
	{
		// ステートマネージャを取得
		m_homeStateManagement = GetComponentInParent<HomeStateManagement>();
		
	}
	//******************************************************************
	// 更新（内容はステートクラスで記載すること）
	//******************************************************************
	public virtual void Step() {}
	//******************************************************************
	// 共通終了処理
	//******************************************************************
	public virtual void Final() {}
}
