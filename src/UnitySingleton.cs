/*
 * Gives each component type T one shared instance, either found in the scene or created on first
 * access, and keeps it across scene loads unless a subclass turns that off. Duplicates are
 * destroyed in Init or OnDestroy, and no new instance is created once the application starts
 * quitting.
 */
using System;
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
{
  public static bool canCreate = true;
  private static T m_Instance;
  public int InstanceID;
  protected bool isUseDontDestroyOption = true;

  public static T instance
  {
    get
    {
      // A found instance is registered through Init at once; a newly created one is registered
      // later, when Unity calls its Start.
      if ((UnityEngine.Object) UnitySingleton<T>.m_Instance == (UnityEngine.Object) null)
      {
        UnitySingleton<T>.m_Instance = UnityEngine.Object.FindObjectOfType(typeof (T)) as T;
        if ((UnityEngine.Object) UnitySingleton<T>.m_Instance == (UnityEngine.Object) null)
        {
          // canCreate goes false in OnApplicationQuit, so access during shutdown returns null and
          // logs an error instead of building a new object.
          if (UnitySingleton<T>.canCreate)
            UnitySingleton<T>.m_Instance = new GameObject(typeof (T).ToString(), new Type[1]{ typeof (T) }).GetComponent<T>();
          if ((UnityEngine.Object) UnitySingleton<T>.m_Instance == (UnityEngine.Object) null)
            UnityEngine.Debug.LogError((object) ("Immortal Instance Init ERROR - " + typeof (T).ToString()));
        }
        else
          UnitySingleton<T>.m_Instance.Init();
      }
      return UnitySingleton<T>.m_Instance;
    }
  }

  /// <summary>
  /// These hide the Component properties and stay null until Init runs for this component, so they
  /// are still null inside Awake.
  /// </summary>
  public new Transform transform { get; private set; }

  public new GameObject gameObject { get; private set; }

  public virtual void Awake()
  {
    this.AwakeInit();
    // Subclasses turn this off by setting isUseDontDestroyOption to false before this base Awake
    // runs.
    if (!this.isUseDontDestroyOption)
      return;
    UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object) ((Component) this).gameObject);
  }

  protected virtual void AwakeInit()
  {
  }

  public virtual void Start()
  {
    this.Init();
  }

  /// <summary>
  /// A component registers when the slot is empty or already holds it; any other is a duplicate
  /// and is destroyed.
  /// </summary>
  protected virtual void Init()
  {
    if ((UnityEngine.Object) UnitySingleton<T>.m_Instance == (UnityEngine.Object) null || (UnityEngine.Object) UnitySingleton<T>.m_Instance == (UnityEngine.Object) this)
    {
      this.transform = ((Component) this).transform;
      this.gameObject = ((Component) this).gameObject;
      this.InstanceID = ((UnityEngine.Object) this).GetInstanceID();
      UnitySingleton<T>.m_Instance = this as T;
    }
    else
    {
      if (!((UnityEngine.Object) UnitySingleton<T>.m_Instance != (UnityEngine.Object) this))
        return;
      UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
    }
  }

  protected virtual void OnDestroy()
  {
    // A component that is not the registered instance takes its GameObject with it when destroyed.
    if (!((UnityEngine.Object) UnitySingleton<T>.m_Instance != (UnityEngine.Object) this))
      return;
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
  }

  public virtual void OnApplicationPause()
  {
  }

  public virtual void OnApplicationQuit()
  {
    UnitySingleton<T>.canCreate = false;
  }
}
