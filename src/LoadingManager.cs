using UnityEngine;

public class LoadingManager : MonoBehaviour
{
    public GameScene m_eGameScene;

    private static LoadingManager m_instance;
    public static LoadingManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // The first instance persists across scene loads. Later copies destroy their own
        // GameObject.
        if (m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            GameObject.DestroyObject(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
