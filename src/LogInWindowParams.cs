/*
 * Parameters for the login window, carrying which ShareMenuWindow.NextAction comes next.
 */
using UnityEngine;
using TMPro;

public class LogInWindowParams : WindowParams
{
    public ShareMenuWindow.NextAction nextAction;
}
