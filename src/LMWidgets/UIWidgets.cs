/*
 * Declares contracts for widgets that a DataBinder drives with a payload value, event sets for
 * start and end of an interaction, plus change for analog input, and a physics state enum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LMWidgets {
  /// <summary>
  /// The self-referencing constraint ties each binder to the concrete widget type implementing this
  /// interface.
  /// </summary>
  public interface IDataBoundWidget<WidgetType, PayloadType>
      where WidgetType : IDataBoundWidget<WidgetType, PayloadType> {
    void RegisterDataBinder(DataBinder<WidgetType, PayloadType> dataBinder);
    void UnregisterDataBinder();
    void SetWidgetValue(PayloadType value);
  }

  public interface BinaryInteractionHandler<T> {
    event System.EventHandler<EventArg<T>> StartHandler;
    event System.EventHandler<EventArg<T>> EndHandler;
  }

  public interface AnalogInteractionHandler<T> : BinaryInteractionHandler<T> {
    event System.EventHandler<EventArg<T>> ChangeHandler;
  }

  public enum LeapPhysicsState {
    Interacting,
    Reflecting,
    Disabled
  }
}
