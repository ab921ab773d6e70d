namespace FenteLio
{
	/// <summary>
	/// The name typed in EnterUserNameDialog or ChangeNameDialog, which SignupLogic sends.
	/// </summary>
	public class GameConstant
	{
		public static string userName;
	}
}
