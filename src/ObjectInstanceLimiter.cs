using System.Collections.Generic;
using UnityEngine;

public class ObjectInstanceLimiter : MonoBehaviour
{
  /// <summary>
  /// How much same instances allowed.
  /// </summary>
  public int m_MaxCount = 10;

  /// <summary>
  /// It contains same instances.
  /// </summary>
  public List<GameObject> m_FruitList = new List<GameObject>();

  /// <summary>
  /// Spawners call this each time they copy themselves.
  /// </summary>
  public void AddInstance(GameObject g)
  {
    m_FruitList.Add(g);

    // Past the limit the oldest copy goes.
    if (m_FruitList.Count > m_MaxCount)
    {
      Destroy(m_FruitList[0]);
      m_FruitList.RemoveAt(0);
    }
  }
}
