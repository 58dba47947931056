/*
 * Lets the player leave this screen for the title scene, either through PushBackButton or, on
 * Android only, the Escape key that the system back button sends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrefScript : MonoBehaviour
{
    public Button BackButton;

    void Start()
    {

    }
    
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PushBackButton();               //　戻るボタンの初期化
                return;
            }
        }
    }
    public void PushBackButton()
    {
        SceneManager.LoadScene("TitleScene");
    }
}
