using System;

/// <summary>
/// A question on the message view's general form: its button runs the yes action, cancel (or back)
/// the no action. Both callers pass false as the last argument, whose meaning the code does not tell;
/// it changes nothing.
/// </summary>
public class ConfirmationDialog : ButtonMessageView
{
    public void ShowConfirmation(string message, Action yesAction, Action noAction, bool value)
    {
        ShowView(message, "Yes", yesAction, noAction);
    }
}
