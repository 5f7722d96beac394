using System.Collections.Generic;
using UnityEngine;

/** 유저의 게임 시행중 발생하는 데이터를 저장하고 관리할 클래스 */
public class UserStorage : MonoBehaviour
{
    #region Member Variable : Singleton
    private static UserStorage m_instance;
    public static UserStorage Instance
    {
        get
        {
            return m_instance;
        }
    }
    #endregion

    // 유저 최고 점수
    public int m_nBestScore;
    // 유저 앱 실행 카운트
    public int m_nOpenAppCount;
    // 유저 구글 로그인 상태
    public bool m_bGPGSingedIn;
    // 인앱 구매 노광고 여부
    public bool m_bIsNoAdsPurchased;

    public bool m_bUseSound = true;
    public bool m_bUseMusic = true;

    /** key, value 테이블 형식으로 User의 정보를 관리하기 위한 Dictionary */
    public Dictionary<string, string> m_dicUserData;

    private void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        m_dicUserData = new Dictionary<string, string>();

        LoadData();
    }

    /** 스토리지 초기화 */
    public void LoadData()
    {
        m_nBestScore = PlayerPrefs.GetInt("m_nBestScore");
        // Missing keys read as 0, so flags come back false until they are first saved.
        m_bUseMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bUseMusic"));
        m_bUseSound = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bUseSound"));
        // A fresh install reads 0 here. The increment below makes it 1, which triggers the
        // first-run defaults.
        m_nOpenAppCount = PlayerPrefs.GetInt("m_nOpenAppCount");
        m_bGPGSingedIn = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bGPGSingedIn"));
        m_bIsNoAdsPurchased = System.Convert.ToBoolean(PlayerPrefs.GetInt("m_bIsNoAdsPurchased"));

        // 앱이 켜질때마다 +1
        m_nOpenAppCount++;

        // 앱을 처음 켜면 초기화
        if (m_nOpenAppCount == 1)
        {
            m_bUseMusic = true;
            m_bUseSound = true;
        }

        // Stores the count at each launch, so the defaults apply only once.
        SaveData();
    }

    /** 저장된 게임 데이터를 모두 기록 */
    public void SaveData()
    {
        PlayerPrefs.SetInt("m_nBestScore", m_nBestScore);
        PlayerPrefs.SetInt("m_bUseMusic", System.Convert.ToInt32(m_bUseMusic));
        PlayerPrefs.SetInt("m_bUseSound", System.Convert.ToInt32(m_bUseSound));
        PlayerPrefs.SetInt("m_nOpenAppCount", m_nOpenAppCount);
        PlayerPrefs.SetInt("m_bGPGSingedIn", System.Convert.ToInt32(m_bGPGSingedIn));
        PlayerPrefs.SetInt("m_bIsNoAdsPurchased", System.Convert.ToInt32(m_bIsNoAdsPurchased));
        PlayerPrefs.Save();
    }

    /** 사용자의 데이터를 Dictionary에 key, value 형식으로 저장하고 PlayerPrefs에도 저장 */
    public void SaveData<T>(string sKey, T pValue)
    {
        // A null pValue throws here, before anything is written.
        m_dicUserData[sKey] = pValue.ToString();

        System.Type cType = typeof(T);
        // Types other than int, string and bool go only into the dictionary, not into PlayerPrefs.
        if (cType == typeof(int))
        {
            PlayerPrefs.SetInt(sKey, System.Convert.ToInt32(pValue));
        }
        else if (cType == typeof(string))
        {
            PlayerPrefs.SetString(sKey, System.Convert.ToString(pValue));
        }
        else if (cType == typeof(bool))
        {
            PlayerPrefs.SetInt(sKey, System.Convert.ToInt32(pValue));
        }

        PlayerPrefs.Save();
    }

    /** 저장된 y값을 불러오기
     * UserStorage.Instance.GetData<int>("m_nScore"); */
    public T GetData<T>(string sKey)
    {
        // Any other T returns default(T).
        object cResult = default(T);

        System.Type cType = typeof(T);
        if (cType == typeof(int))
        {
            cResult = System.Convert.ChangeType(PlayerPrefs.GetInt(sKey), typeof(T));
        }
        else if (cType == typeof(string))
        {
            cResult = System.Convert.ChangeType(PlayerPrefs.GetString(sKey), typeof(T));
        }
        else if (cType == typeof(bool))
        {
            // Stored ints convert to bool by a nonzero test: 1 gives true and 0 gives false.
            cResult = System.Convert.ChangeType(PlayerPrefs.GetInt(sKey), typeof(T));
        }

        return (T)cResult;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
