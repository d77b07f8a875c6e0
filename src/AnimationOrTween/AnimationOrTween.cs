using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Values are signs (-1, 0, 1); DisableCondition reuses 1 and -1 for forward and reverse, so
	/// both match when cast to int.
	/// </summary>
	public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    // What to do when the animation completes
    public enum DisableCondition
    {
        // Don't disable the game object
        DoNotDisable = 0,

        // Disable the game object after the animation plays it forward
        DisableAfterForward = 1,

        // Disable the game object after the animation plays in reverse
        DisableAfterReverse = -1,
    }

    // Options for the state of the animation
	public enum EnableCondition
    {
        // Leave the animated object as it is
        DoNothing = 0,

        // Enable (activate) the animated object
        EnableThenPlay = 1,
    }
}
