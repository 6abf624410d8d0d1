// Stand-in for the InControl input library: a custom profile's button mappings, and the active
// device made from one, whose controls read their mapped keys. Only the called members.
using System.Linq;
using UnityEngine;

namespace InControl
{
    public enum InputControlType { Action1, Action2, Action3, Action4, LeftBumper, RightBumper, DPadUp, DPadDown, DPadLeft, DPadRight, Menu }

    public class InputControlSource
    {
        internal KeyCode m_Key;
    }

    public class InputControlMapping
    {
        public string Handle;
        public InputControlType Target;
        public InputControlSource Source;
    }

    public class CustomInputDeviceProfile
    {
        public string Name;
        public string Meta;
        public string[] IncludePlatforms;
        public float Sensitivity;
        public float LowerDeadZone;
        public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
        public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

        protected static InputControlSource KeyCodeButton(KeyCode a_Key)
        {
            return new InputControlSource { m_Key = a_Key };
        }
    }

    public class InputControl
    {
        readonly CustomInputDeviceProfile m_Profile;
        readonly InputControlType m_Type;

        internal InputControl(CustomInputDeviceProfile a_Profile, InputControlType a_Type)
        {
            m_Profile = a_Profile;
            m_Type = a_Type;
        }

        /// <summary>True in the frame a key mapped to this control went down.</summary>
        public bool WasPressed
        {
            get { return m_Profile.ButtonMappings.Any(m => m.Target == m_Type && Input.GetKeyDown(m.Source.m_Key)); }
        }
    }

    public class InputDevice
    {
        readonly CustomInputDeviceProfile m_Profile;

        public InputDevice(CustomInputDeviceProfile a_Profile)
        {
            m_Profile = a_Profile;
        }

        public InputControl Action1 { get { return new InputControl(m_Profile, InputControlType.Action1); } }
        public InputControl Action2 { get { return new InputControl(m_Profile, InputControlType.Action2); } }
        public InputControl DPadUp { get { return new InputControl(m_Profile, InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return new InputControl(m_Profile, InputControlType.DPadDown); } }
        public bool CommandWasPressed { get { return new InputControl(m_Profile, InputControlType.Menu).WasPressed; } }
    }

    /// <summary>Without an attached device, nothing is ever pressed.</summary>
    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice(new CustomInputDeviceProfile());

        public static void AttachDevice(InputDevice a_Device)
        {
            // The attached device simply becomes the active one here; InControl instead adds it to
            // its devices and makes the active device the one that last gave input.
            ActiveDevice = a_Device;
        }
    }
}
