/*
 * Holds one touch, whether it moved, and its colliders.
 */
using UnityEngine;
using System.Collections;

public class Finger
{
  public Touch touch;
  public bool moved;
  public ArrayList colliders = new ArrayList();
}
