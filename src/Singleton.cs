/*
 * Each closed generic type builds one TManager in its static constructor through Activator, which
 * also accepts a private constructor; the two-parameter form adds a static Hashtable of TBase
 * values keyed by int UID.
 */
using System.Collections;

public class Singleton< TManager, TBase >
{
	static Singleton()
	{
		if( instance == null )
		{
			instance		= (TManager)System.Activator.CreateInstance(typeof(TManager), true);
			hashTable		= new System.Collections.Hashtable();
		}
	}
	public static TManager 				instance					{ get ; private set; }
	public static System.Collections.Hashtable hashTable			{ get ; private set; }
	/// <summary>
	/// Hashtable.Add throws if the UID is already present.
	/// </summary>
	public void         Add(int paramUID, TBase paramBase )			{ hashTable.Add( paramUID,paramBase ); }
	/// <summary>
	/// A missing UID returns null from the Hashtable.
	/// </summary>
	public TBase        Find(int paramUID)							{ return (TBase)hashTable[paramUID]; }
	public void         Remove(int paramUID)
	{
		if (hashTable.Contains(paramUID))
		{
			hashTable.Remove(paramUID);
		}
	}
	
	public void         RemoveAll()									{ hashTable.Clear(); }
	public virtual void Update()
	{
	}
}

public class Singleton< TManager >
{
    static Singleton()
    {
        if( instance == null )
        {
            instance		= (TManager)System.Activator.CreateInstance(typeof(TManager), true);
        }
    }
    public static TManager 			instance		{ get ; private set;	}

	public virtual void Update(){}
}
