// Stand-in for the GrowthPush push-registration library (GrowthPush): no device service; it records what was asked.
using UnityEngine;

public class GrowthPush
{
	public enum Environment
	{
		Development,
		Production
	}

	static GrowthPush instance;

	/// <summary>What Initialize was given; null until it is called.</summary>
	public string ApplicationId { get; private set; }
	public string CredentialId { get; private set; }
	public Environment? InitializedEnvironment { get; private set; }

	/// <summary>The sender id of the last RequestDeviceToken, null before.</summary>
	public string SenderId { get; private set; }

	static GrowthPush()
	{
		StandIn.Resetting += () => instance = null;
	}

	public static GrowthPush GetInstance()
	{
		if (instance == null)
		{
			instance = new GrowthPush();
		}
		return instance;
	}

	public void Initialize(string applicationId, string credentialId, Environment environment)
	{
		ApplicationId = applicationId;
		CredentialId = credentialId;
		InitializedEnvironment = environment;
	}

	public void RequestDeviceToken(string senderId)
	{
		SenderId = senderId;
	}
}
