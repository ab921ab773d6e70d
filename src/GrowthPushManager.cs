/*
 * Sets up GrowthPush in Awake, choosing the Development environment in debug builds and Production
 * otherwise, then requests a device token.
 */
using UnityEngine;

public class GrowthPushManager : MonoBehaviour
{
	bool tokenSent;

	void Awake()
	{
		GrowthPush.GetInstance().Initialize("YOUR_GROWTHPUSH_APPLICATION_ID", "YOUR_GROWTHPUSH_CREDENTIAL_ID", Debug.isDebugBuild? GrowthPush.Environment.Development: GrowthPush.Environment.Production);
		GrowthPush.GetInstance().RequestDeviceToken("YOUR_SENDER_ID");
	}

	//	毎フレーム更新
	void Update( )
	{
	}
}
