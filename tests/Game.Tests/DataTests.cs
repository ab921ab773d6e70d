/*
 * Tests for the client's asset download, master-data loading and cache clearing. Download runs
 * DownloadingManager until its completion callback fires. ServeCopy copies the data folder, lets a
 * test change the copy, and serves it through ASSET_SERVER_URL, so the next download reads the
 * changed files. Dispose clears that variable and stops the server so neither carries into later
 * tests. Listed reads file names from a shipped version list, so the expected downloads follow the
 * data rather than a fixed list.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using FenteLio;
using Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DataTests : GameTest
    {
        [Fact]
        public void DATA6_FirstDownloadFetchesEveryListedFileAndShowsFullProgress()
        {
            MyPageRoot.Shared();
            var main = new GameObject("Main");
            // Main stays inactive while the download screen is built under it, so the screen's
            // components do not wake until Main is enabled again.
            main.SetActive(false);
            var live = Scenes.DownloadScreen(main.transform);
            main.SetActive(true);
            Assert.Equal("0%", live.text3.text);

            Download();

            // Every name in the second column of both version lists should be fetched under
            // assets/, after the two lists themselves. Both sides are sorted, so the order of
            // requests does not matter.
            var listed = Listed("server.csv").Concat(Listed("server_resource.csv")).ToArray();
            var fetched = Server.Requests.Select(r => r.Path).ToArray();
            Assert.Equal(new[] { "assets/server.csv", "assets/server_resource.csv" }.Concat(listed.Select(f => "assets/" + f)).OrderBy(p => p),
                fetched.OrderBy(p => p));
            // Each downloaded file must match its source byte for byte.
            Assert.All(listed, f => Assert.Equal(File.ReadAllBytes(Path.Combine(DataDir, f)), File.ReadAllBytes(PathConstant.CLIENT_ASSETS_PATH + f)));
            Assert.Equal(1f, live.progress.value);
            Assert.Equal("100%", live.text3.text);
            Assert.NotEqual(0f, live.ball.localEulerAngles.z); // turned only by progress between 0 and 1
            // After a successful run, the server lists are kept as the client's version lists,
            // which the next test compares against.
            Assert.Equal(File.ReadAllText(Path.Combine(DataDir, "server.csv")), File.ReadAllText(PathConstant.CLIENT_CLIENT_VERSION_CSV));
            Assert.Equal(File.ReadAllText(Path.Combine(DataDir, "server_resource.csv")), File.ReadAllText(PathConstant.CLIENT_CLIENT_RESOURCE_VERSION_CSV));
        }

        [Fact]
        public void DATA7_SecondStartFetchesOnlyTheChangedFileAndDropsUnlistedOnes()
        {
            // The first download fills the client folder and version lists, so the second run has
            // something to compare with.
            Download();
            var assets = ServeCopy(copy =>
            {
                string soil = Path.Combine(copy, "m_soil.json");
                // One title in m_soil.json is changed. Its row in server.csv is then rebuilt as
                // first column, the name, the new byte length, 0, 0 and the lowercase MD5 hex.
                // Only this row now differs from the saved client list.
                File.WriteAllText(soil, File.ReadAllText(soil).Replace("\"title\": \"土1\"", "\"title\": \"新しい土\""));
                byte[] bytes = File.ReadAllBytes(soil);
                string list = Path.Combine(copy, "server.csv");
                File.WriteAllLines(list, File.ReadAllLines(list).Select(line => line.Split(',')[1] != "m_soil.json" ? line
                    : line.Split(',')[0] + ",m_soil.json," + bytes.Length + ",0,0," + Convert.ToHexStringLower(MD5.HashData(bytes))));
            });
            // This file is in neither version list, so the second download is expected to delete
            // it.
            File.WriteAllText(PathConstant.CLIENT_ASSETS_PATH + "old.assetbundle", "{}");
            StandIn.Reset();

            Download();

            // The order is exact: the two lists first, then only the changed file.
            Assert.Equal(new[] { "assets/server.csv", "assets/server_resource.csv", "assets/m_soil.json" },
                assets.Requests.Select(r => r.Path));
            // The reloaded table shows the new title, so the data came from the fresh file.
            Assert.Equal("新しい土", JsonManager.GetInstance().soilDic[1].title);
            Assert.False(File.Exists(PathConstant.CLIENT_ASSETS_PATH + "old.assetbundle"));
            Assert.Equal(File.ReadAllText(PathConstant.CLIENT_SERVER_VERSION_CSV), File.ReadAllText(PathConstant.CLIENT_CLIENT_VERSION_CSV));
        }

        [Fact]
        public void DATA7_FailedFileStopsTheDownloadWithAnError()
        {
            // The last listed file: a download that went on past it would finish at once.
            ServeCopy(copy => File.Delete(Path.Combine(copy, "voice_se.assetbundle")));
            bool done = false;

            MyPageRoot.Shared();
            DownloadingManager.GetInstance().StartDownload(() => done = true);
            // The wait ends on the 404 error logged for the deleted file.
            RunUntil(() => StandIn.Logs.Any(l => l.StartsWith("ERROR: voice_se.assetbundle: 404")));
            // Ten more frames give any continuation a chance to run before the test asserts that
            // nothing finished.
            StandIn.RunFrames(10);

            Assert.False(done);
            // A failed run writes no client version list and creates no JsonManager.
            Assert.False(File.Exists(PathConstant.CLIENT_CLIENT_VERSION_CSV));
            Assert.Null(UnityEngine.Object.FindObjectOfType<JsonManager>());
        }

        [Fact]
        public void DATA8_CsvBundleIsUnpackedIntoTheCsvFolder()
        {
            var reader = new GameObject("reader").AddComponent<AssetCSVReader>();
            // The reader unpacks the csv bundle from the data folder into files under
            // CLIENT_CSV_PATH.
            reader.Read(AssetBundle.LoadFromFile(Path.Combine(DataDir, "csv.assetbundle")));

            string[] convention = File.ReadAllLines(PathConstant.CLIENT_CSV_PATH + "m_convention.csv");
            string[] help = File.ReadAllLines(PathConstant.CLIENT_CSV_PATH + "m_help.csv");
            Assert.Equal("id,title,description", convention[0]);
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, convention.Skip(1).Select(l => l.Split(',')[0]));
            Assert.Equal("id,menu_name,description", help[0]);
            // The help table is a header plus three rows.
            Assert.Equal(4, help.Length);
        }

        [Fact]
        public void DATA1_CsvManagerLoadsConventionAndHelpTables()
        {
            MasterData.Load();

            var csv = CSVManager.GetInstance();

            // The keys are sorted because dictionary order is not something to rely on.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, csv.conventionDic.Keys.OrderBy(k => k));
            Assert.Equal("利用規約", csv.conventionDic[1].title);
            Assert.Equal(new[] { "ヘルプ1", "ヘルプ2", "ヘルプ3" }, csv.helpList.Select(h => h.menu_name));
        }

        [Fact]
        public void DATA2_JsonManagerAnswersLookupsOnTheShippedTables()
        {
            var json = MasterData.Load();

            Assert.Equal("種1", json.GetPlantData((int)Constant.ConstantType.TYPE.SEED, 1).name);
            Assert.Equal("苗2", json.GetPlantData((int)Constant.ConstantType.TYPE.SEEDLING, 2).name);
            Assert.Equal("花3", json.GetPlantData((int)Constant.ConstantType.TYPE.FLOWER, 3).name);
            // Type 1 with id 3 must carry a voice entry keyed 1.
            Assert.Contains(1, json.GetPlantData(1, 3).voiceDic.Keys);
            // Every text stored under key 3, then key 2, starts with "花2:".
            Assert.All(json.typeIdMapedReartextDic[3][2], t => Assert.StartsWith("花2:", t.text));
            Assert.Equal(3, json.helpJson.data.Count);
        }

        /// <summary>
        /// The pair lookup ignores order: (1,2) and (2,1) both find "1_2". The pair (1,3) has no
        /// entry, so ?. yields null.
        /// </summary>
        [Theory]
        [InlineData(1, 2, "1_2")]
        [InlineData(2, 1, "1_2")]
        [InlineData(3, 2, "2_3")]
        [InlineData(1, 3, null)]
        public void DATA2_CombineAnimationIsFoundInEitherOrder(int id, int id1, string ids)
        {
            Assert.Equal(ids, MasterData.Load().GetCombineAnimationByIds(id, id1)?.ids);
        }

        [Fact]
        public void DATA2_RepeatedIdKeepsTheFirstRowOnce()
        {
            // The soil data repeats an id. Three entries remain, id 3 keeps its first row's title,
            // and a "Multi key:" log names SoilData3.
            var json = MasterData.Load();

            Assert.Equal(3, json.soilDic.Count);
            Assert.Equal("土3", json.soilDic[3].title);
            Assert.Contains(StandIn.Logs, l => l.Contains("Multi key:") && l.Contains("SoilData3"));
        }

        [Fact]
        public void DATA3_RefreshUserMemorialsMarksWhatThePlayerOwns()
        {
            var json = MasterData.Load();
            var seed1 = json.GetPlantData(1, 1);
            // Nothing is marked owned before the player-info reply arrives.
            Assert.False(seed1.IsOwnVoiceData(1));

            var logic = new GameObject("logic").AddComponent<SystemInfoLogic>();
            bool replied = false;
            logic.complete = () => replied = true;
            logic.SendAPI();
            RunUntil(() => replied);
            // RefreshUserMemorials runs only after SendAPI's reply, so ownership comes from that
            // reply.
            json.RefreshUserMemorials();

            Assert.Equal(1700000000, seed1.get_at);
            Assert.True(seed1.IsOwnVoiceData(1));
            Assert.True(seed1.IsOwnVoiceData(2));
            Assert.False(seed1.IsOwnVoiceData(3));
            Assert.True(seed1.IsOwnIllustrationData(1));
            Assert.True(seed1.IsOwnAnimationData(1));
            Assert.True(json.GetPlantData(1, 3).IsOwnVoiceData(2));
            // An entry the reply does not list keeps get_at 0.
            Assert.Equal(0, json.GetPlantData(1, 2).get_at);
        }

        [Fact]
        public void DATA9_CacheClearYesDeletesDownloadedFilesAndVersionLists()
        {
            Download();
            Dialogs.Register<CashClearDialog>("CashClearDlg");
            var live = UnityEngine.Object.Instantiate(Resources.Load<CashClearDialog>("CashClearDlg"));

            // Yes empties the assets folder, removes all four version lists and hides the dialog.
            live.btnYes.onClick.Invoke();

            Assert.Empty(Directory.GetFiles(PathConstant.CLIENT_ASSETS_PATH));
            Assert.False(File.Exists(PathConstant.CLIENT_CLIENT_VERSION_CSV));
            Assert.False(File.Exists(PathConstant.CLIENT_CLIENT_RESOURCE_VERSION_CSV));
            Assert.False(File.Exists(PathConstant.CLIENT_SERVER_VERSION_CSV));
            Assert.False(File.Exists(PathConstant.CLIENT_SERVER_RESOURCE_VERSION_CSV));
            Assert.False(live.gameObject.activeSelf);
        }

        public override void Dispose()
        {
            // The variable is cleared before the server stops, so no later test is pointed at a
            // closed port.
            Environment.SetEnvironmentVariable("ASSET_SERVER_URL", null);
            assetServer?.Stop();
            base.Dispose();
        }

        /// <summary>
        /// Set only by ServeCopy. It is null in tests that never call it, hence the ?. in Dispose.
        /// </summary>
        private GameServer.Server assetServer;

        /// <summary>Serves a copy of data/, changed by change, as the asset server (ASSET_SERVER_URL).</summary>
        private GameServer.Server ServeCopy(Action<string> change)
        {
            string copy = Path.Combine(Persistent, "server-data");
            CopyDirectory(DataDir, copy);
            change(copy);
            // Port 0 is passed, and the real port is read back from Port to build the URL.
            assetServer = new GameServer.Server(0, copy, Path.Combine(copy, "state.json"));
            assetServer.Start();
            // The URL ends in /assets/, which matches the assets/ prefix on recorded request
            // paths.
            Environment.SetEnvironmentVariable("ASSET_SERVER_URL", "http://127.0.0.1:" + assetServer.Port + "/assets/");
            return assetServer;
        }

        /// <summary>Runs DownloadingManager's download to its end.</summary>
        private static void Download()
        {
            bool done = false;
            MyPageRoot.Shared();
            DownloadingManager.GetInstance().StartDownload(() => done = true);
            // Full downloads get a larger wait limit of 10000.
            RunUntil(() => done, 10000);
        }

        /// <summary>
        /// Skips the header row and blank lines and returns the second column. For example,
        /// "1,m_soil.json,123,0,0,ab" gives "m_soil.json".
        /// </summary>
        private static string[] Listed(string versionList)
        {
            return File.ReadAllLines(Path.Combine(DataDir, versionList)).Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',')[1]).ToArray();
        }

        /// <summary>
        /// Mirrors the tree by swapping the root prefix in each path. Directories are created first
        /// so that every File.Copy target folder exists.
        /// </summary>
        private static void CopyDirectory(string from, string to)
        {
            foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            // The root is created separately because GetDirectories returns only subfolders, which
            // leaves the root missing when the data folder has none.
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to));
        }
    }
}
