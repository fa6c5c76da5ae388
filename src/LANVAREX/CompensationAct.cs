/*
 * CompensationAct pairs a list of CompensationType kinds with three integers; the list starts
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LANVAREX
{
	public enum CompensationType
	{
		ATK, 
		HP,
		SP,
		Coin,
		Gold
	}


	public struct CompensationAct
	{
		public List<CompensationType> typeList;
		
		public int CompensationValue;

		public int timeReward;
		public int value;
	}
}
