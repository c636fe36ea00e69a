/*
 * Empty Unity component; its Awake, Start, OnDestroy and OnApplicationQuit hooks do nothing.
 */
using UnityEngine;

public class HWStarter : MonoBehaviour
{
  private void Awake()
  {
  }

  private void OnApplicationQuit()
  {
  }

  private void OnDestroy()
  {
  }

  private void Start() {

  }
}
