/// <summary>
/// Item base stat info.
/// 아이템 스탯 정보
/// 유니코드 : UTF-8
/// </summary>
using UnityEngine;
using LANVAREX;

/// <summary>
/// Base for pick-ups: the value comes from the item table, and touching the item collects it.
/// </summary>
public class ItemBaseStatInfo : MapObjectInfo
{
	/// <summary>
	/// 증가 수치
	/// </summary>
	protected int m_iAddValue;
	
	/// <summary>
	/// 멈추는지
	/// </summary>
	private bool	 isStop = false;
	
	/// <summary>
	/// 현재 위치
	/// </summary>
	private Vector3 currentPos;

	/// <summary>
	/// 초기화 처리
	/// </summary>
	public override void Initialize( )
	{
		base.Initialize();
		
		// The table key is the object name with "Item_" removed; when there is no entry,
		// m_iAddValue keeps its previous value.
		ItemInfo iteminfo = UnitySingleton<DataManager>.instance.GetItemInfo(this.name.Replace("Item_", string.Empty));
		if(iteminfo != null)
		{	
			// Index 1 of miValue holds the amount, so the array needs at least two entries.
			m_iAddValue = iteminfo.miValue[1];
		}
	}
	
	/// <summary>
	/// 게임오브젝트 보여짐 처리
	/// </summary>
	public override void ShowObject()
	{
		base.ShowObject();
		
		// Reset on every show, so a pooled item that was stopped moves normally again.
		isStop = false;
	}
	
	/// <summary>
	/// 아이템 획득시
	/// </summary>
	protected virtual void GetItem()
	{
		// Hidden first, so the item is collected once before subclasses apply the effect.
		HideObject(true);
	}
	
	/// <summary>
	/// 게임오브젝트와 충돌시
	/// </summary>
	/// <param name='go'>
	/// 게임오브젝트
	/// </param>
	protected override void TriggerEnterEventBody(GameObject go)
	{
		GetItem();
	}
	
	/// <summary>
	/// 업데이트 처리
	/// </summary>
	protected override void Update()
	{
		if( isStop )
		{
			// While stopped, x scrolls left at the flow speed and y stays where it is.
			currentPos.x -= FlowSpeed.flowTranslateSpeed * Time.deltaTime * FlowSpeed.flowSpeedMultiple;
			
			Position = Vector3.right * currentPos.x + Vector3.up * Position.y;
		}
		else
		{
			base.Update();
		}
	}
	
	/// <summary>
	/// 멈춤
	/// </summary>
	public virtual void StopPosition()
	{
		if( !isStop )
		{
			// Only the first call takes the position, so repeated calls don't reset it.
			isStop = true;
			currentPos = transform.position;
		}
	}
}
