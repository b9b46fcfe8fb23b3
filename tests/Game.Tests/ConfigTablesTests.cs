using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config;
using Ralvirex;
using UnityEngine;
using Xunit;

public class ConfigTablesTests
{
    // The boot scene's Permanent registers the tables; the game's own readers then load the rows
    // from Resources/csv, and the texts come in the language picked from the device.
    [Fact]
    public void BootThenTheGameReadsItsTables()
    {
        SystemLanguage device = EngineHost.SystemLanguage;
        EngineHost.SystemLanguage = SystemLanguage.ChineseTraditional;
        try
        {
            GameHost.Boot(seconds: 0);

            Assert.Equal("開", Util.GetTextById(1052));
            PlayerInfo.Instance.CurLanguage = (int)LanguageType.en_desc;
            Assert.Equal("I scored 120 points! Can you beat me?", string.Format(Util.GetTextById(1055), 120));

            Assert.Equal(100, GameModel.Instance.AwardPointScore);
            d_checkpoint point = csv_table.instance().get_info<d_checkpoint>(1001);
            Assert.NotNull(csv_table.instance().get_info<d_addition>(point.wall_type));

            string bgm = LorveRo.Singleton<LorveRo.Audio.AudioManager>.Instance.GetSoundPath(202002);
            Assert.Equal("Audio/Scene/bgm_battle_01", bgm);
            Assert.NotNull(Resources.Load<AudioClip>(bgm));

            d_chapter first = GameChapter.Instance.chapter[0];
            Assert.Equal(15, GameChapter.Instance.chapter.Count);
            Assert.All(GameTime.Instance.rhythm[first.id], r => Assert.Contains(r.action.ToString(), first.use_act.Split('|')));

            d_item love = csv_table.instance().get_info<d_item>((int)ItemsID.love);
            d_get offer = csv_table.instance().get_info<d_get>(int.Parse(love.get.Split('|')[0]));
            Assert.Equal("Hearts x1", string.Format(Util.GetTextById(offer.txt), offer.txt_num));

            Assert.DoesNotContain(EngineHost.Errors, e => e.Contains("FileName:") || e.Contains("Language"));
        }
        finally
        {
            EngineHost.SystemLanguage = device;
        }
    }

    // Tables as their files may come: a row with a cell too many is dropped and the rows after it are
    // read, a column of the class missing in the file is logged, a file with no rows gives none; a list
    // field's elements are added to its list.
    [Fact]
    public void TablesWithADroppedRowAMissingColumnOrNoRows()
    {
        string dir = GameHost.NewSaveDir();
        Directory.CreateDirectory(Path.Combine(dir, "csv"));
        Directory.CreateDirectory(Path.Combine(dir, "Scenes"));
        File.WriteAllText(Path.Combine(dir, "Scenes", "Main.txt"), "");
        File.WriteAllText(Path.Combine(dir, "csv", "d_skin.csv"), "id,name\r\nint,string\r\n1,a,x\r\n2,b\r\n");
        File.WriteAllText(Path.Combine(dir, "csv", "d_item.csv"), "id,name\r\nint,int\r\n");
        Assert.True(EngineHost.Boot(dir, GameHost.NewSaveDir()));
        GameHost.ResetGame();
        csv_table.instance().init();

        Assert.Equal("b", csv_table.instance().get_info<d_skin>(2).name);
        Assert.Contains(EngineHost.Errors, e => e.StartsWith("FileName:d_skin, KeyName:currency"));
        Assert.Null(csv_table.instance().get_info<d_item>(1));
        Assert.Null(csv_table.instance().get_table<d_item>());
        object list = csv_table.instance().parse_list_items(1, 2, new Hashtable(), typeof(List<object>), typeof(object), parse_assist.instance());
        Assert.Equal(2, ((List<object>)list).Count);
    }
}
