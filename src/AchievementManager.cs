/*
 * Tracks game achievements grouped by type and reports their progress through Unity's Social API.
 * AddAchievement builds Achievement records into one list per type. UpdateAchievement checks a
 * player value against each locked achievement's goal using its condition flags, then either
 * unlocks it at 100 percent or reports a proportional percentage. Both unlock paths go through
 * UnlockAchievement(Achievement), which reports once and marks the record unlocked so later
 * updates skip it. Achievements must be added before any update or unlock for their type, since
 * both look up the shared dictionary by type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Achievement
{
    /// <summary>
    /// Identifier sent unchanged to Social.ReportProgress and matched exactly by the string-based
    /// UnlockAchievement.
    /// </summary>
    public string m_strID;
    /// <summary>
    /// Key under which AddAchievement files this record in the manager's dictionary.
    /// </summary>
    public AchievementType m_eType;

    /// <summary>
    /// The condition
    /// </summary>
    public Condition m_eCondition;
    /// <summary>
    /// The goal value
    /// </summary>
    public int m_nGoalValue;
    /// <summary>
    /// The send progress value, accept 0.0f to 100.0f
    /// </summary>
    public float m_fProgress;
    /// <summary>
    /// Unlock or not
    /// </summary>
    public bool m_bIsUnlocked;
}

public class AchievementManager
{ 
    /// <summary>
    /// List Achievements, use type of achievement to collect group achievements
    /// </summary>
    public Dictionary<AchievementType, List<Achievement>> m_dicAchievement;

    public AchievementManager()
    {
        m_dicAchievement = new Dictionary<AchievementType, List<Achievement>>();
    }

    #region public functions
    /// <summary>
    /// Load Achievement define
    /// </summary>
    [System.Obsolete("This function is use to define the achievement, you should call only once or using when change Google Play account, need to check GPlayHelper.AchievementChanged")]
    public void LoadAchievement()
    {
        /// Slice 20 fruits in a game
        AddAchievement(AchievementType.SliceFruitsInOneGame, Condition.EQUAL | Condition.GREATER_THAN, "ACHIEVEMENT_ID_SLICE_20", 20);

        /// Slice 40 fruits in a game
        AddAchievement(AchievementType.SliceFruitsInOneGame, Condition.EQUAL | Condition.GREATER_THAN, "ACHIEVEMENT_ID_SLICE_40", 40);

        /// Slice 100 fruits in a game
        AddAchievement(AchievementType.SliceFruitsInOneGame, Condition.EQUAL | Condition.GREATER_THAN, "ACHIEVEMENT_ID_SLICE_100", 100);
    }
    #endregion

    #region private functions

    void Start()
    {
    }

    public void AddAchievement(AchievementType eType, Condition eCondition, string strID, int nGoal = 0, float fProgress = 0f, bool bIsUnlocked = false)
    {
        Achievement pAchievement = new Achievement();

        pAchievement.m_eType = eType;
        pAchievement.m_eCondition = eCondition;

        pAchievement.m_strID = strID;
        pAchievement.m_nGoalValue = nGoal;
        pAchievement.m_fProgress = fProgress;
        pAchievement.m_bIsUnlocked = bIsUnlocked;

        // The first time a type appears, an empty list is created for it. Records are only ever
        // appended, so adding the same ID twice leaves two entries that are both evaluated.
        if (m_dicAchievement.Count == 0 ||
            !m_dicAchievement.ContainsKey(eType) /// Not contains key
        )
        {
            List<Achievement> pAchievementList = new List<Achievement>();
            m_dicAchievement.Add(eType, pAchievementList);
        }

        m_dicAchievement[eType].Add(pAchievement);
    }

    /// <summary>
    /// Report the progress to OS
    /// </summary>
    public void ReportProgress(Achievement pAchievement)
    {
        // The callback is null, so the outcome of the report is never observed, and the local
        // record stays as it is either way.
        Social.ReportProgress(pAchievement.m_strID, pAchievement.m_fProgress, null);
    }

    /// <summary>
    /// Unlock the achievement
    /// </summary>
	public void UnlockAchievement(Achievement pAchievement)
    {
        // This guard keeps an achievement from being reported as unlocked more than once. Both
        // callers set m_fProgress to 100 beforehand, so the single report sends the full value.
        if (!pAchievement.m_bIsUnlocked)
        {
            Social.ReportProgress(pAchievement.m_strID, pAchievement.m_fProgress, null);
            pAchievement.m_bIsUnlocked = true;
        }
        else
        {
            Debug.Log("AM: Achievement is unlocked already!");
        }
    }

    /// <summary>
    /// Update the progess that depend of player data
    /// </summary>
	public void UpdateAchievement(AchievementType eType, int nPlayerValue)
    {
        try
        {
            Debug.Log("AM: Update achievement type " + eType);
            // Indexing throws KeyNotFoundException when no achievement of this type was added; the
            // catch below only logs it. Any exception also skips the remaining achievements in the
            // list.
            foreach (Achievement achievement in m_dicAchievement[eType])
            {
                if (achievement.m_bIsUnlocked)
                    continue;

                bool bIsResult = false;
                // Conditions are compared with ==, so only these exact flag combinations are
                // recognised. Any other combination leaves bIsResult false and falls through to
                // the progress branch.
                if (achievement.m_eCondition == Condition.LESS_THAN)
                {
                    bIsResult = nPlayerValue < achievement.m_nGoalValue;
                }
                else if (achievement.m_eCondition == (Condition.EQUAL | Condition.LESS_THAN))
                {
                    bIsResult = nPlayerValue <= achievement.m_nGoalValue;
                }
                else if (achievement.m_eCondition == Condition.GREATER_THAN)
                {
                    bIsResult = nPlayerValue > achievement.m_nGoalValue;
                }
                else if (achievement.m_eCondition == (Condition.EQUAL | Condition.GREATER_THAN))
                {
                    // Example: with a goal of 20 and a player value of 25, 25 >= 20 holds, so the
                    // achievement unlocks.
                    bIsResult = nPlayerValue >= achievement.m_nGoalValue;
                }
                else if (achievement.m_eCondition == Condition.EQUAL)
                {
                    bIsResult = nPlayerValue == achievement.m_nGoalValue;
                }

                if (bIsResult == true)
                {
                    /// Unlock achievement
                    achievement.m_fProgress = 100.0f;

                    Debug.Log("AM: Unlock new achievement (Countable)!");
                    UnlockAchievement(achievement);
                }
                else
                {
                    // Example: 8 slices toward a goal of 20 gives 8 * 100 / 20 = 40. The
                    // arithmetic is in float, so a goal of 0 yields an infinite or NaN value
                    // rather than an exception.
                    achievement.m_fProgress = nPlayerValue * 100.0f / achievement.m_nGoalValue;
                    Debug.Log("AM: Update achievement progress! p = " + achievement.m_fProgress);
                    ReportProgress(achievement);
                }
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError("Error: " + e);
        }
    }

    /// <summary>
    /// Update the progess that depend of player data
    /// </summary>
	public void UnlockAchievement(AchievementType eType, string strID)
    {
        // Find returns null when no record has this ID, and the next line then throws; an unknown
        // type throws at the indexer before that.
        Achievement pAchievement = m_dicAchievement[eType].Find(x => x.m_strID == strID);
        pAchievement.m_fProgress = 100.0f;

        Debug.Log("AM: Unlock new achievement (UnCountable)!");
        UnlockAchievement(pAchievement);
    }
    #endregion

    void Update()
    {
        
    }
}
