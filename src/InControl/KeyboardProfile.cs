/*
 * InControl device profile that maps the keyboard to the first player's controls on Windows, OS X
 * and Linux. Z, V, X and C drive Action1 to Action4 as listed, A and G drive the left and right
 * bumpers, the arrow keys drive the D-pad, and Return drives Menu. Sensitivity is 1 and the lower
 * dead zone is 0. The analog list is empty, so directions arrive only as D-pad buttons.
 */
using UnityEngine;


namespace InControl
{
	// ReSharper disable once InconsistentNaming
	public class KeyboardProfile : CustomInputDeviceProfile
	{
		public KeyboardProfile()
		{
			Name = "Keyboard";
			Meta = "Baisc first player keyboard controller";
			IncludePlatforms = new[]
			{
				"Windows", "OS X", "Linux"
			};

			Sensitivity = 1.0f;
			LowerDeadZone = 0.0f;

			ButtonMappings = new[]
{
	new InputControlMapping {
		// Handle is only a label; the Source key decides which key triggers the control.
		Handle = "Return",
		Target = InputControlType.Action1,
		Source = KeyCodeButton( KeyCode.Z ),
		
	},
	new InputControlMapping {
		Handle = "V Key",
		Target = InputControlType.Action2,
		Source = KeyCodeButton( KeyCode.V ),
	},
	new InputControlMapping {
		Handle = "C Key",
		Target = InputControlType.Action4,
		Source = KeyCodeButton( KeyCode.C ),
	},
	new InputControlMapping {
		Handle = "X Key",
		Target = InputControlType.Action3,
		Source = KeyCodeButton( KeyCode.X ),
	},
	
	new InputControlMapping {
		Handle = "A Key",
		Target = InputControlType.LeftBumper,
		Source = KeyCodeButton(KeyCode.A)
		
	},

	new InputControlMapping {
		Handle = "G Key",
		Target = InputControlType.RightBumper,
		Source = KeyCodeButton(KeyCode.G)
		
	},
	new InputControlMapping {
		Handle = "DPad Up",
		Target = InputControlType.DPadUp,
		Source = KeyCodeButton( KeyCode.UpArrow )
	},
	new InputControlMapping {
		Handle = "DPad Down",
		Target = InputControlType.DPadDown,
		Source = KeyCodeButton( KeyCode.DownArrow )
	},
	new InputControlMapping {
		Handle = "DPad Left",
		Target = InputControlType.DPadLeft,
		Source = KeyCodeButton( KeyCode.LeftArrow )
	},
	new InputControlMapping {
		Handle = "DPad Right",
		Target = InputControlType.DPadRight,
		Source = KeyCodeButton( KeyCode.RightArrow )
	},
	new InputControlMapping
	{
		Handle = "Menu",
		Target = InputControlType.Menu,
		Source = KeyCodeButton( KeyCode.Return )
	}
};
			AnalogMappings = new InputControlMapping[]{

			};
		}
	}
}
