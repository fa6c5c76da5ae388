/*
 * Calls the overridable Init from Unity's Start; subclasses override Init and Update.
 */
using UnityEngine;

public class BackGroundScrollBase : MonoBehaviour
{

  void Start()
  {
    Init();
  }

  protected virtual void Init()
  {

  }

  protected virtual void Update()
  {

  }
}
