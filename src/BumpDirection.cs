/*
 * Names the eight directions of a bump: four sides, then four corners.
 */
using UnityEngine;

public enum BumpDirection
{
  Down = 0,
  Left,
  Right,
  Up,
  CornerUL,
  CornerUR,
  CornerDL,
  CornerDR

}
