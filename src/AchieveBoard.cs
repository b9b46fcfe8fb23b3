/*
 * Turns game milestones into achievement unlocks: chapter completion, endless-mode thresholds and
 * skin collection each map to a fixed achievement ID string, which is passed to the
 * GameCenterManager singleton for reporting. Chapter IDs come from a lookup table that is rebuilt
 * on every call and keyed 1 to 12. Nothing is cached or stored here, so every call reports again.
 */
using System.Collections.Generic;

public class AchieveBoard
{
    public AchieveBoard() { }
	//根据章节是否成就
    public static void ChapterProcessAchieve(int chapter)
    {
        var ids = ChpaterAchieve();
        var iosIds = iosChapterAchieveId();
        // The table is keyed 1 through 12, so chapter must be 1-based. A chapter outside that
        // range makes the dictionary indexer throw KeyNotFoundException.
        AchieveUnLock(ids[chapter]);
    }
    public static void Endless500Achieve()
    {
        AchieveUnLock("GOOGLE_ACHIEVEMENT_ENDLESS_500");
    }
    public static void Endless1000Achieve()
    {
        AchieveUnLock("GOOGLE_ACHIEVEMENT_ENDLESS_1000");
    }
    public static void SkinCollectAchieve(int _value, int ios_value)
    {
        // PlayerInfo calls this after each skin purchase, passing the number of owned skins as
        // ios_value.
        StepAchieveUnLock("GOOGLE_ACHIEVEMENT_SKIN_COLLECT",_value,ios_value);
    }

    public static void AchieveUnLock(string achieveId)
    {
        // Reporting progress 100 through GameCenterManager marks the achievement as fully earned.
        RALVIREX.GameCenterManager.Instance.UnLockAchieve(achieveId);
    }
    public static void StepAchieveUnLock(string achieveId,int _value,int ios_value)
    {
        // Only ios_value is passed on as the count. GameCenterManager acts on it only for the skin
        // achievement ID.
        RALVIREX.GameCenterManager.Instance.UnLockStepAchieve(achieveId, ios_value);
    }
    public static void AchieveShow()
    {
        RALVIREX.GameCenterManager.Instance.ShowAchieve();
    }

    //Google的章节成就id
    private static Dictionary<int, string> ChpaterAchieve()
    {
        // A new dictionary is built on every call. Add throws on a repeated key, so each chapter
        // number must appear once.
        var dic = new Dictionary<int, string>();
        dic.Add(1, "GOOGLE_ACHIEVEMENT_CHAPTER_1");
        dic.Add(2, "GOOGLE_ACHIEVEMENT_CHAPTER_2");
        dic.Add(3, "GOOGLE_ACHIEVEMENT_CHAPTER_3");
        dic.Add(4, "GOOGLE_ACHIEVEMENT_CHAPTER_4");
        dic.Add(5, "GOOGLE_ACHIEVEMENT_CHAPTER_5");
        dic.Add(6, "GOOGLE_ACHIEVEMENT_CHAPTER_6");
        dic.Add(7, "GOOGLE_ACHIEVEMENT_CHAPTER_7");
        dic.Add(8, "GOOGLE_ACHIEVEMENT_CHAPTER_8");
        dic.Add(9, "GOOGLE_ACHIEVEMENT_CHAPTER_9");
        dic.Add(10, "GOOGLE_ACHIEVEMENT_CHAPTER_10");
        dic.Add(11, "GOOGLE_ACHIEVEMENT_CHAPTER_11");
        dic.Add(12, "GOOGLE_ACHIEVEMENT_CHAPTER_12");
        return dic;
    }
    //ios章节成就id
    private static Dictionary<int, string> iosChapterAchieveId()
    {
        var dic = new Dictionary<int, string>();
        dic.Add(1, "IOS_ACHIEVEMENT_CHAPTER_1");
        dic.Add(2, "IOS_ACHIEVEMENT_CHAPTER_2");
        dic.Add(3, "IOS_ACHIEVEMENT_CHAPTER_3");
        dic.Add(4, "IOS_ACHIEVEMENT_CHAPTER_4");
        dic.Add(5, "IOS_ACHIEVEMENT_CHAPTER_5");
        dic.Add(6, "IOS_ACHIEVEMENT_CHAPTER_6");
        dic.Add(7, "IOS_ACHIEVEMENT_CHAPTER_7");
        dic.Add(8, "IOS_ACHIEVEMENT_CHAPTER_8");
        dic.Add(9, "IOS_ACHIEVEMENT_CHAPTER_9");
        dic.Add(10, "IOS_ACHIEVEMENT_CHAPTER_10");
        dic.Add(11, "IOS_ACHIEVEMENT_CHAPTER_11");
        dic.Add(12, "IOS_ACHIEVEMENT_CHAPTER_12");
        return dic;
    }

 
}
