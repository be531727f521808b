/*
 * Operation modes for the FPS counter, each stored as one byte.
 */
namespace CodeStage.AdvancedFPSCounter
{
    public enum AFPSCounterOperationMode : byte
    {
        Disabled = 0,
        Background = 1,
        Normal = 2,
    }
}
