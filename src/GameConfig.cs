using UnityEngine;

public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// Max world for play
    /// </summary>
    public const int MAX_WORLD = 4;
    /// <summary>
    /// The ball diameter
    /// </summary>
    public float m_fBallDiameter = 0.7863854f;
    /// <summary>
    /// The normal slice score
    /// </summary>
    public int m_nNormalBallScore = 10;
    /// <summary>
    /// The special slice score
    /// </summary>
    public int m_nSpecialBallScore = 20;
    /// <summary>
    /// The slice bonus (for sequence slice)
    /// </summary>
    public int m_nBonusScore = 10;
    /// <summary>
    /// The max level for world
    /// </summary>
    public int m_nMaxLevelOfWorld = 45;
    /// <summary>
    /// The max level for world in classic
    /// </summary>
    public int m_nMaxLevelOfWorld_Classic = 45;
    /// <summary>
    /// The pre-play percent to path length
    /// </summary>
    public float m_fPrepareByPathLengthPercent = 20.0f;
    /// <summary>
    /// The survival time for skill
    /// </summary>
    public float m_fSkillSurvivalTime = 5.0f;
    /// <summary>
    /// The gen time for skill
    /// </summary>
    public float m_fSkillGenTime = 10.0f;

    /// <summary>
    /// The instance is assigned in Start, not Awake, so Instance is still null during other
    /// scripts' Awake.
    /// </summary>
    private static GameConfig m_instance;
    public static GameConfig Instance
    {
        get
        {
            return m_instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // The first instance survives scene loads; later copies destroy their own GameObject.
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
