/// <summary>
/// Called with the answer of a confirmation.
/// </summary>
public delegate void ConfirmDelegate(bool wasConfirmed);
