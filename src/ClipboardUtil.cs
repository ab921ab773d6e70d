namespace Scripts.ThirdParty
{
	/// <summary>
	/// Keeps the copied text where a paste reads it.
	/// </summary>
	public static class ClipboardUtil
	{
		public static string Text { get; private set; }

		public static void ClipboardSet(string text)
		{
			Text = text;
		}
	}
}
