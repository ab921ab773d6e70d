using System;

namespace FenteLio
{
	/// <summary>
	/// The part of the signup reply that SignupLogic reads: the device id the server issued.
	/// </summary>
	[Serializable]
	public class SigninModel
	{
		public string device_id;	// デバイスID
	}
}
