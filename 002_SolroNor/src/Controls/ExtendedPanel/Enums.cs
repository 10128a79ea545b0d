/*
 * Display options and event delegates for an expandable panel: corner, direction, animation,
 * brush, panel state and text animation, plus dragging and animation-progress callbacks.
 */
using System.Windows.Forms;

namespace SolroNor.Controls.ExtendedPanel
{
    public enum CornerStyle
    {
        Normal,
        Rounded
    }

    /// <summary>
    /// The values do not follow declaration order: Right is 0, Down 1, Left 2 and Up 3.
    /// </summary>
    public enum DirectionStyle
    {
        Left = 2,
        Up = 3,
        Right = 0,
        Down = 1
    }

    public enum Animation
    {
        No,
        Yes
    }

    public enum BrushType
    {
        Solid,
        Gradient
    }

    public enum ExtendedPanelState
    {
        Expanded,
        Collapsed,
        Collapsing,
        Expanding,
    }

    public enum TextAnimationMode
    {
        None,
        Fading,
        Typing
    }

    public delegate void CaptionDraggingEvent(object sender, CaptionDraggingEventArgs e);

    public delegate void DirectionCtrlStyleChangedEvent(object sender, ChangeStyleEventArgs e);

    internal delegate void NotifyAnimationCallback(int size);

    internal delegate void NotifyAnimationEvent(object sender, int size);

    internal delegate void NotifyAnimationFinishedCallback();

    internal delegate void NotifyAnimationFinishedEvent(object sender);

    public delegate void ShowExpanded();
}
