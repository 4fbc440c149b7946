using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using GameServerStandIn;
using UnityEngine.Internal;
using Valrinor.Internal;
using Valrinor.SDK;
using Xunit;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace Game.Tests
{
    // The server stand-in runs in-process on a free loopback port; the SDK (src/Valrinor) and
    // RsNetwork talk to it over a real WebSocket while the engine stand-in runs frames.
    [Collection("Engine")]
    public class NetTests
    {
        // The repository's Resources folder (the SDK's settings assets), found from this file's
        // place so that any output folder works.
        static string ResourcesFolder([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "Resources"));
        }

        [Fact]
        public void DeviceLoginThenGameLoginThroughRsNetworkWithAnErrorCodeFirst()
        {
            AssetFiles.AddRoot(ResourcesFolder());
            GameServer server = GameServer.Start(0);
            try
            {
                NZUnity.instance.CreateValrinorGameObject();
                NZConfiguration configuration = NZCore.instance.configuration;
                configuration.sessionUrl = server.SessionUrl;
                configuration.infodeskUrl = server.InfodeskUrl;
                configuration.openApiUrl = server.OpenApiUrl;

                // Device login: device token over HTTP, then infodesk, login and local player
                // over the session.
                NZResult login = null;
                NZAuth.Login(NZAccount.NZIdpCode.Device, result => login = result);
                Assert.True(EngineLoop.RunUntil(() => login != null, 20), "device login got no answer");
                Assert.True(login.isSuccess, login.ToString());
                Assert.True(NZAuth.isAuthorized);
                string playerId = NZCore.instance.authData.playerId;
                Assert.NotNull(server.FindPlayer(playerId));

                RsNetwork.Kind = eRsNetworkKind.Valrinor;
                RsNetwork.Get.IsCanRequestValrinor = true;
                List<Ref_CmdResult> pre = new List<Ref_CmdResult>();
                List<Ref_CmdResult> post = new List<Ref_CmdResult>();
                RsNetwork.Get.RegisterDefaultPreCommonResponse((resType, cmdResult, subParams, useRetry) => { pre.Add(cmdResult); return eCommonResponse.NextExecute; });
                RsNetwork.Get.RegisterDefaultPostCommonResponse((resType, cmdResult, subParams, useRetry) => post.Add(cmdResult));

                // Do_Login's packet before the player has a character: the server's UNKNOWN_USER
                // goes through the pre-common handler, the request's handler and the post-common
                // handler.
                List<Ref_CmdResult> handled = new List<Ref_CmdResult>();
                Login2Res loginData = null;
                RsValrinorEvent<Login2Res, EventArgs> onLogin = (cmdResult, data, args, subInfo) =>
                {
                    handled.Add(cmdResult);
                    loginData = data;
                    return eCommonResponse.NextExecute;
                };
                RsNetwork.Get.RequestValrinor<Login2Res>(new Login2Req { gameVer = "test", deviceId = NZSystem.deviceId }, onLogin, useRetry: false);
                Assert.True(EngineLoop.RunUntil(() => post.Count == 1, 20), "no answer to the first login");
                Assert.Equal(new[] { Ref_CmdResult.UNKNOWN_USER }, pre);
                Assert.Equal(new[] { Ref_CmdResult.UNKNOWN_USER }, handled);
                Assert.Equal(new[] { Ref_CmdResult.UNKNOWN_USER }, post);

                // The character is made, and the same packet now gets the player's data back.
                bool created = false;
                RsValrinorEvent<CreateUserRes, EventArgs> onCreate = (cmdResult, data, args, subInfo) =>
                {
                    created = cmdResult == Ref_CmdResult.SUCCESS;
                    return eCommonResponse.NextExecute;
                };
                RsNetwork.Get.RequestValrinor<CreateUserRes>(new CreateUserReq { nickname = "Mina", characterId = 2, eyeColorId = 5 }, onCreate, useRetry: false);
                Assert.True(EngineLoop.RunUntil(() => post.Count == 2, 20), "no answer to create user");
                Assert.True(created);

                RsNetwork.Get.RequestValrinor<Login2Res>(new Login2Req { gameVer = "test", deviceId = NZSystem.deviceId }, onLogin, useRetry: false);
                Assert.True(EngineLoop.RunUntil(() => post.Count == 3, 20), "no answer to the second login");
                Assert.Equal(Ref_CmdResult.SUCCESS, handled[handled.Count - 1]);
                Assert.NotNull(loginData);
                Assert.Equal(playerId, loginData.userInfo.profile.playerId);
                Assert.Equal("Mina", loginData.userInfo.profile.nickname);
                Assert.Equal(2, loginData.userInfo.profile.characterId);
                Assert.Equal(playerId, loginData.userFieldData.playerId);

                // A send on the closed socket still answers its callback, with a network error.
                NZCore.instance.CloseSession();
                NZResult failed = null;
                NZCore.instance.sessionConnection.Send(new NZSessionRequest("test", new Dictionary<string, object>()), (result, content) => failed = result);
                Assert.True(EngineLoop.RunUntil(() => failed != null, 5), "the failed send got no answer");
                Assert.Equal((int)NZResult.ResultCode.ErrorNetwork, failed.code);
            }
            finally
            {
                NZCore.instance.CloseSession();
                server.Stop();
            }
        }
    }
}
