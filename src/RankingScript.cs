/*
 * Shows the ranking scene. On start it fills the board with QuickRanking's text ranking and asks
 * QuickRanking for the player count, whose callback writes a localized total line. PushBackButton
 * returns to the title scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class RankingScript : MonoBehaviour
{
    public Button BackButton                ;
    public Text ScoreBoardText              ;
    public Text PlayerCounter               ;


    void Start()
    {
        //ランキングをテキストで取得
        ScoreBoardText.text = QuickRanking.Instance.GetRankingByText();
        //登録人数を計算
        QuickRanking.Instance.FetchPlayerCount(SetPlayerCounter);
    }

    /// <summary>
    /// Passed as the callback to FetchPlayerCount, so it reads PlayerCount only after that request
    /// completes.
    /// </summary>
    private void SetPlayerCounter(){
        PlayerCounter.text = AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText( AutoLocalization.LocalizedTextKey.Total )
                                        + QuickRanking.Instance.PlayerCount.ToString() 
                                        + AutoLocalization.SingletonScriptableObject<AutoLocalization.LocalizationData>.Entity.GetLocalizedText( AutoLocalization.LocalizedTextKey.Player );
        // A count of zero replaces the board text that Start set. This callback always runs after
        // that assignment, so the overwrite takes effect.
        if( QuickRanking.Instance.PlayerCount == 0 )
        {
            ScoreBoardText.text = "Not yet.";
        }
    }

    void Update()
    {
        // The back key is checked only on Android, where the system back button arrives as Escape.
        if(Application.platform == RuntimePlatform.Android){
            if( Input.GetKeyDown(KeyCode.Escape) ){
                PushBackButton();               //　戻るボタンの初期化
            }
        }
    }

    public void PushBackButton()
    {
        SceneManager.LoadScene("TitleScene");
    }

}
