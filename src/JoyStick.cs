/*
 * Connects through SharpDX DirectInput to the first gamepad found, or failing that the first
 * joystick. It publishes the polled state in the static State that Guitar reads. Init shows a
 * connecting message, acquires the device and reports it as connected. Update fetches the state
 * each frame. If that throws, it shows a searching message and runs Init again, so reconnection is
 * retried every frame until a device answers.
 */
using SharpDX.DirectInput;
using UnityEngine;
using UnityEngine.UI;

public class JoyStick : MonoBehaviour
{
    public static Joystick JS;
    public static JoystickState State;

    private void Start()
    {
        Init();
    }

    public static void Init()
    {
        DirectInput dInput = new DirectInput();

        // Find a Gamepad Guid
        var joystickGuid = System.Guid.Empty;

        // The guid was just set to empty, so the gamepad search always runs.
        if (joystickGuid == System.Guid.Empty)
        {
            foreach (var deviceInstance in dInput.GetDevices(DeviceType.Gamepad, DeviceEnumerationFlags.AllDevices))
            {
                joystickGuid = deviceInstance.InstanceGuid;
                break;
            }
        }

        // If Gamepad not found, look for a Joystick
        if (joystickGuid == System.Guid.Empty)
        {
            foreach (var deviceInstance in dInput.GetDevices(DeviceType.Joystick, DeviceEnumerationFlags.AllDevices))
            {
                joystickGuid = deviceInstance.InstanceGuid;
                break;
            }
        }

        // Connect only if a device was found
        if (joystickGuid != System.Guid.Empty)
        {
            Objects.TextMessage.color = Color.yellow;
            Objects.TextMessage.text = "Status：接続中...";

            // Instantiate the joystick
            JS = new Joystick(dInput, joystickGuid);
            if (JS != null)
            {
                // DirectInput requires the buffer size to be set before Acquire.
                JS.Properties.BufferSize = 128;
                JS.Acquire();
                JS.Poll();
                Objects.TextMessage.color = Color.green;
                Objects.TextMessage.text = "Status：接続済";
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        try
        {
            // With no device found, JS is null and this throws, sending control to the retry.
            // State then keeps its last value.
            State = JS.GetCurrentState();
        }
        catch
        {
            Objects.TextMessage.color = Color.red;
            Objects.TextMessage.text = "Status：未接続...検索中...";
            Init();
        }
    }
}
