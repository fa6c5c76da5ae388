/*
 * Caches five scene group objects found by name and lets callers read or replace them. Each getter
 * searches the scene again when its cached reference is null. Unity's null comparison also treats
 * destroyed objects as null, so a destroyed group is found again on the next read.
 */
using LANVAREX;

using UnityEngine;

namespace LANVAREX {
	public class Groups : Singleton<Groups> {
		/// <summary>
		/// These initializers run when an instance is constructed, so a group missing from the
		/// scene at that moment stays null until its first read.
		/// </summary>
		GameObject PCGroup = GameObject.Find("PCGroup");
		GameObject NPCGroup = GameObject.Find("NPCGroup");
		GameObject ITEMGroup = GameObject.Find("ITEMGroup");
		GameObject BARRICADEGroup = GameObject.Find("BARRICADEGroup");
		GameObject EVENTGroup = GameObject.Find("EVENTGroup");
		
		/// <value>
		/// The GET PCGroup.
		/// </value> 
		public GameObject GETPCGroup {
			get {
				if (PCGroup == null) 
				{
					PCGroup = GameObject.Find("PCGroup");	
				}
				return PCGroup;
			}
			// A value set here is returned until it becomes null; setting null makes the next read
			// search by name again.
			set {
				PCGroup = value;
			}
		}
		
		public GameObject GETNPCGroup {
			get {
				if (NPCGroup == null) 
				{
					NPCGroup = GameObject.Find("NPCGroup");	
				}
				return NPCGroup;
			}
			set {
				NPCGroup = value;
			}
		}
		
		public GameObject GETITEMGroup {
			get {
				if (ITEMGroup == null) 
				{
					ITEMGroup = GameObject.Find("ITEMGroup");
				}
				return ITEMGroup;
			}
			set {
				ITEMGroup = value;
			}
		}
		
		public GameObject GETBARRICADEGroup {
			get {
				if (BARRICADEGroup == null) 
				{
					BARRICADEGroup = GameObject.Find("BARRICADEGroup");
				}
				return BARRICADEGroup;
			}
			set {
				BARRICADEGroup = value;
			}
		}
		
		public GameObject GETEVENTGroup {
			get {
				if (EVENTGroup == null) 
				{
					EVENTGroup = GameObject.Find("EVENTGroup");
				}
				return EVENTGroup;
			}
			set {
				EVENTGroup = value;
			}
		}
	}
}
