/*
 * Exercises LMWidgets data binding with a small Slider widget and a Volume binder that returns its
 * stored level. The test checks that registering hands the slider its binder and the current
 * value, that UpdateWidgets pushes new values, and that an unregistered slider no longer receives
 * them.
 */
using System;
using LMWidgets;
using Xunit;

public class WidgetTests
{
	class Slider : IDataBoundWidget<Slider, float>, AnalogInteractionHandler<float>
	{
		public DataBinder<Slider, float> binder;
		public float value;
		public event EventHandler<EventArg<float>> StartHandler, EndHandler, ChangeHandler;

		public void RegisterDataBinder (DataBinder<Slider, float> dataBinder) => binder = dataBinder;
		public void UnregisterDataBinder () => binder = null;

		/// <summary>
		/// Stores the value and raises ChangeHandler, which is how the test sees each push from the
		/// binder.
		/// </summary>
		public void SetWidgetValue (float newValue)
		{
			value = newValue;
			ChangeHandler?.Invoke (this, new EventArg<float> (newValue));
		}
	}

	class Volume : DataBinder<Slider, float>
	{
		public float level;

		public override float GetCurrentData () => level;
	}

	[Fact]
	public void Widget_IsRegistered_GivenValues_AndUnregistered ()
	{
		Volume volume = new Volume { level = 0.3f };
		Slider slider = new Slider ();
		float reported = 0f;
		slider.ChangeHandler += (sender, change) => reported = change.CurrentValue;
		volume.RegisterWidget (slider);
		Assert.Same (volume, slider.binder);
		// Registering alone delivered 0.3, with no UpdateWidgets call yet.
		Assert.Equal (0.3f, reported);
		volume.level = 0.7f;
		volume.UpdateWidgets ();
		Assert.Equal (0.7f, slider.value);
		volume.UnregisterWidget (slider);
		Assert.Null (slider.binder);
		volume.level = 0.1f;
		volume.UpdateWidgets ();
		// Still 0.7, because the unregistered slider never got 0.1.
		Assert.Equal (0.7f, reported);
	}
}
