/// <summary>
/// Base of the global BaseConfirmDialog; it adds nothing to BaseDialog.
/// </summary>
public class ConfirmDialog : BaseDialog
{
}
