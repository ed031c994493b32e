// Stand-in for SharpDX.DirectInput (a Windows device API that can't be had here): the pads are
// Pad objects that the host plugs in and presses. Only the members JoyStick.cs and the host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharpDX.DirectInput
{
    public enum DeviceType
    {
        Joystick,
        Gamepad,
    }

    public enum DeviceEnumerationFlags
    {
        AllDevices,
    }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; set; }
    }

    /// <summary>A controller the host plugs in, unplugs, and holds buttons on.</summary>
    public class Pad
    {
        internal static readonly List<Pad> Plugged = new List<Pad>();

        public Guid InstanceGuid { get; } = Guid.NewGuid();
        public DeviceType Type { get; }
        public bool[] Buttons { get; } = new bool[128];

        // Counts unplugs, so a Joystick acquired before one stays lost until a new one acquires.
        internal int Connection;

        public Pad(DeviceType type) => Type = type;

        public void Plug()
        {
            if (!Plugged.Contains(this)) Plugged.Add(this);
        }

        public void Unplug()
        {
            if (Plugged.Remove(this)) Connection++;
        }
    }

    public class DirectInput
    {
        public IList<DeviceInstance> GetDevices(DeviceType type, DeviceEnumerationFlags flags) =>
            Pad.Plugged.Where(p => p.Type == type).Select(p => new DeviceInstance { InstanceGuid = p.InstanceGuid }).ToList();
    }

    public class DeviceProperties
    {
        public int BufferSize { get; set; }
    }

    public class JoystickState
    {
        public bool[] Buttons { get; } = new bool[128];
    }

    public class Joystick
    {
        private readonly Pad _pad;
        private int _acquired = -1;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            _pad = Pad.Plugged.FirstOrDefault(p => p.InstanceGuid == instanceGuid)
                ?? throw new InvalidOperationException("Device not found");
        }

        public DeviceProperties Properties { get; } = new DeviceProperties();

        public void Acquire() => _acquired = _pad.Connection;

        public void Poll()
        {
        }

        public JoystickState GetCurrentState()
        {
            if (_acquired != _pad.Connection) throw new InvalidOperationException("Input lost");
            var state = new JoystickState();
            _pad.Buttons.CopyTo(state.Buttons, 0);
            return state;
        }
    }
}
