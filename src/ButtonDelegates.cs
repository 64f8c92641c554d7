/// <summary>
/// Called when an EX2D_Button is pressed (released over it).
/// </summary>
public delegate void OnButtonPressedDelegate(EX2D_Button button);

/// <summary>
/// Called when an EX2D_Button is touched or the touch moves over it.
/// </summary>
public delegate void OnButtonTouchedDelegate(EX2D_Button button);
