using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine.Internal;
using Xunit;
using ZenteDex.GameData;

namespace Game.Tests
{
    // The game data files are made by data/gamedata/make-gamedata.py (run by the build) from the SQL
    // text beside it. Tests that touch the game data statics share this collection, so they don't run
    // at the same time.
    [Collection("GameData")]
    public class DataTests
    {
        // The Resources folder holding the generated GameData/: one the engine finds, else the
        // repository's own (found from this file's path, for builds outside the repository).
        static string GeneratedRoot([CallerFilePath] string thisFile = "")
        {
            List<string> roots = new List<string>(AssetFiles.Roots);
            roots.Add(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "Resources"));
            foreach (string root in roots)
            {
                if (File.Exists(Path.Combine(root, "GameData", "CharData.bytes")))
                    return root;
            }
            Assert.Fail("no Resources/GameData: run python3 data/gamedata/make-gamedata.py Resources");
            return null;
        }

        [Fact]
        public void TablesReadRowsFromTheirFilesAndCacheThemPerId()
        {
            RsSqliteDBMgr.Instance.Clear();
            DBC_SERVER_SQL_Table_List.Clear();
            DBC_SERVER_SQL_Table_List.RegisterAll(GeneratedRoot());

            List<DBC_CharData> chars = DBC_CharData.GetAll();
            Assert.Equal(2, chars.Count);
            DBC_CharData girl = DBC_CharData.GetData(100);
            Assert.Same(chars[0], girl);
            Assert.Equal("char_girl", girl.ResName);
            Assert.Equal(11, girl.DefaultHairSkinPartId);

            DBC_LevelTable level3 = DBC_LevelTable.GetData(3);
            Assert.Equal(34, level3.ActionPointMax);
            Assert.Equal(300L, level3.UserExp);

            // With the files closed, ids read before are served from the cache; others find nothing.
            RsSqliteDBMgr.Instance.Clear();
            Assert.Same(girl, DBC_CharData.GetData(100));
            Assert.Same(level3, DBC_LevelTable.GetData(3));
            Assert.Null(DBC_LevelTable.GetData(99, false));
            DBC_SERVER_SQL_Table_List.Clear();
        }

        [Fact]
        public void MissingTableFileIsLoggedAndGivesNull()
        {
            List<string> logs = new List<string>();
            Action<string> oldNormal = RsSqliteDBMgr.m_LogFunc_Normal;
            Action<string> oldError = RsSqliteDBMgr.m_LogFunc_Error;
            RsSqliteDBMgr.m_LogFunc_Normal = logs.Add;
            RsSqliteDBMgr.m_LogFunc_Error = logs.Add;
            try
            {
                RsSqliteDBMgr.Instance.Clear();
                DBC_ItemType.Clear();
                string missing = Path.Combine(Path.GetTempPath(), "no-such-dir", "GameData", "ItemType.bytes");

                Assert.False(RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ItemType._QuotedTableName, missing));
                Assert.Null(DBC_ItemType.GetData(2));
                Assert.Contains(logs, l => l.Contains(missing));
                Assert.Contains("DBC_ItemType:InitDB Failed!!!", logs);
            }
            finally
            {
                RsSqliteDBMgr.m_LogFunc_Normal = oldNormal;
                RsSqliteDBMgr.m_LogFunc_Error = oldError;
                DBC_ItemType.Clear();
            }
        }
    }
}
