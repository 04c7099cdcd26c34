/*
 * Declares direction and status codes plus a struct bundling direction, status and a progress
 * value for one swipe report.
 */
using UnityEngine;
using System;
using Leap;

namespace Leap
{
  namespace Util
  {
    public enum Direction {
      Invalid = 0,
      Up = 1,
      Down = 2
    }

    public enum Status {
      Invalid = 0,
      ErrorCannotAccessImages = 1,
      Idle = 2,
      SwipeBegin = 3,
      SwipeUpdate = 4,
      SwipeComplete = 5,
      SwipeAbort = 6,
      InfoQueueEmpty = 7
    }

    public struct SystemWipeInfo
    {
      public Direction Direction;
      public Status Status;
      public float Progress;
    }
  }
}
