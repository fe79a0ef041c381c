using System;

/// <summary>
/// A popup with confirm and cancel buttons whose handlers are set each time it is opened.
/// </summary>
public interface ICommonWindow
{
    Action OnCancel { get; set; }

    Action OnConfirm { get; set; }
}
