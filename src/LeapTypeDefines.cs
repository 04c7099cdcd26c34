/// <summary>
/// Enumerates device kinds and recorder states with fixed integer values.
/// </summary>
public enum LeapDeviceType
{
  Invalid = 0,
  Peripheral = 1,
  Dragonfly = 2,
}

public enum RecorderState
{
  Stopped,
  Paused,
  Recording,
  Playing
}
