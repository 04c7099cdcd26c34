namespace LMWidgets {
  /// <summary>
  /// Carries the value that an interaction event reports.
  /// </summary>
  public class EventArg<T> : System.EventArgs {
    public T CurrentValue { get; private set; }

    public EventArg(T currentValue) {
      CurrentValue = currentValue;
    }
  }
}
