using System;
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
}
