namespace FenteLio
{
	/// <summary>
	/// What the server last sent: APIManager replaces each part that a reply carries. Reading
	/// GetInstance while it is null creates an empty Model, so setting it to null starts over.
	/// </summary>
	public class Model
	{
		private static Model instance;

		public static Model GetInstance
		{
			get
			{
				if (instance == null)
				{
					instance = new Model();
				}
				return instance;
			}
			set
			{
				instance = value;
			}
		}

		public UpdateInformation UPDATE_INFO;	// プレイヤーの状態
		public ApiInformation API_INFO;			// API個別の結果
		public SystemInformation SYSTEM_INFO;	// システム情報
	}
}
