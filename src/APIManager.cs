using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenteLio;

/// <summary>
/// Sends each APILogic request to the game server and answers it. The coroutine runs on this
/// object, so a logic whose object was hidden meanwhile still gets its reply.
/// </summary>
public class APIManager : MonoBehaviour
{
    public ShortLoadingMediator shortLoadingMediator;

    // The server address is a setting; it ends with '/'.
    internal static readonly string SERVER_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";

    // Calls still out; the short loading stays shown until all have come back.
    private int mPending;

    public void Send(APILogic logic)
    {
        StartCoroutine(_Send(logic));
    }

    private IEnumerator _Send(APILogic logic)
    {
        var headers = new Dictionary<string, string>
        {
            { "Content-Type", "application/json" },
            { "X-Device-Id", SystemConstant.DeviceID ?? "" },
            { "X-P-Code", SystemConstant.P_CODE ?? "" }
        };
        var www = new WWW(SERVER_URL + logic.apiPath, logic.byteArray, headers);

        mPending++;
        if (shortLoadingMediator != null) shortLoadingMediator.Show();
        yield return www;
        mPending--;
        if (shortLoadingMediator != null && mPending == 0) shortLoadingMediator.Hide();

        // A network or HTTP failure is passed on as its error text.
        string status = www.error;
        string content = null;
        if (status == null)
        {
            content = www.text;
            var response = JsonUtility.FromJson<APIResponse>(content);
            status = response.status;
            if (status == "0")
            {
                // JsonUtility fills a missing field with an empty object, so presence is read from
                // the raw reply: only the parts the reply carries replace what Model holds.
                var model = Model.GetInstance;
                if (content.Contains("\"update_info\":")) model.UPDATE_INFO = response.update_info;
                if (content.Contains("\"api_info\":")) model.API_INFO = response.api_info;
                if (content.Contains("\"system_info\":")) model.SYSTEM_INFO = response.system_info;
            }
        }
        // A logic destroyed while its call was out gets no reply.
        if (logic != null) logic.OnReply(status, content);
    }

    [Serializable]
    private class APIResponse
    {
        public string status;
        public UpdateInformation update_info;
        public ApiInformation api_info;
        public SystemInformation system_info;
    }
}
