/*
 * Byte enums that name the kinds of input action callback and the input action map configurations.
 */
namespace Landador
{
    public enum InputActionCallbackType : byte
    {
        Button,
        Float,
        Vector2,
        Tap,
        Source,
    }

    public enum InputActionMapConfig : byte
    {
        PlayerControl,
    }
}
