using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class to wrap a state check for an action.
/// </summary>
public class ActionStateChecks
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="inState">The initial state of the check.</param>
    /// <param name="inLogMessage">The log message associated with this check.  This is the message which is logged if this check fails.</param>
    public ActionStateChecks(bool inState, string inLogMessage)
    {
        State = inState;
        LogMessage = inLogMessage;
    }

    /// <summary>
    /// Gets or sets the State of this check.  Must be true for an action to be allowed.
    /// </summary>
    public bool State { get; set; }
    
    /// <summary>
    /// Gets the LogMessage associated with this Check, it is logged if the check is failed to be passed.
    /// </summary>
    public string LogMessage { get; private set; }
}

/// <summary>
/// Wrapper to calculates the state of an action based upon a list of boolean items.
/// </summary>
public class ActionStateItems
{
    public List<ActionStateChecks> items = new List<ActionStateChecks>();

    /// <summary>
    /// Updates the State of the wrapped check items with those in the specified list.
    /// Note that the lists must be of the same size.
    /// </summary>
    /// <param name="inItems">The list with which to updates checks.</param>
    public void UpdateItems(List<bool> inItems)
    {
        // A size mismatch is only logged; a shorter inItems list then throws in the loop, a longer
        // one has its extra values ignored.
        if (items.Count != inItems.Count)
        {
            Debug.Log("Invalid inItem count!");
        }

        for (int i = 0; i < items.Count; ++i)
        {
            // Each value is written to the check at the same index.
            items[i].State = inItems[i];
        }
    }
}
