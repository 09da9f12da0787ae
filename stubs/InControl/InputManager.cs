// Small working replacement for the InControl input library (not its code): devices with their
// controls, the device last used, detaching, and the manager component of "prefabs/InControl".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl {
	/// <summary>
	/// Only fifteen control types are defined here; InControl's own InputControlType has many more.
	/// </summary>
	public enum InputControlType {
		Action1, Action2, Start, LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		DPadUp, DPadDown, DPadLeft, DPadRight, LeftStickX, LeftStickY, RightStickX, RightStickY
	}

	/// <summary>One button or axis. A new value takes effect at the next input update;
	/// WasPressed holds for the one frame after a press.</summary>
	public class InputControl {
		private const float PRESS_THRESHOLD = 0.5f;
		private float nextValue;
		private bool lastState;

		public float Value { get; private set; }
		public bool IsPressed { get { return Math.Abs(Value) >= PRESS_THRESHOLD; } }
		public bool WasPressed { get; private set; }

		public void UpdateWithValue(float value) { nextValue = value; }

		/// <summary>True when the control was pressed or moved in this update.</summary>
		internal bool Commit() {
			bool changed = Value != nextValue;
			Value = nextValue;
			WasPressed = IsPressed && !lastState;
			lastState = IsPressed;
			return changed && nextValue != 0;
		}

		/// <summary>A control that mirrors a value computed from others.</summary>
		internal void Follow(float value) {
			UpdateWithValue(value);
			Commit();
		}
	}

	public class TwoAxisInputControl {
		public float X { get; private set; }
		public float Y { get; private set; }
		public readonly InputControl Left = new InputControl();
		public readonly InputControl Right = new InputControl();

		public Vector2 Vector { get { return new Vector2(X, Y); } }

		internal void Set(float x, float y) {
			X = x;
			Y = y;
			Left.Follow(x < 0 ? -x : 0);
			Right.Follow(x > 0 ? x : 0);
		}
	}

	public class InputDevice {
		public static readonly InputDevice Null = new InputDevice("None");

		public string Name { get; private set; }
		private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
		public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();

		public InputDevice(string name) {
			Name = name;
			foreach (InputControlType type in Enum.GetValues(typeof(InputControlType))) {
				controls[type] = new InputControl();
			}
		}

		public InputControl GetControl(InputControlType type) { return controls[type]; }

		public InputControl Action1 { get { return controls[InputControlType.Action1]; } }
		public InputControl Action2 { get { return controls[InputControlType.Action2]; } }
		public bool MenuWasPressed { get { return controls[InputControlType.Start].WasPressed; } }
		public InputControl DPadUp { get { return controls[InputControlType.DPadUp]; } }
		public InputControl DPadDown { get { return controls[InputControlType.DPadDown]; } }
		public InputControl DPadLeft { get { return controls[InputControlType.DPadLeft]; } }
		public InputControl DPadRight { get { return controls[InputControlType.DPadRight]; } }
		public InputControl RightStickX { get { return controls[InputControlType.RightStickX]; } }
		public InputControl RightStickY { get { return controls[InputControlType.RightStickY]; } }
		public InputControl LeftTrigger { get { return controls[InputControlType.LeftTrigger]; } }
		public InputControl RightTrigger { get { return controls[InputControlType.RightTrigger]; } }
		public InputControl LeftBumper { get { return controls[InputControlType.LeftBumper]; } }
		public InputControl RightBumper { get { return controls[InputControlType.RightBumper]; } }

		/// <summary>Commits the controls' new values; true when any was pressed or moved.</summary>
		internal bool Update() {
			bool used = false;
			foreach (InputControl control in controls.Values) {
				used |= control.Commit();
			}
			float x = controls[InputControlType.LeftStickX].Value, y = controls[InputControlType.LeftStickY].Value;
			LeftStick.Set(x, y);
			float padX = DPadRight.Value - DPadLeft.Value, padY = DPadUp.Value - DPadDown.Value;
			if (padX != 0 || padY != 0) {
				Direction.Set(padX, padY);
			} else {
				Direction.Set(x, y);
			}
			return used;
		}
	}

	public static class InputManager {
		private static readonly List<InputDevice> devices = new List<InputDevice>();
		private static InputDevice activeDevice = InputDevice.Null;
		public static event Action<InputDevice> OnDeviceDetached;

		public static InputDevice ActiveDevice { get { return activeDevice; } }
		public static List<InputDevice> Devices { get { return devices; } }

		public static void AttachDevice(InputDevice device) { devices.Add(device); }

		public static void DetachDevice(InputDevice device) {
			devices.Remove(device);
			if (activeDevice == device) {
				activeDevice = InputDevice.Null;
			}
			if (OnDeviceDetached != null) {
				OnDeviceDetached(device);
			}
		}

		public static void Update() {
			foreach (InputDevice device in devices.ToArray()) {
				if (device.Update()) {
					activeDevice = device;
				}
			}
		}
	}

	/// <summary>The manager component: once alive it reads the devices at the start of each frame.</summary>
	public class InControlManager : MonoBehaviour {
		private static bool setUp;

		void Awake() {
			DontDestroyOnLoad(gameObject);
			if (!setUp) {
				setUp = true;
				// The devices are read through the engine's InputPhase hook at the start of each
				// frame, not from the manager's Update as in InControl; the static flag keeps a
				// second manager from adding the hook again.
				Engine.InputPhase += InputManager.Update;
			}
		}
	}
}
