using System.Collections.Generic;

namespace LMWidgets {
  /// <summary>
  /// The data side that widgets of one type pair with: it hands each registered widget its
  /// current value.
  /// </summary>
  public abstract class DataBinder<WidgetType, PayloadType>
      where WidgetType : IDataBoundWidget<WidgetType, PayloadType> {
    private List<WidgetType> m_widgets = new List<WidgetType>();

    public abstract PayloadType GetCurrentData();

    public void RegisterWidget(WidgetType widget) {
      m_widgets.Add(widget);
      widget.RegisterDataBinder(this);
      widget.SetWidgetValue(GetCurrentData());
    }

    public void UnregisterWidget(WidgetType widget) {
      m_widgets.Remove(widget);
      widget.UnregisterDataBinder();
    }

    public void UpdateWidgets() {
      foreach (WidgetType widget in m_widgets) {
        widget.SetWidgetValue(GetCurrentData());
      }
    }
  }
}
