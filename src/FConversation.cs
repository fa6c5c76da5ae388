/*
 * Three commands forward equipment-list events to the UICreateEquipmentListPanel passed in at
 * construction: a clicked item, a request to finalize the selection, and a final selected count.
 * Each one returns the base Command result.
 */
using UnityEngine;

using LANVAREX;

public class CreateEquipmentListClick : Command
{
	UICreateEquipmentListPanel equipListPanel;

	public CreateEquipmentListClick( UICreateEquipmentListPanel listEquipPanel )
	{
		if( listEquipPanel != null ) equipListPanel = listEquipPanel;
	}

	public override bool Excute (object arg)
	{
		// arg must be the clicked GameObject, because any other type makes this cast throw.
		equipListPanel.SelectItem( (GameObject)arg );
		return base.Excute (arg);
	}
}

public class CreateEquipmentListSort : Command
{
	UICreateEquipmentListPanel equipListPanel;

	public CreateEquipmentListSort( UICreateEquipmentListPanel listEquipPanel )
	{
		if( listEquipPanel != null ) equipListPanel = listEquipPanel;
	}

	public override bool Excute ()
	{
		// This is the only Excute that checks for a null panel.
		if( equipListPanel != null ) equipListPanel.ExternalFinalSelectedEquipment();
		return base.Excute ();
	}
}

public class CreateEquipmentListFinalSelectedNumber : Command
{
	UICreateEquipmentListPanel equipListPanel;

	public CreateEquipmentListFinalSelectedNumber( UICreateEquipmentListPanel listEquipPanel )
	{
		if( listEquipPanel != null ) equipListPanel = listEquipPanel;
	}

	public override bool Excute (object arg)
	{
		// arg must be a boxed int, because unboxing throws on null or on any other type.
		equipListPanel.SetFinalSelectItemNumber( (int)arg );
		return base.Excute (arg);
	}
}
