/*
 * Value-type pair of string ID and Token, both null until assigned.
 */
using UnityEngine;

namespace LANVAREX
{
	public struct AnalyticsInfo{
		public string ID;
		public string Token;
	}
}
