/*
 * Drives the title screen. On start it hides the item-use and info windows and asks the ranking
 * and login singletons to fetch ranking, medal and item-stock data. Public button handlers open or
 * close those two windows, or load the store, settings, ranking, game and practice scenes by name.
 * On Android, each frame Escape first closes any open window and quits the app only when neither
 * window is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleScript : MonoBehaviour
{
	/// <summary>
	/// アイテム使用選択ボタン
	/// </summary>
	public Canvas ItemUseWindowCanvas;
	public Button ChangeGameWindowButton;
	public Button CloseGameWindowButton;
	public Button ChangePracticeModeButton;

	//ランキングやプレファレンスへのボタン
	public Button ChangePrefButton;
	public Button ChangeRankingButton;
	public Button ItemStoreButton;

	public Button ButtonInfo;
	public Canvas InfoWindowCanvas;
	public Button BackButton;

	public Image Medal_1;
	public Image Medal_2;
	public Image Medal_3;
	public Image Medal_4;
	public Image Medal_5;
	public Image Medal_6;
	public Image Medal_7;
	public Image Medal_8;
	public Image Medal_9;
	public Image Medal_10;

	public int TSS;
	public int DDS;
	public int FDS;

	void Start ()
	{
		InfoWindowCanvas.enabled = false;
		ItemUseWindowCanvas.enabled = false;
		QuickRanking.Instance.FetchRanking (null);
		AutoLoginScript.Instance.MedalTrueFalse(null);
		AutoLoginScript.Instance.ItemStockCatch (null);
	}

	void Update ()
	{
		//アンドロイド環境下でのみ「戻る」機能有効化
		//戻るボタン押下でアプリケーション終了
		if (Application.platform == RuntimePlatform.Android)
		{
			//アイテム使用時の選択ウィンドウ内での戻るキーと
			//情報ウィンドウ表示時の戻るキーが同時に押下された場合の処理(点滅対策)
			if (ItemUseWindowCanvas.enabled || InfoWindowCanvas.enabled)
			{
				//アイテム使用時の選択ウィンドウと情報ウィンドウを非表示にし、
				//アプリケーションを継続する
				if (Input.GetKeyDown (KeyCode.Escape))
				{
					// Closing both windows and returning keeps the same Escape press from reaching
					// the quit check below, which would now see both windows hidden.
					InfoWindowCanvas.enabled = false;
					ItemUseWindowCanvas.enabled = false;
					return;
				}
			}

			//戻るキー押下でのアプリケーション終了
			if (!ItemUseWindowCanvas.enabled && !InfoWindowCanvas.enabled)
			{
				if (Input.GetKeyDown (KeyCode.Escape))
				{
					// Reached only when neither window was open during this frame's Escape
					// handling.
					Application.Quit ();
					return;
				}
			}
		}
	}

	//ゲームスタートボタン押下時の処理
	public void GameStart()
	{
		//アイテム使用時の選択ウィンドウ表示を有効化。
		ItemUseWindowCanvas.enabled = true;
	}
	public void ItemStore()
	{
		SceneManager.LoadScene ("ItemStoreScene");
	}
	public void Setting()
	{
		SceneManager.LoadScene ("PrefScene");
	}
	public void Ranking()
	{
		SceneManager.LoadScene ("RankingScene");
	}
	public void ChangeGameScene()
	{
		// Scene names must match scenes added to the build settings, or loading fails.
		SceneManager.LoadScene ("GamePlayScene");
	}

	public void ChangePracticeScene()
	{
		SceneManager.LoadScene ("PracticeScene");
	}

	//押下アイテム決定後のキャンセルボタン押下時
	public void CloseGameWindow()
	{
		ItemUseWindowCanvas.enabled = false;
	}

	//アイテム詳細情報表示画像
	public void OpenInfoWwindo()
	{
		//情報ウィンドウ表示を有効化
		InfoWindowCanvas.enabled = true;
	}
	//情報ウィンドウを閉じる
	public void CloseInfoWindo()
	{
		InfoWindowCanvas.enabled = false;
	}
}
