using System.Linq;
using FenteLio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ApiTests : GameTest
    {
        [Fact]
        public void API20_SignupStoresTheNewIdentityBeforeComplete()
        {
            GameConstant.userName = "Hana";
            var logic = new GameObject("logic").AddComponent<SignupLogic>();
            string pcodeAtComplete = null;
            logic.complete = () => pcodeAtComplete = Model.GetInstance.UPDATE_INFO.player.p_code;
            logic.SendAPI();
            RunUntil(() => pcodeAtComplete != null);

            var request = Server.Requests.Single(r => r.Path == "signup");
            Assert.Contains("\"name\":\"Hana\"", request.Body);
            Assert.Equal((string)Server.State["player"]["p_code"], pcodeAtComplete);
            Assert.Equal((string)Server.State["player"]["device_id"], SystemConstant.DeviceID);
        }
    }
}
