using UnityEngine;
using UnityEngine.Events;

namespace FenteLio
{
    /// <summary>
    /// Base of every server call: a subclass sets byteArray and apiPath in SetAPI; SendAPI hands
    /// the request to APIManager, which runs it on its own object so this one may be hidden.
    /// </summary>
    public class APILogic : MonoBehaviour
    {
        [HideInInspector]
        public byte[] byteArray;
        [HideInInspector]
        public string apiPath;

        public UnityAction complete;
        public UnityAction<string> error;

        protected virtual void SetAPI()
        {
        }

        /// <summary>
        /// SetAPI runs here, synchronously, so the request body is fixed when SendAPI returns; the
        /// reply arrives on a later frame.
        /// </summary>
        public void SendAPI()
        {
            SetAPI();
            // Before GameInitialization.Init has linked its manager (the first calls), one is
            // created on its own object.
            if (ComponentConstant.API_MANAGER == null)
            {
                var go = new GameObject("APIManager");
                DontDestroyOnLoad(go);
                ComponentConstant.API_MANAGER = go.AddComponent<APIManager>();
            }
            ComponentConstant.API_MANAGER.Send(this);
        }

        /// <summary>
        /// Called by APIManager after it has stored a good reply in Model.
        /// </summary>
        internal void OnReply(string status, string content)
        {
            if (status != "0")
            {
                ErrorHandler(status);
                return;
            }
            APICallback(content);
            UpdateFromData();
            if (complete != null)
            {
                complete();
            }
        }

        protected virtual void ErrorHandler(string status)
        {
            Debug.LogWarning("API error " + apiPath + ": " + status);
            // Found, not created: before GameInitialization exists there is no dialog to show.
            var init = FindObjectOfType<GameInitialization>();
            if (init != null && init.commonDialog != null)
            {
                init.commonDialog.ShowMessage(LanguageJP.NET_ERROR_TITLE, LanguageJP.NET_ERROR_CONTENT, false, true);
            }
        }

        public virtual void APICallback(string content)
        {
        }

        public virtual void UpdateFromData()
        {
        }
    }
}
